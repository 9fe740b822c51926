namespace GameCore.Lobby.RoomSelector.Enums
{
    /// <summary>
    /// ShowWindow is the zero value, so a default-initialized field of this type reads as
    /// ShowWindow.
    /// </summary>
    public enum ERoomSelectorLogicUnit
    {
        ShowWindow, CloseWindow, UpdateButtonPressed, CreateButtonPressed, CloseButtonPressed,
        AttachRoom, NoRoomsFoundShow, NoRoomsFoundHide
    }
}
