/*
 * Single logic unit, ShowHit, for the damage indicator.
 */
namespace GameCore.Game.DamageIndicator.Enums
{
    public enum EDamageIndicatorLogicUnit
    {
        ShowHit
    }
}
