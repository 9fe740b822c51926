/*
 * Binder keys to show or close the purchase-in-progress display.
 */
namespace GameCore.Lobby.PurchaseInProgress.Enums
{
    public enum EPurchaseInProgressLogicUnit
    {
        Show, Close
    }
}
