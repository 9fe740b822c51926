namespace General.SceneNavigation.Interfaces
{
    public interface ISceneNavigation<TSceneType> where TSceneType : struct
    {
        bool SceneIsLoading { get; }
        float SceneLoadingProgress { get; }

        void AddScene(TSceneType sceneType, IScene scene);
        void SetLoadingScene(TSceneType sceneType, IScene loadingScene);
        void LoadScene(TSceneType sceneType);
        void LoadSceneAsync(TSceneType sceneType);
    }
}
