/*
 * Loads a scene chosen by a struct value, either directly or asynchronously, and exposes whether a
 * load is running and how far it has got.
 */
namespace General.SceneNavigation.Interfaces
{
    public interface ISceneNavigation<TSceneType> where TSceneType : struct
    {
        bool SceneIsLoading { get; }
        float SceneLoadingProgress { get; }

        void LoadScene(TSceneType sceneType);
        void LoadSceneAsync(TSceneType sceneType);
    }
}
