// Stands in for Unity IAP's UnityEngine.Purchasing.ProductDefinition.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }
}
