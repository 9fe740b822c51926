namespace General.SettingsWindow.Enums
{
    /// <summary>
    /// Open, Close and AttachRegionRow go to the view; the button presses and SelectRegion come
    /// from it.
    /// </summary>
    public enum ESettingsServerLogicUnit
    {
        Open, Close, OpenButtonPressed, BackButtonPressed, CloseButtonPressed,
        AttachRegionRow, SelectRegion
    }
}
