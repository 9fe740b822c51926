namespace General.SettingsWindow.Enums
{
    /// <summary>
    /// Binder events between the general settings logic and its view.
    /// </summary>
    public enum ESettingsGeneralLogicUnit
    {
        Open, Close, OpenButtonPressed, CloseButtonPressed, ChangeNicknamePressed, EndEditNickname,
        SetNicknameInputText, SetNicknameErrorText, SetFocusInputField, ChangeMusicVolume, ChangeSoundsVolume
    }
}
