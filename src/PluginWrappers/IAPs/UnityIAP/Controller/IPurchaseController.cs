/*
 * Starts a purchase for the given id.
 */
namespace PluginWrappers.IAPs.UnityIAP.Controller
{
    public interface IPurchaseController 
    {
        void Purchase(string purchaseId);
    }
}
