// Stands in for the ad network's IronSourceError: why an ad failed.
public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int _code, string _description)
    {
        code = _code;
        description = _description;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}
