/*
 * Receives spawned row objects from the controller through the binder and parents them under the
 * feed container; the binder is disposed when this object is destroyed.
 */
using GameCore.Game.GameEventsInfo.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.GameEventsInfo.Views
{
	public class GameEventsInfoView : MonoBehaviour, IView<EGameEventsInfoLogicUnit>
	{
		[SerializeField] private GameObject _gameEventsInfo;

		private IBinder<EGameEventsInfoLogicUnit> _binder;

		public void BinderInitialize(IBinder<EGameEventsInfoLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EGameEventsInfoLogicUnit.ShowInfoRow, ShowInfoRow);
		}

		private void ShowInfoRow(object someObject)
		{
			GameObject rowObject = (GameObject)someObject;
			rowObject.transform.SetParent(_gameEventsInfo.transform);
			// SetParent keeps the world transform by default, so the local scale is reset to one.
			rowObject.transform.localScale = Vector3.one;
		}
		
		public void OnDestroy() => _binder?.Dispose();
	}
}
