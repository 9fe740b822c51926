using System;
using GameCore.Login.Enums;
using MVC.Interfaces;

namespace GameCore.Login.Interfaces
{
	public interface ILoginController : ILogic<ELoginLogicUnit>
	{
		void SetOnValidateNickname(Action<string> callback);
		void ShowErrorText(string error);
		void SetNicknameToView(string nickname);
	}
}
