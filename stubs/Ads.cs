// Stand-ins for the ad services (UnityEngine.Advertisements, GoogleMobileAds.Api), not the services:
// every ad loads and is ready at once, Show prints, and a reward video ends Finished. Only the
// members the game calls.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode) => Console.WriteLine("[ads] video ads ready");
        public static bool IsReady(string placementId = null) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ads] video " + placementId + " shown to the end");
            // This calls back at once, inside Show, and always with Finished; Unity Ads reports
            // only after the video closes, and can report Skipped or Failed.
            options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { }
        public void Show() => Console.WriteLine("[ads] banner shown");
        public void Hide() => Console.WriteLine("[ads] banner hidden");
    }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show() => Console.WriteLine("[ads] interstitial shown");
    }
}
