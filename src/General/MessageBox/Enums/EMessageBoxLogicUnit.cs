namespace General.MessageBox.Enums
{
    /// <summary>
    /// Set, Show and Hide go from logic to view; the two Pressed units go from view to logic.
    /// </summary>
    public enum EMessageBoxLogicUnit
    {
        SetMessageData,
        SetRequestMessageData,
        SetActionButtonState,
        Show,
        Hide,
        ActionButtonPressed,
        CancelButtonPressed
    }
}
