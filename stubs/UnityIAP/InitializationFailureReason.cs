// Stands in for Unity IAP's UnityEngine.Purchasing.InitializationFailureReason (the game only logs it; the stand-in
// store always initializes, so no reason is named).
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
    }
}
