/*
 * Lists the logic units that IFullScreenMap is keyed by, covering points, zoom, death area, focus,
 * show and close.
 */
namespace GameCore.Game.Map.FullScreen.Enums
{
    public enum EFullScreenMapLogicUnit
    {
        AddPoint, ButtonClosePressed, ButtonLocationPressed,
        OnChangeZoom, SetDeathArea, SetDeathAreaEnable, SetMapScale,
        SetPointPosition, SetPointScale, SetSelfPosition, ZoomInitialize,
        Show, Close, SetFocusOnPoint
    }
}
