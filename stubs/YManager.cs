// Stand-in for the web game platform's bridge for ads, rating, the developer's site and exit: it
// prints what was asked, and AppTryExit ends the game. No platform is reached.
using UnityEngine;

public static class YManager
{
    public static void InterstitialShow() => Engine.Out.WriteLine("platform: interstitial ad");
    public static void RateApp() => Engine.Out.WriteLine("platform: rate dialog");
    public static void OpenSite() => Engine.Out.WriteLine("platform: developer site");

    public static void AppTryExit()
    {
        Engine.Out.WriteLine("platform: exit");
        Engine.exitRequested = true;
    }
}
