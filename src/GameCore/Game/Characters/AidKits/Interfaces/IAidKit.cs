using System;
using General.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.AidKits.Interfaces
{
    /// <summary>
    /// Аптечка.
    /// </summary>
    public interface IAidKit : IInventoryItem, IUpdatable, IDisposable
    {
        /// <summary>
        /// Если true, аптечка используется.
        /// </summary>
        bool InUse { get; }
        
        /// <summary>
        /// Прогресс восполнения аптечки по времени.
        /// </summary>
        float Progress { get; }
        
        /// <summary>
        /// Начать использование аптечки.
        /// </summary>
        /// <param name="onFinishUse">Колбек завершения использования аптечки.</param>
        void StartUse(Action<int, int, float> onFinishUse);

        /// <summary>
        /// Прервать использование аптечки.
        /// </summary>
        void StopUse();
    }
}
