namespace GameCore.Game.Characters.Avatars.Enums
{
    /// <summary>
    /// Логика контроллера аватара.
    /// </summary>
    public enum EAvatarLogicUnit
    {
        /// <summary>
        /// Установить направления движения.
        /// </summary>
        SetMoveAxisDirection,
        
        /// <summary>
        /// Установить направления прицела.
        /// </summary>
        SetAimDirection,
        
        /// <summary>
        /// Установить позицию.
        /// </summary>
        SetPosition,
        
        /// <summary>
        /// Установить позицию на основе View.
        /// </summary>
        SetPositionFromView,
        
        /// <summary>
        /// Установить вращение.
        /// </summary>
        SetRotation,
        
        /// <summary>
        /// Установить линейную скорость.
        /// </summary>
        SetVelocity,
        
        /// <summary>
        /// Установить точку обзора.
        /// </summary>
        SetLookPoint,
        
        /// <summary>
        /// Установить состояние коллизии.
        /// </summary>
        SetCollisionState,
        
        /// <summary>
        /// Установить состояние видимости компонентов.
        /// </summary>
        SetVisible,
        
        /// <summary>
        /// Мигание при перезаходе.
        /// </summary>
        SetFlashing,
        
        /// <summary>
        /// Установить состояние обновлений вида аватара.
        /// </summary>
        SetMoveUpdateState,
        
        /// <summary>
        /// Попытка прыгнуть.
        /// </summary>
        TryJump,
        
        /// <summary>
        /// Посмотреть на позицию.
        /// </summary>
        LookAtPosition,

        /// <summary>
        /// Destroy on request from the View, as in EDecalLogicUnit.DestroyByView.
        /// </summary>
        DestroyByView,
        
        /// <summary>
        /// Kept apart from TryJump, which is only an attempt; IAvatarController.Jump also reports
        /// the jump through its onJumped callback.
        /// </summary>
        Jumped
    }
}
