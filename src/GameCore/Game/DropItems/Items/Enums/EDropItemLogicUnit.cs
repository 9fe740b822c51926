/*
 * Drop item logic units: set the position, push the item to its view, and destroy.
 */
namespace GameCore.Game.DropItems.Items.Enums
{
    public enum EDropItemLogicUnit
    {
        SetPosition,
        SetDropItemToView,
        Destroy
    }
}
