/*
 * Binder keys for the room creator window: show and close, translation, button presses, control
 * states and the current mode text.
 */
namespace GameCore.Lobby.RoomCreator.Enums
{
    public enum ERoomCreatorLogicUnit
    {
        ShowWindow, CloseWindow, SetTranslator, Retranslate,
        CreateRoomButtonPressed, CloseButtonPressed, DeathmatchButtonPressed, SurvivalButtonPressed,
        CreateRoomButtonSetState, InputFieldSetState, DeathmatchButtonSetState, SurvivalButtonSetState, SetCurrentModeText
    }
}
