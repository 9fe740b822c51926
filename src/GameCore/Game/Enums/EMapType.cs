/*
 * Serializable map identifiers; Map01 is the zero value, so an unset field reads as Map01.
 */
using System;

namespace GameCore.Game.Enums
{
    [Serializable]
    public enum EMapType
    {
        Map01,
        Map02,
        Map03
    }
}
