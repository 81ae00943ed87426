/*
 * Connects Chartboost interstitials to the TGCustomAds component on the same object. Initialize
 * must be called before IsAdsReady can return true or ShowInterstitial can show anything. Once an
 * ad is closed it is reported and another is requested, so one stays cached.
 */
using UnityEngine;
using ChartboostSDK;

public class TGChartboost : MonoBehaviour {

	private bool m_bInitialized = false;

	// Use this for initialization
	void Start () {

	}

	public void Initialize() {
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		// Requests the first interstitial at once, so it is ready before a later ShowInterstitial
		// call.
		Chartboost.cacheInterstitial(CBLocation.Default);
		m_bInitialized = true;
	}

	// The events are static, so the handlers go with this object.
	void OnDestroy() {
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
	}

	public bool IsAdsReady() {
		return (m_bInitialized ? Chartboost.hasInterstitial(CBLocation.Default) : false);
	}

	public void ShowInterstitial() {
		if (m_bInitialized && Chartboost.hasInterstitial (CBLocation.Default)) {
			Chartboost.showInterstitial(CBLocation.Default);
		}
	}
	
	private void didCloseInterstitial(CBLocation location) {
		Debug.Log ("TGChartboost::didCloseInterstitialEvent: " + location);
		GetComponent<TGCustomAds> ().OnInterstitialClosed ();
		// Requests the next ad at the same location right away.
		Chartboost.cacheInterstitial (location);
	}
	
	private void didCacheInterstitial(CBLocation location) {
		Debug.Log ("TGChartboost::didCacheInterstitialEvent: " + location);
		GetComponent<TGCustomAds> ().OnInterstitialLoaded ();
	}

}
