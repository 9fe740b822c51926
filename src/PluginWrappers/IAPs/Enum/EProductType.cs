/*
 * Kinds of store product: consumable, non-consumable or subscription.
 */
namespace PluginWrappers.IAPs.Enum
{
    public enum EProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
