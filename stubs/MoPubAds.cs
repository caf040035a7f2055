// Stand-in for the MoPub ad service: no ad is loaded or shown; each call is written to the log (Debug.Log), which records it.
using UnityEngine;

public enum MoPubAdPosition { TopLeft }

public class MoPubAds
{
	public static string _bannerAdUnitId = "banner-ad-unit";
	public static string _interstitialOnSelectionId = "interstitial-on-selection";
	public static string _interstitialOnGpEndId = "interstitial-on-gameplay-end";

	public static void initBanner(string adUnitId, MoPubAdPosition position) { Debug.Log("MoPubAds.initBanner " + adUnitId + " " + position); }
	public static void loadAd(string adUnitId) { Debug.Log("MoPubAds.loadAd " + adUnitId); }
	public static void showBanner() { Debug.Log("MoPubAds.showBanner"); }
	public static void showAd(string adUnitId) { Debug.Log("MoPubAds.showAd " + adUnitId); }
}
