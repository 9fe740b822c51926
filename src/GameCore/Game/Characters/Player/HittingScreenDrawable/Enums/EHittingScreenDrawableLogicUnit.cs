/*
 * Lists the one logic unit that IHittingScreenDrawable's ILogic base is keyed on.
 */
using GameCore.Game.Characters.Weapons.Enums;
using UnityEngine;

namespace GameCore.Game.Characters.Player.HittingScreenDrawable.Enums
{
    public enum EHittingScreenDrawableLogicUnit
    {
        DrawHittingScreenImage
    }
}
