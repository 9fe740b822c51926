// Stands in for the IronSource SDK's IronSourceError: why an ad failed to load or show.
public class IronSourceError
{
    private readonly int _code;

    internal IronSourceError(int code)
    {
        _code = code;
    }

    public int getErrorCode()
    {
        return _code;
    }
}
