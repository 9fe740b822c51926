/*
 * Acts as the scene-side parent for decals: it reparents each announced decal under a set
 * transform and resets its scale.
 */
using GameCore.Game.Characters.Decals.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.Characters.Decals.Views
{
	public class DecalControllerView : MonoBehaviour, IView<EDecalLogicUnit>
	{
		[SerializeField]
		private Transform _decalsParent;
		
		private IBinder<EDecalLogicUnit> _binder;
		
		public void BinderInitialize(IBinder<EDecalLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EDecalLogicUnit.AddNewDecal, AddNewDecal);
		}

		private void AddNewDecal(object someObject)
		{
			var decal = (GameObject)someObject;
			decal.transform.SetParent(_decalsParent);
			decal.transform.localScale = Vector3.one;
		}

		public void OnDestroy()
		{
			// DestroyByView is raised before the binder is disposed, so the controller still
			// receives it and unsubscribes.
			_binder?.InvokeEvent(EDecalLogicUnit.DestroyByView);
			_binder?.Dispose();
		}
	}
}
