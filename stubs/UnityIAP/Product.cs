// Stands in for Unity IAP's UnityEngine.Purchasing.Product: a product the store knows.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public Product(string id)
        {
            definition = new ProductDefinition(id);
            metadata = new ProductMetadata();
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }

        public bool availableToPurchase => true;
    }
}
