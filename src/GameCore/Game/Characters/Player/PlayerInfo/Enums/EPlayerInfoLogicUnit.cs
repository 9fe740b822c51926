/*
 * Lists the player info logic units: translation setup, drawing the nickname, alive, killed, rank
 * and health values, and toggling the alive and rank texts.
 */
using UnityEngine;

namespace GameCore.Game.Characters.Player.PlayerInfo.Enums
{
    public enum EPlayerInfoLogicUnit
    {
        SetTranslator,
        Retranslate,
        DrawNickname,
        DrawAlive,
        DrawKilled,
        DrawRank,
        DrawHpText,
        DrawHpBar,
        SetAliveTextState,
        SetRankTextState,
    }
}
