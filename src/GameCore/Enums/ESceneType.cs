/*
 * Keys for the five scenes that EntryPoint registers with scene navigation.
 */
namespace GameCore.Enums
{
    public enum ESceneType
    {
        Login,
        Loading,
        Lobby,
        Game,
        PolygonGame
    }
}
