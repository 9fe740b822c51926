/*
 * Declares hit-screen logic keyed by EHittingScreenDrawableLogicUnit whose only own member, Hit,
 * takes no arguments.
 */
using GameCore.Game.Characters.Player.HittingScreenDrawable.Enums;
using MVC.Interfaces;

namespace GameCore.Game.Characters.Player.HittingScreenDrawable.Interfaces
{
    public interface IHittingScreenDrawable : ILogic<EHittingScreenDrawableLogicUnit>
    {
        void Hit();
    }
}
