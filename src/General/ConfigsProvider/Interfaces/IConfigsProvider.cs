using General.ConfigsProvider.Enums;

namespace General.ConfigsProvider.Interfaces
{
    /// <summary>
    /// ConfigsProvider throws ArgumentException for any property that has no loaded value.
    /// </summary>
    public interface IConfigsProvider
    {
        int GetIntegerValue(EConfigProperty configProperty);
        float GetFloatValue(EConfigProperty configProperty);
        bool GetBooleanValue(EConfigProperty configProperty);
    }
}
