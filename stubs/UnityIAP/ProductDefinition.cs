// Stands in for Unity IAP's UnityEngine.Purchasing.ProductDefinition.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }

        public ProductType type { get; }
    }
}
