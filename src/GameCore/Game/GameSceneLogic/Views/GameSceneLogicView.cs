/*
 * Turns exit button clicks into ExitButtonPress binder events with no payload, and disposes the
 * binder when the object is destroyed.
 */
using GameCore.Game.GameSceneLogic.Enums;
using MVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.GameSceneLogic.Views
{
	public class GameSceneLogicView : MonoBehaviour, IView<EGameSceneLogicUnit>
	{
		[SerializeField]
		private Button _exitButton;

		private IBinder<EGameSceneLogicUnit> _binder;

		public void BinderInitialize(IBinder<EGameSceneLogicUnit> binder)
		{
			_binder = binder;
			_exitButton.onClick.AddListener(() => _binder.InvokeEvent(EGameSceneLogicUnit.ExitButtonPress, null));
		}

		public void OnDestroy()
		{
			_binder?.Dispose();
		}
	}
}
