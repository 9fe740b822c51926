namespace GameCore.Game.Characters.Decals.Enums
{
    /// <summary>
    /// Логика контроллера декали.
    /// </summary>
    public enum EDecalLogicUnit
    {
        /// <summary>
        /// Добавить новую декаль.
        /// </summary>
        AddNewDecal,
        
        /// <summary>
        /// Уничтожить по View.
        /// </summary>
        DestroyByView
    }
}
