/*
 * Death area logic units: show, size, and position exchange between logic and view.
 */
using UnityEngine;

namespace GameCore.Game.DeathArea.Enums
{
    public enum EDeathAreaLogicUnit
    {
        Show,
        SetSize,
        GetPositionFromLogic,
        SetPositionFromView,
        SetPosition
    }
}
