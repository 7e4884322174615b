// Stand-in for the maker's service library (app exit, site and store links, ads, analytics).
// Exit and links go through Application.Quit / Application.OpenURL, which the engine stand-in
// reports; ads are only reported, never shown. The addresses are placeholders.
using UnityEngine;
using UnityStandIn;

public static class YManager
{
    static bool s_Created;

    /// <summary>Sets the services up; true only the first time in a launch.</summary>
    public static bool Create()
    {
        if (s_Created) return false;
        s_Created = true;
        Engine.Report("services created");
        return true;
    }
    public static void AppTryExit() { Application.Quit(); }
    public static void OpenSite() { Application.OpenURL("https://example.com/developer"); }
    public static void RateApp() { Application.OpenURL("https://example.com/store-page"); }

    internal static void Reset() { s_Created = false; }
}

public static class YSupport
{
    /// <summary>True while ads are shown, i.e. until the no-ads purchase is known.</summary>
    public static bool m_isAds = true;

    public static void AdsHide(bool hide)
    {
        m_isAds = !hide;
        Engine.Report("ads " + (m_isAds ? "on" : "off"));
    }

    public static void InterstitialShow()
    {
        if (m_isAds) Engine.Report("ad: interstitial shown");
    }

    internal static void Reset() { m_isAds = true; }
}

public static class YFirebase
{
    public static void Init() { Engine.Report("analytics started"); }
}
