/*
 * Two UI layouts; UiLayoutDefault is the zero value.
 */
namespace GameCore.Game.Enums
{
    public enum EGameUiLayoutMode
    {
        UiLayoutDefault,
        UiLayoutAlternate
    }
}
