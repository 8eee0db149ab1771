// Stand-in for the ads SDK's entry class (IronSource): the plug-in version of the stand-in.
public class IronSource
{
    public const string StandInVersion = "0.1.0-stand-in";

    public static string pluginVersion()
    {
        return StandInVersion;
    }
}
