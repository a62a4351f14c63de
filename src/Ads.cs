/*
 * Shows AdMob banner and interstitial ads and Unity Ads rewarded videos, and passes their outcomes
 * to the Menu. ShowUnityAds stores the pending reward kind in adsType so that OnShowResult, called
 * back when the video closes, can apply it. Menu must be assigned before Start, which calls it
 * first.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour
{
    BannerView bannerView;
    InterstitialAd interstitial;
    bool show = false;
    public Menu menu;
    /// <summary>
    /// Reward kind for the current rewarded video: 0 restarts the Menu's ad timer, and 1 and 2 both
    /// set Time.timeScale back to 1.
    /// </summary>
    int adsType =0;
    // Use this for initialization
    void Start()
    {
        menu.AdsTimeStart();
        UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);


        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
        bannerView = new BannerView("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom);
        // One request object serves both AdMob loads.
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        bannerView.LoadAd(request);

        Show_Banner();

    }
    public bool CheckAds()
    {
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            int adsNum = Random.Range(0, 10);
            if (adsNum > 6) //30% probability
            {

            }
        }
        // The result tells the caller whether ShowUnityAds can play the rewardedVideo placement
        // right now.
        return UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo");       
    }
    public void showAds()
    {      
      ShowUnityAds(0);
    }
    public bool ShowUnityAds(int adsValue)
    {

        // Set before the ready check, so a call that returns false still overwrites the pending
        // reward kind.
        adsType = adsValue;

        if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {
            var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = OnShowResult };
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
            return true;
        }
        else
            return false;
    }
    public void OnShowResult(UnityEngine.Advertisements.ShowResult ret)
    {
        switch (ret)
        {
            // Only a finished video grants a reward; Failed and Skipped leave game state
            // unchanged.
            case UnityEngine.Advertisements.ShowResult.Failed:
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                break;
            case UnityEngine.Advertisements.ShowResult.Finished:
                //Speed UP
                if (adsType == 0)
                {
                    menu.AdsTimeStart();
                }  //Life
                else if (adsType == 1)
                {
                    Time.timeScale = 1;
                }  //Time
                else if (adsType == 2)
                {
                    Time.timeScale = 1;
                }
                break;
        }
    }

    public void Show_Banner()
    {
        this.bannerView.Show();
    }
    public void Hide_Banner()
    {
        this.bannerView.Hide();
    }
    public void Show_Interstitial()
    {
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
            menu.AdsTimeStart();
        }
        // A new interstitial is requested on every call, even when nothing was shown, so the next
        // call has a fresh ad to check.
        this.interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
        AdRequest request = new AdRequest.Builder().Build();
        this.interstitial.LoadAd(request);
    }

   
}
