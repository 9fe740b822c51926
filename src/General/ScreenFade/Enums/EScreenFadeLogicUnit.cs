namespace General.ScreenFade.Enums
{
    /// <summary>
    /// Its only event carries the fade value to the view.
    /// </summary>
    public enum EScreenFadeLogicUnit
    {
        SetFadeValue
    }
}
