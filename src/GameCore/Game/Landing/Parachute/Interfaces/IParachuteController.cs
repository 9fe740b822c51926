/*
 * Declares a parachute controller whose InitializeAirdrop takes a time to open, 1 by default, and
 * which raises OnAirDrop.
 */
using System;
using GameCore.Game.Landing.Parachute.Enums;
using MVC.Interfaces;

namespace GameCore.Game.Landing.Parachute.Interfaces
{
    public interface IParachuteController : ILogic<EParachuteControllerLogicUnit>
    {
        void InitializeAirdrop(float timeToOpenParachute = 1f);
        event Action OnAirDrop;
    }
}
