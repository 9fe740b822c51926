// Stands in for Unity IAP's UnityEngine.Purchasing.PurchaseEventArgs: a paid purchase (the stand-in store never sends one).
namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }
}
