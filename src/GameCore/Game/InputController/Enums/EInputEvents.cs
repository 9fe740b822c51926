/*
 * Input events from the movement and aim axes, the buttons, move-area double-tap start and finish,
 * and weapon slot selection; MoveAxis is the zero value.
 */
namespace GameCore.Game.InputController.Enums
{
    public enum EInputEvents
    {
        MoveAxis,
        AimAxis,
        ShotButton,
        ActionButton,
        ExitButton,
        JumpButton,
        TabButton,
        EscButton,
        AimButton,
        ReloadButton,
        DisconnectButton,
        MoveAreaDoubleTapStart,
        MoveAreaDoubleTapFinish,
        Weapon1Slot,
        Weapon2Slot,
        WeaponDefaultSlot,
        SwitchCameraButton,
        RemoveWeaponsButton,
        InventoryButton,
        AirdropButton,
        AidKitButton
    }
}
