// Stands in for Unity IAP's UnityEngine.Purchasing.ProductType (the game casts its EProductType to it, same order).
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
