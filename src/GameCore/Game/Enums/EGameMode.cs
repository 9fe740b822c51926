/*
 * Serializable game modes; Nothing is the zero value, so an unset field reads as Nothing.
 */
using System;

namespace GameCore.Game.Enums
{
    [Serializable]
    public enum EGameMode
    {
        Nothing,
        Deathmatch,
        Survival,
        Polygon
    }
}
