// Stands in for Unity IAP's UnityEngine.Purchasing.StandardPurchasingModule (Unity's set of stores).
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        /// <summary>
        /// This stub gives a new object on every call, unlike Unity IAP, which returns one shared
        /// instance.
        /// </summary>
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }
}
