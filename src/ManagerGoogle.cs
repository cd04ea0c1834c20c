/*
 * Starts billing and AdMob, and wraps ad calls with a check of the disabled flag. It raises static
 * events when ads are disabled or an interstitial opens or closes. The Facebook methods do
 * nothing.
 */
using UnityEngine;

public class ManagerGoogle : MonoBehaviour
{
    public static ManagerGoogle Instance;

    private void Awake()
    {
        // The first instance is kept across scene loads; later instances do not replace Instance.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
    }

    public void Init()
    {
        BillingManager.Instance.MapSKU();
        BillingManager.Instance.Init();
        AdmobManager.Instance.Init(false, false);
    }

    public void InitFacebook()
    {
    }

    private void FacebookPost()
    {
    }

    public void FacebookButton()
    {
    }
    //---------------------------------------------------------------------------ADS------------------------------------------------------------------------//

    public delegate void Callback();
    public static event Callback OnAdsDisabled;
    public static event Callback OnInterstitialShown;
    public static event Callback OnInterstitialClosed;

    public void LoadInterstitialAd()
    {
        AdmobManager.Instance.LoadBanner(false);
    }

    /// <summary>
    /// Time of the last interstitial that actually showed; it starts at 0, so the first show needs
    /// Time.time of at least 60.
    /// </summary>
    private float last_time = 0f;
    private float bannertime = 60f;

    public bool ShowFullscreenBanner()
    {
        if (!IsAdmobDisabled())
        {
            float current_Time = Time.time;

            // Example: a show at 70 refuses a request at 100 and allows one at 130. A failed show
            // leaves last_time unchanged, so the next call can try again.
            if ((current_Time - last_time) >= bannertime)
            {
                if (AdmobManager.Instance.ShowInterstitial())
                {
                    last_time = current_Time;
                    if (OnInterstitialShown != null)
                        OnInterstitialShown();
                    return true;
                }
            }
        }
        return false;
    }

    public void OnFullscreenbannerClosed()
    {
        if (OnInterstitialClosed != null)
            OnInterstitialClosed();
    }

    public void HideSmallBanner()
    {
        // Not gated by the disabled flag, so hiding always reaches AdmobManager.
        AdmobManager.Instance.HideBanner();
    }

    public void ShowSmallBanner()
    {
        if (!IsAdmobDisabled())
            AdmobManager.Instance.ShowBanner();
    }

    public void RepositionSmallBanner(AdmobAd.AdLayout layout)
    {
        if (!IsAdmobDisabled())
        {
            // Repositions only when the layout differs from the banner's current position.
            if (AdmobManager.Instance.BannerAdPosition != layout)
            {
                AdmobAd.Instance().RepositionBannerAd(layout);
            }
        }
    }

    public void DisableAdmob()
    {
        AdmobManager.Instance.DisableAllAds();
        // Listeners are told only after AdmobManager has disabled all ads.
        if (OnAdsDisabled != null)
            OnAdsDisabled();
    }

    public bool IsAdmobDisabled()
    {
        return AdmobManager.Instance.isAdvertsDisabled;
    }
}
