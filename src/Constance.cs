/// <summary>
/// Shortcuts for the other scripts to the ad script.
/// </summary>
public static class Constance
{
    public static void RequestBanner()
    {
        GoogleMobileAdsDemoScript.Instance.RequestBanner();
    }
}
