/*
 * Connects the login view to nickname checking. The view sends the typed nickname through the
 * binder when the login button is pressed. The controller checks it with the validator, then
 * either pushes the error text back to the view or passes the nickname to the callback set by
 * SetOnValidateNickname. It also mirrors the shared login state onto the button and the input
 * field, enabling both only in the Normal state. BinderInitialize must run before ShowErrorText or
 * SetNicknameToView, which use the binder without a null check.
 */
using System;
using GameCore.Login.Enums;
using GameCore.Login.Interfaces;
using General.StateController.Interfaces;
using MVC.Interfaces;

namespace GameCore.Login.Controllers
{
	public class LoginController : ILoginController, ILogic<ELoginLogicUnit>
	{
		// Private

		private readonly IStateController<ELoginState> _stateController;
		private readonly INicknameValidator _nicknameValidator;
		private IBinder<ELoginLogicUnit> _binder;
		private Action<string> _callback;


		// Constructor

		public LoginController
		(
			IStateController<ELoginState> stateController,
			INicknameValidator nicknameValidator
		)
		{
			_stateController = stateController;
			_nicknameValidator = nicknameValidator;

			// State changes that arrive before BinderInitialize are dropped by the
			// null-conditional calls, so the view shows them only from the next change on.
			_stateController.Subscribe(loginState =>
			{
				_binder?.InvokeEvent(ELoginLogicUnit.LoginButtonSetState, loginState == ELoginState.Normal);
				_binder?.InvokeEvent(ELoginLogicUnit.NicknameInputFieldSetState, loginState == ELoginState.Normal);
			});
		}

		public void BinderInitialize(IBinder<ELoginLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ELoginLogicUnit.LoginButtonPress, ValidateNickname);
		}


		// Private

		private void ValidateNickname(object someObject)
		{
			// The payload must be a string; anything else throws InvalidCastException here.
			string nickname = (string) someObject;
			
			if (!_nicknameValidator.Validate(nickname, out string error))
			{
				ShowErrorText(error);
				return;
			}

			// If no callback has been set, a valid nickname is accepted with no further effect.
			_callback?.Invoke(nickname);
		}


		// Public API

		public void SetOnValidateNickname(Action<string> callback)
		{
			_callback = callback;
		}

		public void ShowErrorText(string error)
		{
			_binder.InvokeEvent(ELoginLogicUnit.ShowErrorText, error);
		}

		public void SetNicknameToView(string nickname)
		{
			_binder.InvokeEvent(ELoginLogicUnit.NicknameInputFieldSetText, nickname);
		}
		
		// End
	}
}
