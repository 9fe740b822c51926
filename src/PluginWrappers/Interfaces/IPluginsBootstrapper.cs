/*
 * Exposes one Bind call for plugin setup.
 */
namespace PluginWrappers.Interfaces
{
    public interface IPluginsBootstrapper
    {
        void Bind();
    }
}
