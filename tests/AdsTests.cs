using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	/// <summary>A TGCustomAds object with a recorder as its delegate, on the given list.</summary>
	static TGCustomAds NewAds(string listLink, out Recorder recorder)
	{
		// The tag is the one the levels' ads object carries, so lookups by tag find this object.
		GameObject go = new GameObject("Ads");
		go.tag = "TGCustomAds";
		TGCustomAds ads = go.AddComponent<TGCustomAds>();
		ads.m_appsListLink = listLink;
		recorder = go.AddComponent<Recorder>();
		// The delegate is the object carrying the recorder, so messages the ads send to their
		// delegate land in m_calls.
		ads.SetDelegate(go);
		return ads;
	}

	[Fact]
	public void TheAppsWhoseIconLoadedAreOfferedAndFullScreenAdsTakeTurns()
	{
		WriteFile("a.png", "icon");
		WriteFile("full.png", "ad");
		// By position, field 2 is the title, 4 the icon file, 5 the link and 7 the full-screen
		// image. Alpha has no full-screen image and Beta's icon file does not exist. Beta's row
		// ends in \r\n, and its image must still be named exactly "full.png".
		string list = WriteFile("apps.txt", "1\tAlpha\tda\ta.png\thttps://x/a\tpa\t\n2\tBeta\tdb\tgone.png\thttps://x/b\tpb\tfull.png\r\n3\tGamma\tdg\ta.png\thttps://x/g\tpg\tfull.png\n");
		Recorder recorder;
		TGCustomAds ads = NewAds(list, out recorder);
		Frame();
		// Beta drops out of the icon list because gone.png is missing, yet its full-screen image
		// still makes it the first full-screen app.
		Assert.Equal(new[] { "Alpha", "Gamma" }, ads.m_appsWithIcon.Select(a => a.m_title));
		Assert.All(ads.m_appsWithIcon, a => Assert.Equal("a.png", a.m_imageTexture2D.name));
		Assert.Equal("Beta", ads.m_appForFullScreenAd.m_title);
		Assert.Equal("full.png", ads.m_appForFullScreenAd.m_fullScreenImageTexture2D.name);
		Assert.True(ads.m_fullScreenAdsReady);
		Assert.Equal(new[] { "available" }, recorder.m_calls);
		// Each call moves to the next app that has a full-screen image, skipping Alpha and
		// wrapping round: Beta, Gamma, Beta.
		ads.CacheNextFullScreenAds();
		Assert.Equal("Gamma", ads.m_appForFullScreenAd.m_title);
		ads.CacheNextFullScreenAds();
		Assert.Equal("Beta", ads.m_appForFullScreenAd.m_title);
	}

	[Fact]
	public void AMissingListOffersNoApps()
	{
		Recorder recorder;
		TGCustomAds ads = NewAds(System.IO.Path.Combine(m_folder, "none.txt"), out recorder);
		Frame();
		Assert.Empty(ads.m_appsWithIcon);
		Assert.False(ads.m_fullScreenAdsReady);
		Assert.Empty(recorder.m_calls);
		// A missing list leaves both lists empty, sends no message to the delegate and logs the
		// failure.
		Assert.Contains(Engine.Lines, l => l.StartsWith("log: TGCustomAds: apps list failed"));
	}

	[Fact]
	public void TheAdsBarShowsTheAppsInOrderAndHidesAndShowsItsIcons()
	{
		Engine.LoadLevel("Menu");
		Frame();
		TGAdsBarController bar = All<TGAdsBarController>()[0];
		// With the list's titles, those longer than 12 characters are cut to their first 11 plus
		// "..": "Bubble Pop Garden" becomes "Bubble Pop ..", while "Space Runner", exactly 12,
		// stays whole.
		Assert.Equal(new[] { "Bubble Pop ..", "Space Runner", "Word Hunt D.." }, bar.m_titles.Select(t => t.text));
		TGApp second = GameObject.FindGameObjectWithTag("TGCustomAds").GetComponent<TGCustomAds>().m_appsWithIcon[1];
		// Each button shows the icon texture of the app in the same position.
		Assert.Same(second.m_imageTexture2D, bar.m_buttons[1].renderer.material.mainTexture);
		bar.SetIconsVisible(false);
		Assert.All(bar.m_buttons, b => Assert.False(b.activeSelf));
		bar.SetIconsVisible(true);
		Assert.All(bar.m_buttons, b => Assert.True(b.activeSelf));
	}

	[Fact]
	public void TheTickerShowsEachAppInTurnAndOpensTheShownOne()
	{
		Engine.LoadLevel("Menu");
		Frame();
		GameObject ticker = GameObject.FindGameObjectWithTag("TGAdTicker");
		var apps = GameObject.FindGameObjectWithTag("TGCustomAds").GetComponent<TGCustomAds>().m_appsWithIcon;
		// The ticker starts visible on the first app and moves to the next after about two
		// seconds; a press then opens the link of the app it shows.
		Assert.True(ticker.renderer.enabled);
		Assert.Same(apps[0].m_imageTexture2D, ticker.renderer.material.mainTexture);
		Run(2.1f);
		Assert.Same(apps[1].m_imageTexture2D, ticker.renderer.material.mainTexture);
		Press(true, ticker.transform.position);
		Assert.Contains("url opened: https://example.com/apps/space-runner", Engine.Lines);
	}

	[Fact]
	public void TheTickerStaysHiddenWithoutApps()
	{
		Levels.AppsListLink = "missing/apps.txt";
		Engine.LoadLevel("Menu");
		Run(3);
		GameObject ticker = GameObject.FindGameObjectWithTag("TGAdTicker");
		// Without apps the ticker's renderer stays off through 3 s, and a press on it opens
		// nothing.
		Assert.False(ticker.renderer.enabled);
		Press(true, ticker.transform.position);
		Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("url opened"));
	}

	[Fact]
	public void TheFullScreenAdShowsTheReadyAdAndClosesByButtonImageOrBackKey()
	{
		Levels.MainCamera();
		Levels.CustomAds();
		GameObject ad = Levels.Sprite("FullScreenAd", 0, 0, -5);
		FullScreenAdController controller = ad.AddComponent<FullScreenAdController>();
		controller.m_imageGO = Levels.Button("FullScreenAdImageButton", 0, 0, -5, ad, 4, 3);
		Levels.Button("CloseButton", 2.5f, 2, -6, ad, 0.5f, 0.5f);
		Recorder recorder = ad.AddComponent<Recorder>();
		Frame();
		TGCustomAds ads = GameObject.FindGameObjectWithTag("TGCustomAds").GetComponent<TGCustomAds>();
		ads.SetDelegate(ad);
		// Until shown, the ad object sits at x -100; showing moves it to 0.
		Assert.Equal(-100, ad.transform.position.x);
		TGApp first = ads.m_appForFullScreenAd;
		controller.ShowAds(true);
		Assert.Equal(0, ad.transform.position.x);
		Assert.Same(first.m_fullScreenImageTexture2D, controller.m_imageGO.renderer.material.mainTexture);
		// Showing advances the full-screen app, so the next showing would use the next one in the
		// list.
		Assert.Equal("Word Hunt Deluxe Edition", ads.m_appForFullScreenAd.m_title);
		Tap("CloseButton");
		Assert.Equal(-100, ad.transform.position.x);
		// The close button, an image tap and the back key each put the ad back at x -100, and
		// after these three closings the recorder holds six messages.
		Assert.Equal(new[] { "available", "closed" }, recorder.m_calls);
		controller.ShowAds(true);
		Tap("FullScreenAdImageButton");
		Assert.Contains("url opened: https://example.com/apps/word-hunt", Engine.Lines);
		Assert.Equal(-100, ad.transform.position.x);
		controller.ShowAds(true);
		Key(KeyCode.Escape);
		Assert.Equal(-100, ad.transform.position.x);
		Assert.Equal(6, recorder.m_calls.Count);
		// With no ad ready, ShowAds leaves the object in place and does not mark it as displaying.
		ads.m_fullScreenAdsReady = false;
		controller.ShowAds(true);
		Assert.Equal(-100, ad.transform.position.x);
		Assert.False(controller.m_bAdsDisplaying);
	}

	[Fact]
	public void TheChartboostInterstitialShowsOnceInitializedAndIsCachedAgain()
	{
		Levels.AppsListLink = "missing/apps.txt";
		Engine.LoadLevel("Menu");
		Frame();
		Engine.LoadLevel("Menu");
		GameObject go = GameObject.FindGameObjectWithTag("TGCustomAds");
		TGChartboost chartboost = go.GetComponent<TGChartboost>();
		Recorder recorder = go.AddComponent<Recorder>();
		go.GetComponent<TGCustomAds>().SetDelegate(go);
		// An interstitial asked for before it is cached is not shown, even after the next frame
		// caches it. The caching logs once, makes the ad ready and sends "available". Showing it
		// then sends "closed" and caches again, so it is ready once more.
		Assert.False(chartboost.IsAdsReady());
		chartboost.ShowInterstitial();
		Engine.Lines.Clear();
		Frame();
		Assert.Equal(0, Count("chartboost interstitial shown: Default"));
		Assert.Equal(1, Count("log: TGChartboost::didCacheInterstitialEvent: Default"));
		Assert.True(chartboost.IsAdsReady());
		Assert.Equal(new[] { "available" }, recorder.m_calls);
		chartboost.ShowInterstitial();
		Assert.Equal(1, Count("chartboost interstitial shown: Default"));
		Assert.Equal(new[] { "available", "closed", "available" }, recorder.m_calls);
		Assert.True(chartboost.IsAdsReady());
	}
}
