namespace General.ConfigsProvider.Enums
{
    /// <summary>
    /// Members are matched by name against the keys of the config JSON, so renaming a member means
    /// renaming its key too.
    /// </summary>
    public enum EConfigProperty
    {
        IsDebugBuild,
        MaxPingForOnlinePlay,
        DisconnectByPingEnable,
        DisconnectMaxPing,
        DisconnectMaxPingTimeOut,
        DisconnectApplicationPauseTimeoutLobby,
        DisconnectApplicationPauseTimeoutGame,
        RoomRoundDurationSurvival,
        RoomRoundDurationDeathmatch,
        RoomLandingAreaDuration,
        RoomTimeToClose,
        MaxCharactersCountInSurvival,
        MaxCharactersCountInDeathmatch,
        MaxCharactersCountInPolygon,
        BotsCountInSurvival,
        BotsCountInDeathmatch,
        SurvivalDefaultBattleReward,
        SurvivalKillRate,
        DeathmatchDefaultBattleReward,
        DeathmatchKillRate,
        DeathAreaStartSize,
        CameraGameFar
    }
}
