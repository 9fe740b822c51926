// Stands in for Unity IAP's UnityEngine.Purchasing.ConfigurationBuilder: the products the game offers.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        private ConfigurationBuilder()
        {
        }

        internal List<Product> Products { get; } = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// Drops the type, which Unity IAP keeps in the product's definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new Product(id));
            return this;
        }
    }
}
