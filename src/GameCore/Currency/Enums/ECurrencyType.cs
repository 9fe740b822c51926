/*
 * Names the five currency kinds that the currency interfaces key on.
 */
namespace GameCore.Currency.Enums
{
    public enum ECurrencyType
    {
        Soft, Hard, Ad, IAP, Danger
    }
}
