using System;
using System.Collections.Generic;
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Avatars.Views;
using MVC.Interfaces;
using UnityEngine;
using General.Interfaces;
using GameCore.Game.DropItems.Items.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Avatars.Interfaces
{
    /// <summary>
    /// Контроллер попадания аватара.
    /// </summary>
    public interface IAvatarHittingController : ILogic<EHittingLogicUnit>, IUpdatable, IDisposable
    {
        /// <summary>
        /// Событие удара.
        /// </summary>
        event Action<int> OnHit;
        
        /// <summary>
        /// Событие при касании земли.
        /// </summary>
        event Action OnTouchGround;
        
        /// <summary>
        /// Событие при заходе/выходе из зоны хвата предметов.
        /// </summary>
        event Action<bool> OnDropItemsArea;

        /// <summary>
        /// Предметы для хвата, которые сейчас находятся в радиусе обнаружения.
        /// </summary>
        IEnumerable<IDropItem> DropItemsInArea { get; }
        
        /// <summary>
        /// Количество предметов в зоне хвата.
        /// </summary>
        int DropItemsInAreaCount { get; }

        /// <summary>
        /// Неуязвимость от взаимодействий.
        /// </summary>
        bool IsInvulnerability { get; }

        /// <summary>
        /// Инициализация контроллера попадания.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Включить/Отключить возможность получения урона.
        /// </summary>
        void SetActiveTakeDamage(bool active);

        /// <summary>
        /// Нанести удар в ближнем бою.
        /// </summary>
        /// <param name="hitInfo">Данные об ударе.</param>
        void MeleeHit(HitInfo hitInfo);
       
        /// <summary>
        /// Взять предмет.
        /// </summary>
        /// <param name="itemData">Предмет.</param>
        void TakeItem(IInventoryItemData itemData);

        /// <summary>
        /// Получить свободное место вокруг.
        /// </summary>
        /// <returns>Координаты свободного места.</returns>
        Vector3 GetFreePlaceAround();
        
        /// <summary>
        /// Установка урона аварийной зоны.
        /// </summary>
        /// <param name="damage">Колиество урона.</param>
        void SetDeathAreaDamage(float damage);

        /// <summary>
        /// Установка неуязвимости от взаимодействий.
        /// </summary>
        /// <param name="invulnerabilityTime">Время неуязвимомти.</param>
        void SetInvulnerability(float invulnerabilityTime);
    }
}
