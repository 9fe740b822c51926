/*
 * Damage indicator logic keyed by EDamageIndicatorLogicUnit and bound to one player through
 * Initialize.
 */
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.DamageIndicator.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.DamageIndicator.Controllers
{
    public interface IDamageIndicator : ILogic<EDamageIndicatorLogicUnit>
    {
        void Initialize(IPlayer player);
    }
}
