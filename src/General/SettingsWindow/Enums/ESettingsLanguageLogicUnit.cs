namespace General.SettingsWindow.Enums
{
    /// <summary>
    /// Open, Close and SelectLanguage go to the view; the button presses come from it.
    /// </summary>
    public enum ESettingsLanguageLogicUnit
    {
        Open, Close, OpenButtonPressed, BackButtonPressed, CloseButtonPressed,
        LanguageButtonPressed, SelectLanguage
    }
}
