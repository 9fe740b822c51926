namespace General.ResourceProviders.Interfaces
{
    /// <summary>
    /// Both loaders are limited to UnityEngine.Object assets.
    /// </summary>
    public interface IResourceProvider
    {
        T LoadAsset<T>(string assetPath) where T : UnityEngine.Object;
        T[] LoadAssets<T>(string assetsPath) where T : UnityEngine.Object;
    }
}
