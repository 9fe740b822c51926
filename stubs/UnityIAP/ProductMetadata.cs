// Stands in for Unity IAP's UnityEngine.Purchasing.ProductMetadata: the store's price of a product. The stand-in
// store has no price list, so a price is blank and zero.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get; } = string.Empty;

        public string isoCurrencyCode { get; } = string.Empty;

        public decimal localizedPrice { get; }
    }
}
