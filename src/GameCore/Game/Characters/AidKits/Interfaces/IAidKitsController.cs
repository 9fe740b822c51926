using GameCore.Game.Characters.AidKits.Enums;
using MVC.Interfaces;
using General.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;

namespace GameCore.Game.Characters.AidKits.Interfaces
{
    /// <summary>
    /// Контроллер аптечек.
    /// </summary>
    public interface IAidKitsController : ILogic<EAidsControllerLogicUnit>, IUpdatable
    {
        /// <summary>
        /// Инициализация контроллера аптечек.
        /// </summary>
        /// <param name="localPlayer">Локальный игрок.</param>
        void Initialize(IPlayer localPlayer);
        
        /// <summary>
        /// Попытка использовать текущую аптечку.
        /// </summary>
        void TryToUseAidKit();
    }
}
