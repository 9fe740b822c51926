namespace GameCore.Game.Characters.Bullets.Interfaces
{
    /// <summary>
    /// Фабрика пули.
    /// </summary>
    public interface IBulletFactory
    {
        /// <summary>
        /// Создать пулю.
        /// </summary>
        /// <param name="bulletName">Название пули.</param>
        /// <returns>Созданная пуля.</returns>
        IBullet CreateBullet(string bulletName);
    }
}
