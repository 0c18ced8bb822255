// Stands in for the ad SDK facade (ADHelper, ADInterface) and Unity Ads' UnityEngine.Monetization: no ads shown, callbacks on later frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface ADInterface
{
	void OnSdkInitialized(bool isSucc, string msg);
	void OnBannerAdLoaded(string adUnitId);
	void OnBannerAdFailed(string adUnitId, string err);
	void OnInterstitialLoaded(string adUnitId);
	void OnInterstitialDisplayed(string adUnitId);
	void OnInterstitialFailed(string adUnitId, string err);
	void OnInterstitialFailedToDisplay(string adUnitId, string err);
	void OnInterstitialDismissed(string adUnitId);
	void OnRewardedAdLoaded(string adUnitId);
	void OnRewardedAdDisplayed(string adUnitId);
	void OnRewardedAdFailed(string adUnitId, string err);
	void OnRewardedAdFailedToDisplay(string adUnitId, string err);
	void OnRewardedAdReceived(string adUnitId);
	void OnRewardedAdClosed(string adUnitId);
	void OnRewardedAdComplete(string adUnitId);
}

public static class ADHelper
{
	static ADInterface sListener;
	static HashSet<string> sLoaded = new HashSet<string>();
	public static bool bannerShown { get; private set; }
	static ADHelper() { EngineHost.Resetting += () => { sListener = null; sLoaded.Clear(); bannerShown = false; }; }
	static void Later(Action<ADInterface> a)
	{
		ADInterface l = sListener;
		if (l != null) EngineHost.Later(() => a(l));
	}
	public static void Init(ADInterface listener)
	{
		Debug.Log("ADHelper.Init");
		sListener = listener;
		Later(l => l.OnSdkInitialized(true, ""));
	}
	public static void Cache(string kind)
	{
		Debug.Log("ADHelper.Cache " + kind);
		sLoaded.Add(kind);
	}
	public static void ShowRewardedVideo(string id)
	{
		Debug.Log("ADHelper.ShowRewardedVideo " + id);
		if (sLoaded.Remove("Rewarded")) Later(l => { l.OnRewardedAdDisplayed(id); l.OnRewardedAdReceived(id); l.OnRewardedAdClosed(id); });
		else Later(l => l.OnRewardedAdFailedToDisplay(id, "not loaded"));
	}
	public static void ShowInterstitial(string id)
	{
		Debug.Log("ADHelper.ShowInterstitial " + id);
		Later(l => { l.OnInterstitialDisplayed(id); l.OnInterstitialDismissed(id); });
	}
	public static void ShowBanner(bool top)
	{
		Debug.Log("ADHelper.ShowBanner");
		bannerShown = true;
	}
	public static void HideBanner(bool top)
	{
		Debug.Log("ADHelper.HideBanner");
		bannerShown = false;
	}
}

namespace UnityEngine.Monetization
{
	public static class Monetization
	{
		/// <summary>
		/// Always true here; the real Unity Monetization reports whether the placement has content
		/// ready.
		/// </summary>
		public static bool IsReady(string placementId) { return true; }
		public static ShowAdPlacementContent GetPlacementContent(string placementId) { return new ShowAdPlacementContent { id = placementId }; }
	}

	public class ShowAdPlacementContent
	{
		internal string id;
		/// <summary>
		/// Only logs; the real Show displays the ad.
		/// </summary>
		public void Show() { Debug.Log("Monetization.Show " + id); }
	}
}
