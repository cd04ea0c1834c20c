// Stand-in for the AdMob plugin (AdmobManager, AdmobAd): an ad stand-in with only the members this project calls.
// It shows no ads; a shown interstitial is one log line.
using UnityEngine;

public class AdmobManager
{
	static AdmobManager instance;

	// Lazily created plain object.
	public static AdmobManager Instance
	{
		get
		{
			if (instance == null)
				instance = new AdmobManager();
			return instance;
		}
	}

	// For the engine host: drops the instance for a fresh world.
	internal static void Clear()
	{
		instance = null;
	}

	public bool isAdvertsDisabled;
	public AdmobAd.AdLayout BannerAdPosition = AdmobAd.AdLayout.Bottom;

	// There are no banners to load, show or hide.
	public void Init(bool a, bool b)
	{
	}

	public void LoadBanner(bool b)
	{
	}

	// Returns false and prints nothing when ads are disabled.
	public bool ShowInterstitial()
	{
		if (isAdvertsDisabled)
			return false;
		Debug.Log("Ad: interstitial shown");
		return true;
	}

	public void ShowBanner()
	{
	}

	public void HideBanner()
	{
	}

	public void DisableAllAds()
	{
		isAdvertsDisabled = true;
	}
}

public class AdmobAd
{
	public enum AdLayout { Top, Bottom }

	static readonly AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance()
	{
		return instance;
	}

	public void RepositionBannerAd(AdLayout layout)
	{
		AdmobManager.Instance.BannerAdPosition = layout;
	}
}

// src/GameLogic.cs has `using Advertisements;` but uses nothing from it. A using directive needs the
// namespace to exist, and a namespace exists only if it holds a type, so this empty placeholder keeps it.
namespace Advertisements
{
	internal static class NamespacePlaceholder
	{
	}
}
