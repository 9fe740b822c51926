namespace General.SettingsWindow.Enums
{
    /// <summary>
    /// Binder events between the controls settings logic and its view.
    /// </summary>
    public enum ESettingsControlsLogicUnit
    {
        Show, Close, OpenButtonPressed, BackButtonPressed, CloseButtonPressed,
        DefaultLayoutButtonPressed, AlternateLayoutButtonPressed, SelectButton
    }
}
