namespace GameCore.Game.Characters.Avatars.Enums
{
    /// <summary>
    /// Логика попадания.
    /// </summary>
    public enum EHittingLogicUnit
    {
        /// <summary>
        /// Нанесение урона.
        /// </summary>
        Hit,
        
        /// <summary>
        /// Установить действие пули.
        /// </summary>
        SetBulletAction,
        
        /// <summary>
        /// Событие при заходе в зону предметов для дропа.
        /// </summary>
        OnEnterDropItemArea,
        
        /// <summary>
        /// Событие при выходе из зоны предметов для дропа.
        /// </summary>
        OnLeaveDropItemArea,
        
        /// <summary>
        /// При выходе с игрового поля. Способствует к моментальной смерти.
        /// </summary>
        OnLeaveDeathArea,
        
        /// <summary>
        /// При входе в аварийную зону. Способствует к моментальной смерти.
        /// </summary>
        OnEnterDeathArea,
        
        /// <summary>
        /// Matches IAvatarHittingController.GetFreePlaceAround, which returns the free position as
        /// a Vector3.
        /// </summary>
        GetFreePlaceAround,
        
        SetFreePlaceFromView,
        
        /// <summary>
        /// Ground contact reported by the View; the controller exposes it as the OnTouchGround
        /// event.
        /// </summary>
        OnTouchGroundFromView,
        
        SetHitColliderState,
        
        SetId
    }
}
