using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

/// <summary>
/// Holds one banner and one interstitial in static fields, so any scene can show or hide them
/// through the static methods.
/// </summary>
public class AdsMenu : MonoBehaviour
{
    static BannerView m_bannerView = null;
    static InterstitialAd m_fullscreenAdView;
    static bool m_showBanner = true;
    static bool m_showFullscreen;

    /// <summary>
    /// The flag is stored even when the banner does not exist yet; a call made before Start only
    /// records it, and Start hides the new banner if it was asked hidden.
    /// </summary>
    public static void ShowBannerAd(bool show)
    {
        m_showBanner = show;
        if(m_bannerView != null)
        {
            if(show == true)
            {
                Debug.Log("show banner");
                m_bannerView.Show();
            }
            else
            {
            	Debug.Log("hide banner");
                m_bannerView.Hide();
            }
        }
    }

    /// <summary>
    /// True shows the interstitial only if it has been created; false requests a new one so it can
    /// be shown later, once Start has created it.
    /// </summary>
    public static void ShowFullscreenAd(bool show)
    {
        m_showFullscreen = show;
        if (show)
        {
            if (m_fullscreenAdView != null)
            {
                m_fullscreenAdView.Show();
            }
        }
        else if(show == false && m_fullscreenAdView != null)
        {
            m_fullscreenAdView.LoadAd(createAdRequest());
        }
    }

    void Start()
    {
        // Kept across scene loads so the ad objects and their handlers outlive the scene that
        // created them. A second AdsMenu replaces them, so the old ones are destroyed first.
        DontDestroyOnLoad(this);
        if(m_bannerView != null)
            m_bannerView.Destroy();
        if(m_fullscreenAdView != null)
            m_fullscreenAdView.Destroy();

        string adMobId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
        m_bannerView = new BannerView(adMobId, AdSize.SmartBanner, AdPosition.Bottom);
        m_bannerView.AdLoaded += HandleAdLoaded;
        m_bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        m_bannerView.AdOpened += HandleAdOpened;
        m_bannerView.AdClosing += HandleAdClosing;
        m_bannerView.AdClosed += HandleAdClosed;
        m_bannerView.AdLeftApplication += HandleAdLeftApplication;
        m_bannerView.LoadAd(createAdRequest());
        if(!m_showBanner)
            m_bannerView.Hide();

        adMobId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        m_fullscreenAdView = new InterstitialAd(adMobId);
        m_fullscreenAdView.AdLoaded += HandleAdLoaded;
        m_fullscreenAdView.AdFailedToLoad += HandleAdFailedToLoad;
        m_fullscreenAdView.AdOpened += HandleAdOpened;
        m_fullscreenAdView.AdClosing += HandleAdClosing;
        m_fullscreenAdView.AdClosed += HandleAdClosed;
        m_fullscreenAdView.AdLeftApplication += HandleAdLeftApplication;
        m_fullscreenAdView.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Every banner and interstitial request, including each reload, uses these same targeting
    /// settings.
    /// </summary>
    static AdRequest createAdRequest()
    {
        AdRequest request = new AdRequest.Builder()
        .AddKeyword("game")
                      .SetGender(GoogleMobileAds.Api.Gender.Male)
                      .SetBirthday(new DateTime(1991, 1, 1))
                      .TagForChildDirectedTreatment(false)
                      .AddExtra("color_bg", "9B30FF")
                      .Build();
        return request;
    }

    /// <summary>
    /// The ad handlers only log; no game state depends on them.
    /// </summary>
    public static void HandleAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received." + sender.ToString() + ", p: " + args);
    }

    public static void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public static void HandleAdOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }

    static void HandleAdClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosing event received");
    }

    public static void HandleAdClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");
    }

    public static void HandleAdLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
    }
}
