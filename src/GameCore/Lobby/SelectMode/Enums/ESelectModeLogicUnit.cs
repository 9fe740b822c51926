namespace GameCore.Lobby.SelectMode.Enums
{
    /// <summary>
    /// Keeps the press and visibility members apart, one of each per mode.
    /// </summary>
    public enum ESelectModeLogicUnit
    {
        Show, Close, SurvivalButtonPress, DeathmatchButtonPress, PolygonButtonPress, CloseButtonPress,
        SetSurvivalModeVisible, SetDeathmatchModeVisible, SetPolygonModeVisible
    }
}
