/// <summary>
/// Gives the float values zero and one names, under FloatConstants.
/// </summary>
public static class Constants
{
    public static class FloatConstants
    {
        public const float FloatZero = 0f;
        public const float FloatOne = 1f;
    }
}
