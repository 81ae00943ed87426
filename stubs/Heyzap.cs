// Stand-in for the Heyzap ad SDK (an ad service, not rebuilt): showing an interstitial writes a line.
using UnityEngine;

public static class HZInterstitialAd
{
	public static void show(string tag) { Engine.Write("heyzap interstitial shown: " + tag); }
}
