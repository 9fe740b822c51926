/*
 * Declares a factory whose CreateEmptyInventory returns a new IInventory.
 */
namespace GameCore.Game.Inventory.Structure.Interfaces
{
    public interface IInventoryFactory
    {
        IInventory CreateEmptyInventory();
    }
}
