/*
 * Checks the screens around play: the game over screen's scores and buttons, when an interstitial
 * interrupts it, and the exit dialog opened by the back or menu key. The exit dialog's buttons and
 * featured apps are checked both in GamePlay and in the menu. Rounds are ended by running 30.5 s
 * of play. Results are read from labels, logged URL, level and quit lines, and saved prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

public class ScreenTests : GameTest
{
	const string StoreLink = "https://play.google.com/store/apps/details?id=com.example.archery";

	/// <summary>Plays GamePlay until time runs out and the game over screen has set its labels.</summary>
	static void PlayToGameOver()
	{
		Run(30.5f);
		Assert.Single(All<GameOverScreenController>());
	}

	[Fact]
	public void TheGameOverScreenShowsTheRoundAndBestScores()
	{
		Prefs.SetInt("HighScore", 5);
		LoadStillGame();
		HitAt(0.2f);
		HitAt(0.2f);
		PlayToGameOver();
		// Two hits at 0.2 score 14, which beats the saved 5, so both labels show 14.
		Assert.Equal("14", Text("RoundScoreLabel"));
		Assert.Equal("14", Text("BestScoreLabel"));
		Prefs.folder = m_folder;
		// The celebration flag reads false despite a default of true, so it is stored as false
		// once the scores have been shown.
		Assert.False(Prefs.GetBool("ShowHighCelebration", true));
	}

	[Fact]
	public void GameOverButtonsRetryShareRateAndGoToTheMenu()
	{
		Engine.LoadLevel("GamePlay");
		PlayToGameOver();
		Engine.Lines.Clear();
		Tap("ShareButton");
		// Share opens a mail link whose escaped body carries the message and the store link, and
		// the button sound is logged once for it.
		Assert.Contains("url opened: mailto:?body=" + System.Uri.EscapeDataString("Hit the target and challenge me: " + StoreLink), Engine.Lines);
		Assert.Equal(1, Count("sound: button"));
		Tap("RateButton");
		Assert.Contains("url opened: " + StoreLink, Engine.Lines);
		Tap("RetryButton");
		// Retry loads GamePlay again, and so does the back key on the game over screen.
		Assert.Equal(1, Count("level loaded: GamePlay"));
		PlayToGameOver();
		Key(KeyCode.Escape);
		Assert.Equal(2, Count("level loaded: GamePlay"));
		PlayToGameOver();
		Tap("MenuButton");
		Assert.Equal("Menu", Engine.LevelName);
	}

	static TGCustomAds Ads() { return GameObject.FindGameObjectWithTag("TGCustomAds").GetComponent<TGCustomAds>(); }

	[Fact]
	public void AnInterstitialShowsAtTheFirstAndEveryNthGameOverAndPausesTheScreen()
	{
		// With the interval set to 2 each round, the first game over shows the interstitial, the
		// second does not and the third does.
		const string shown = "heyzap interstitial shown: default";
		Engine.LoadLevel("GamePlay");
		Ads().m_fullScreenIntervalCount = 2;
		Run(31.5f);
		Assert.Equal(1, Count(shown));
		GameObject screen = All<GameOverScreenController>()[0].gameObject;
		Assert.Same(screen, Get<GameObject>(Ads(), "m_delegate"));
		// While an ad has started, Retry leaves the level alone; once the ad closes, Retry
		// reloads.
		screen.SendMessage("OnCustomCustomFullScreenAdsStartedFromTGCustomAds");
		Tap("RetryButton");
		Assert.Equal("GamePlay", Engine.LevelName);
		Assert.Equal(1, Count("level loaded: GamePlay"));
		Ads().OnCustomFullScreenAdClose();
		Tap("RetryButton");
		Assert.Equal(2, Count("level loaded: GamePlay"));
		Ads().m_fullScreenIntervalCount = 2;
		Run(31.5f);
		Assert.Equal(1, Count(shown));
		Key(KeyCode.Escape);
		Ads().m_fullScreenIntervalCount = 2;
		Run(31.5f);
		Assert.Equal(2, Count(shown));
		Key(KeyCode.Escape);
		// Without the ads object the game over screen still appears, and nothing is shown.
		Object.Destroy(Ads().gameObject);
		Run(31.5f);
		Assert.Single(All<GameOverScreenController>());
		Assert.Equal(2, Count(shown));
	}

	[Fact]
	public void TheExitDialogCancelsReviewsAndQuits()
	{
		Engine.LoadLevel("GamePlay");
		Run(1);
		Key(KeyCode.Escape);
		// A second back press closes the dialog, and play resumes within 0.3 s.
		Vector3 target = Target().position;
		Key(KeyCode.Escape);
		Run(0.3f);
		Assert.Empty(All<RatingScreenController>());
		Assert.NotEqual(target, Target().position);
		Key(KeyCode.Escape);
		Tap("CancelButton");
		Run(0.2f);
		Assert.Empty(All<RatingScreenController>());
		Key(KeyCode.Escape);
		// Review opens the store link and closes the dialog, and the target moves again on the
		// next frame.
		Tap("ReviewButton");
		Assert.Contains("url opened: " + StoreLink, Engine.Lines);
		Run(0.2f);
		Assert.Empty(All<RatingScreenController>());
		target = Target().position;
		Frame();
		Assert.NotEqual(target, Target().position);
		Key(KeyCode.Escape);
		// Quit asks the engine to quit and logs the end of the session.
		Tap("QuitButton");
		Assert.True(Engine.QuitRequested);
		Assert.Contains(Engine.Lines, l => l.StartsWith("log: Session ended"));
	}

	[Fact]
	public void TheExitDialogFeaturesTheAppsWithIconsCutToFit()
	{
		Engine.LoadLevel("GamePlay");
		Frame();
		Key(KeyCode.Escape);
		Frame();
		RatingScreenFeaturedApp[] slots = All<RatingScreenFeaturedApp>();
		// Titles over 20 characters are cut to 20 plus "..": "Word Hunt Deluxe Edition" becomes
		// "Word Hunt Deluxe Edi.." while "Bubble Pop Garden" stays whole. The titles are sorted
		// before comparing, so slot order does not matter. The description is cut after 31
		// characters.
		Assert.Equal(new[] { "Bubble Pop Garden", "Space Runner", "Word Hunt Deluxe Edi.." }, slots.Select(s => s.m_appTitle.text).OrderBy(t => t));
		Assert.Contains(slots, s => s.m_appDescription.text == "Pop bubbles in a quiet garden f..");
		RatingScreenFeaturedApp runner = slots.Single(s => s.m_appTitle.text == "Space Runner");
		Assert.Equal("icon.png", runner.m_image.renderer.material.mainTexture.name);
		// Tapping a featured app opens its link and leaves the dialog open.
		Tap(runner.name);
		Assert.Contains("url opened: https://example.com/apps/space-runner", Engine.Lines);
		Assert.Single(All<RatingScreenController>());
	}

	[Fact]
	public void WithNoAppsTheExitDialogHidesTheAppAreaAndMovesUp()
	{
		Levels.AppsListLink = "missing/apps.txt";
		Engine.LoadLevel("GamePlay");
		Frame();
		Key(KeyCode.Escape);
		Frame();
		// With no apps, the Apps area is gone and the dialog and its cancel button sit at y 2.
		Assert.Null(GameObject.Find("Apps"));
		Assert.Equal(2.0f, GameObject.Find("Dialog").transform.position.y, 3);
		Assert.Equal(2.0f, GameObject.Find("CancelButton").transform.position.y, 3);
	}

	[Fact]
	public void TheMenuKeyPausesTheMenuUntilTheDialogIsCancelled()
	{
		Engine.LoadLevel("Menu");
		Frame();
		Key(KeyCode.Menu);
		// A second menu key press still leaves a single dialog; cancelling closes it, and the back
		// key opens it again.
		Key(KeyCode.Menu);
		Assert.Single(All<RatingScreenController>());
		Tap("CancelButton");
		Run(0.2f);
		Assert.Empty(All<RatingScreenController>());
		Key(KeyCode.Escape);
		Assert.Single(All<RatingScreenController>());
	}

	[Fact]
	public void MenuTapsOpenTheTappedAppAndPlayButNothingUnderTheDialog()
	{
		Engine.LoadLevel("Menu");
		Frame();
		// AppImage2 is the second app, Space Runner. With the dialog open, a tap on AppImage1 logs
		// nothing, not even a button sound.
		Tap("AppImage2");
		Assert.Contains("url opened: https://example.com/apps/space-runner", Engine.Lines);
		Assert.Equal(1, Count("sound: button"));
		Key(KeyCode.Escape);
		Engine.Lines.Clear();
		Tap("AppImage1");
		Assert.Empty(Engine.Lines);
		Tap("CancelButton");
		Run(0.2f);
		Tap("PlayButton");
		Assert.Equal("GamePlay", Engine.LevelName);
	}
}
