/*
 * Holds one HUD element's layout as four '!'-separated vector strings, which UiLayoutDataProvider
 * parses.
 */
namespace GameCore.Game.UiLayoutDataProvider.Data
{
    public class RectTransformInfoData
    {
        public string AnchoredPosition;
        public string SizeDelta;
        public string AnchorMin;
        public string AnchorMax;
    }
}
