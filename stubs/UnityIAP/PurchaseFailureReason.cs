// Stands in for Unity IAP's UnityEngine.Purchasing.PurchaseFailureReason: the reason the stand-in store gives.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }
}
