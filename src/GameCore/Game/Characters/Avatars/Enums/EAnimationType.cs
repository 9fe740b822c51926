namespace GameCore.Game.Characters.Avatars.Enums
{
    /// <summary>
    /// Тип анимации аватара.
    /// </summary>
    public enum EAnimationType
    {
        /// <summary>
        /// The same type is the key for both PlayAnimation and SetAnimationState.
        /// </summary>
        Idle,
        Die,
        Jump,
        ArmedRifle,
        IsAirdrop,
        FistAttack
    }
}
