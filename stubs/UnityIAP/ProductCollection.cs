// Stands in for Unity IAP's UnityEngine.Purchasing.ProductCollection: the store's products by id.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> _products;

        public ProductCollection(IEnumerable<Product> products)
        {
            _products = products.ToList();
        }

        /// <summary>
        /// Unlike Unity IAP, this matches only the product id, not a store-specific id.
        /// </summary>
        public Product WithID(string id)
        {
            return _products.FirstOrDefault(p => p.definition.id == id);
        }
    }
}
