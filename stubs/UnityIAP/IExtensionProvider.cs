// Stands in for Unity IAP's UnityEngine.Purchasing.IExtensionProvider (store-specific extensions).
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }
}
