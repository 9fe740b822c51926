namespace GameCore.Game.Characters.Avatars.Views
{
    /// <summary>
    /// View-side part of the avatar that reports visibility and switches the GameObject on or off.
    /// </summary>
    public interface IAvatarControllerView
    {
        /// <summary>
        /// Состояния видимости аватара.
        /// </summary>
        bool AvatarVisible { get; }
        
        /// <summary>
        /// Установить состояния видимости аватара.
        /// </summary>
        /// <param name="isShow">Если true - установить видимость.</param>
        void SetVisibleGameObjectState(bool isShow);
    }
}
