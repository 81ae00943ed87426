// The game's levels, built in code as the scene files would hold them, with every field that the
// scripts read set. The example and the tests both load the game through these builders.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Builders for the "GamePlay" and "Menu" levels, made from the small helpers at the end. Each
/// builder creates the camera and the ads objects, then the level's controller with its script
/// fields filled.
/// </summary>
public static class Levels
{
	/// <summary>The promoted apps list shipped beside the example, with blank placeholder icons.</summary>
	public static string AppsListLink = Path.Combine(AppContext.BaseDirectory, "ads", "apps.txt");

	public static void Register()
	{
		// These names must match the ones passed to LoadLevel. Program starts on "GamePlay", and
		// MenuController's Play button also loads "GamePlay".
		Engine.RegisterLevel("GamePlay", BuildGamePlay);
		Engine.RegisterLevel("Menu", BuildMenu);
	}

	public static void BuildGamePlay()
	{
		MainCamera();
		CustomAds();

		GameObject bow = Sprite("Bow", -4, -1, 0);
		// The arrow becomes a prefab, so it stays out of the running scene and m_arrowPrefab is
		// only a template. The draw sphere, made as its child, is copied with each instance.
		GameObject arrow = Engine.MakePrefab(Sprite("Arrow", -4, -1, 0));
		arrow.tag = "Arrow";
		Arrow arrowScript = arrow.AddComponent<Arrow>();
		arrowScript.m_boxCollider = Box(arrow, 1.0f, 0.1f);
		arrowScript.m_drawSphere = Sprite("DrawSphere", -4.5f, -1, 0, arrow);
		arrowScript.m_stretchClip = new AudioClip("stretch");

		GameObject target = Sprite("Target", 4, 0, 0);
		Target targetScript = target.AddComponent<Target>();
		Box(target, 0.3f, 1.3f).isTrigger = true;
		targetScript.m_lowPointsAudioClip = new AudioClip("low points");
		targetScript.m_midPointsAudioClip = new AudioClip("mid points");
		targetScript.m_highPointsAudioClip = new AudioClip("high points");

		GameObject controller = new GameObject("GameController");
		controller.tag = "GameController";
		GameController game = controller.AddComponent<GameController>();
		game.m_bow = bow;
		game.m_arrowPrefab = arrow;
		game.m_slingTie1 = Sprite("SlingTie1", -4, -1, 0);
		game.m_slingTie2 = Sprite("SlingTie2", -4, -1.1f, 0);
		game.m_target = target;
		// At (7, 4), the pause button sits in the top-right corner of the 15 by 9 unit view that
		// MainCamera sets up.
		game.m_pauseButton = Button("PauseButton", 7, 4, -1, null, 0.6f, 0.6f);
		game.m_topY = 2.5f;
		game.m_bottomY = -1.5f;
		game.m_leftX = 2.0f;
		game.m_targetMovementSpeedMin = 1.0f;
		game.m_targetMovementSpeedMax = 2.0f;
		game.m_chancesTGFancyLabel = Label("ChancesLabel", -6, 4, 0, null);
		game.m_scoreTGFancyLabel = Label("ScoreLabel", -2, 4, 0, null);
		game.m_MinutesLabel = Label("MinutesLabel", 2, 4, 0, null);
		game.m_timeLabel = Label("TimeLabel", 3, 4, 0, null);
		game.m_goodLuckPrefab = Banner("GoodLuckBanner");
		game.m_highScorePrefab = Banner("HighScoreBanner");
		game.m_bullsEyePrefab = Banner("BullsEyeBanner");
		// An empty root is made a prefab, with the points label as its child, so every copy brings
		// its own label.
		GameObject hitLabel = Engine.MakePrefab(new GameObject("HitScoreLabel"));
		Label("Points", 0, 0, 0, hitLabel).gameObject.tag = "fancylabel";
		game.m_HitScoreLabelPrefab = hitLabel;
		game.m_gameOverScreenPrefab = GameOverScreen();
		game.m_ratingScreenPrefab = RatingScreen();
		game.m_pauseScreenPrefab = RatingScreen();
		game.m_buttonAudioClip = new AudioClip("button");
		game.m_gameOverAudioClip = new AudioClip("game over");
		game.m_arrowReleasedAudioClip = new AudioClip("arrow released");
		game.m_arrowImpactAudioClip = new AudioClip("arrow impact");
		game.m_highScoreAudioClip = new AudioClip("high score");
	}

	public static void BuildMenu()
	{
		MainCamera();
		CustomAds();

		GameObject menu = new GameObject("MenuController");
		menu.tag = "MenuController";
		MenuController controller = menu.AddComponent<MenuController>();
		// MenuController instantiates this prefab when Escape or Menu is pressed, then reads no
		// more input until ContinueFromPausedState is called.
		controller.m_ratingScreenPrefab = RatingScreen();
		controller.m_buttonAudioClip = new AudioClip("button");
		Button("PlayButton", 0, 0.5f, 0, null, 2, 1);

		TGAdsBarController bar = new GameObject("AdsBar").AddComponent<TGAdsBarController>();
		controller.m_adsBarController = bar;
		bar.m_buttons = new GameObject[3];
		bar.m_titles = new TextMesh[3];
		// This makes three icon buttons at x = -3, 0 and 3 (from -3 + 3 * i), each with its title
		// 0.8 below it. MenuController passes the name of a tapped AppImageN button to the bar's
		// TappedOnButton.
		for (int i = 0; i < 3; i++)
		{
			bar.m_buttons[i] = Button("AppImage" + (i + 1), -3 + 3 * i, -3, 0, bar.gameObject, 1, 1);
			bar.m_titles[i] = Text("AppTitle" + (i + 1), -3 + 3 * i, -3.8f, 0, bar.gameObject);
		}

		GameObject ticker = Sprite("AdTicker", 5, 3, 0);
		ticker.tag = "TGAdTicker";
		ticker.AddComponent<TGAdTicker>();
		// The collider lets touch rays hit the ticker and puts it in Program's Show, which prints
		// only objects with colliders.
		Box(ticker, 1, 1);
	}

	public static void MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		Camera c = camera.AddComponent<Camera>();
		// With orthographicSize 4.5 the view is 9 units tall. At 800 by 480 pixels it is 9 * 800 /
		// 480 = 15 units wide, which is why the screens below use a 15 by 9 box to cover all of
		// it.
		c.orthographicSize = 4.5f;
		c.pixelWidth = 800;
		c.pixelHeight = 480;
	}

	public static void CustomAds()
	{
		GameObject ads = new GameObject("TGCustomAds");
		ads.tag = "TGCustomAds";
		// TGCustomAds.Start finds TGChartboost with GetComponent, so both components must sit on
		// this one object.
		ads.AddComponent<TGCustomAds>().m_appsListLink = AppsListLink;
		ads.AddComponent<TGChartboost>();
	}

	static GameObject GameOverScreen()
	{
		// The screen's background takes the touches on it: a box over the whole screen on the root,
		// which stands half a unit behind the screen's buttons and in front of the play.
		GameObject screen = Engine.MakePrefab(Sprite("GameOverScreen", 0, 0, -1.5f));
		Box(screen, 15, 9);
		GameOverScreenController controller = screen.AddComponent<GameOverScreenController>();
		controller.m_buttonAudioClip = new AudioClip("button");
		controller.m_scoreLabel = Label("RoundScoreLabel", 0, 1.5f, -2, screen);
		controller.m_bestScoreLabel = Label("BestScoreLabel", 0, 0.5f, -2, screen);
		string[] names = { "RetryButton", "ShareButton", "MenuButton", "RateButton" };
		for (int i = 0; i < names.Length; i++)
			Button(names[i], -3 + 2 * i, -1.5f, -2, screen, 1.6f, 0.8f);
		return screen;
	}

	static GameObject RatingScreen()
	{
		// A background box as on the game over screen, behind the dialog and its featured apps.
		GameObject screen = Engine.MakePrefab(Sprite("RatingScreen", 0, 0, -2.5f));
		Box(screen, 15, 9);
		RatingScreenController controller = screen.AddComponent<RatingScreenController>();
		// The dialog and its buttons sit at z -3, in front of the root at -2.5. Both are nearer
		// the camera (at z -10) than the game over screen's -1.5 to -2, so a rating screen opened
		// over it lies in front.
		controller.m_dialogUX = Sprite("Dialog", 0, -1.5f, -3, screen);
		controller.m_cancelButton = Button("CancelButton", -2, -1.5f, -3, controller.m_dialogUX, 1.6f, 0.8f);
		controller.m_quitButton = Button("QuitButton", 0, -1.5f, -3, controller.m_dialogUX, 1.6f, 0.8f);
		controller.m_reviewButton = Button("ReviewButton", 2, -1.5f, -3, controller.m_dialogUX, 1.6f, 0.8f);
		controller.m_appUX = new GameObject("Apps");
		controller.m_appUX.transform.parent = screen.transform;
		controller.m_AppGOs = new RatingScreenFeaturedApp[3];
		for (int i = 0; i < 3; i++)
		{
			// Each featured app is itself a button, holding its icon, title and description as
			// children.
			GameObject slot = Button("FeaturedApp" + (i + 1), -3 + 3 * i, 1.5f, -3, controller.m_appUX, 2.5f, 1.5f);
			RatingScreenFeaturedApp app = slot.AddComponent<RatingScreenFeaturedApp>();
			app.m_image = Sprite("Icon", -3 + 3 * i, 2, -3, slot);
			app.m_appTitle = Text("Title", -3 + 3 * i, 1.3f, -3, slot);
			app.m_appDescription = Text("Description", -3 + 3 * i, 1, -3, slot);
			controller.m_AppGOs[i] = app;
		}
		return screen;
	}

	static GameObject Banner(string name)
	{
		// At y 6 the banner starts above the view, whose top edge is at y 4.5.
		GameObject banner = Engine.MakePrefab(Sprite(name, 0, 6, -1));
		Text("Text", 0, 6, -1, banner).text = name;
		return banner;
	}

	/// <summary>An object with a renderer of its own material, placed under parent if one is given.</summary>
	public static GameObject Sprite(string name, float x, float y, float z, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// The position is set before parenting, and the parent setter keeps world position. So x,
		// y and z are world coordinates, even for children.
		go.transform.position = new Vector3(x, y, z);
		go.AddComponent<Renderer>().sharedMaterial = new Material(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	public static BoxCollider Box(GameObject go, float width, float height)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		// Depth is fixed at 0.2. Width and height are world units along x and y.
		box.size = new Vector3(width, height, 0.2f);
		return box;
	}

	public static GameObject Button(string name, float x, float y, float z, GameObject parent, float width, float height)
	{
		GameObject button = Sprite(name, x, y, z, parent);
		// MenuController's rays act only on objects tagged "Button". Its ReleaseButtons also finds
		// all of them by this tag to restore their released look.
		button.tag = "Button";
		ButtonState state = button.AddComponent<ButtonState>();
		// m_texture1 is shown on release and m_texture2 while the button is pressed.
		state.m_texture1 = new Texture2D(name + " up");
		state.m_texture2 = new Texture2D(name + " down");
		Box(button, width, height);
		return button;
	}

	public static TextMesh Text(string name, float x, float y, float z, GameObject parent)
	{
		// The TextMesh sits on a sprite object, so each text also gets a renderer and material of
		// its own.
		TextMesh text = Sprite(name, x, y, z, parent).AddComponent<TextMesh>();
		return text;
	}

	public static TGFancyLabel Label(string name, float x, float y, float z, GameObject parent)
	{
		// TGFancyLabel writes through GetComponent<TextMesh>, so Text must add the TextMesh to the
		// same object first.
		return Text(name, x, y, z, parent).gameObject.AddComponent<TGFancyLabel>();
	}
}
