namespace GameCore.Game.Characters.Avatars.Enums
{
    /// <summary>
    /// Логика контроллера анимаций аватара.
    /// </summary>
    public enum EAvatarAnimationLogicUnit
    {
        /// <summary>
        /// Проиграть однократно анимацию аватара.
        /// </summary>
        PlayAnimation,
        
        /// <summary>
        /// Обновление анимации направления движения.
        /// </summary>
        SetMoveDirection,

        /// <summary>
        /// Обновление анимации точки обзора.
        /// </summary>
        SetLookPoint,
        
        /// <summary>
        /// Обновлние состояния анимации.
        /// </summary>
        SetAnimationState,
        
        /// <summary>
        /// Matches IAvatarAnimationController.OnWeaponChange, which handles the weapon change
        /// animation and takes no arguments.
        /// </summary>
        OnWeaponChange
    }
}
