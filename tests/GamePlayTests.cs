/*
 * Drives the GamePlay level through whole rounds: setup and countdown, the moving target, pulling
 * and releasing the arrow, scoring by ring and by contact, the saved high score, the two ways a
 * round ends, and pausing. Most tests use LoadStillGame so the target stays put. They then place
 * the arrow directly with HitAt or shoot it with a mouse drag. Results are read from labels,
 * positions, logged sound lines and saved prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

public class GamePlayTests : GameTest
{
	[Fact]
	public void ARoundStartsWithTwentyArrowsAndCountsDown()
	{
		// The saved high score of 7 is the value the game loads when the round starts.
		Prefs.SetInt("HighScore", 7);
		Prefs.Flush();
		Prefs.folder = m_folder;
		Engine.LoadLevel("GamePlay");
		Frame();
		GameController game = Game();
		Assert.InRange(Target().position.y, game.m_bottomY, game.m_topY);
		// The target starts inside the vertical band and between m_leftX and 0.8 short of x 7.5.
		Assert.InRange(Target().position.x, game.m_leftX, 7.5f - 0.8f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Arrow"));
		Assert.Equal(7, Get<int>(game, "highScore"));
		Run(0.25f);
		Assert.Equal("20", Text("ChancesLabel"));
		Assert.Equal("0", Text("ScoreLabel"));
		Assert.NotNull(GameObject.Find("GoodLuckBanner(Clone)"));
		// The timer shows 29 after about one second and 28 a second later; the good-luck banner is
		// gone by about four seconds.
		Run(0.8f);
		Assert.Equal("29", Text("TimeLabel"));
		Run(1);
		Assert.Equal("28", Text("TimeLabel"));
		Run(2);
		Assert.Null(GameObject.Find("GoodLuckBanner(Clone)"));
	}

	[Fact]
	public void TheTargetSlidesInItsBandAndStopsWhileHit()
	{
		Engine.LoadLevel("GamePlay");
		GameController game = Game();
		// At speed 3, one frame of 1/30 s moves the target 0.1, so over 4 s it can pass either
		// edge of the band by at most that step; the 0.11 margin allows for this.
		game.m_targetMovementSpeedMin = game.m_targetMovementSpeedMax = 3;
		float low = 9, high = -9;
		for (int i = 0; i < 120; i++)
		{
			Frame();
			low = System.Math.Min(low, Target().position.y);
			high = System.Math.Max(high, Target().position.y);
		}
		Assert.InRange(low, game.m_bottomY - 0.11f, game.m_bottomY);
		Assert.InRange(high, game.m_topY, game.m_topY + 0.11f);
		// Putting the arrow on the target scores a hit. The target then holds still for at least
		// 0.3 s and moves again within a frame after 0.5 s.
		Arrow().transform.position = Target().position;
		Frame();
		Vector3 hitAt = Target().position;
		Run(0.3f);
		Assert.Equal(hitAt, Target().position);
		Run(0.2f);
		Vector3 placed = Target().position;
		Frame();
		Assert.NotEqual(placed, Target().position);
	}

	[Fact]
	public void APullIsHeldNearTheTieAndTurnsArrowBowAndString()
	{
		Engine.LoadLevel("GamePlay");
		Run(0.3f);
		GameObject arrow = Arrow();
		Vector3 rest = arrow.transform.position, tie = GameObject.Find("SlingTie1").transform.position;
		Press(true, rest);
		// Dragged 3 left and 1 down, the arrow is held 1.2 from SlingTie1 instead of following the
		// cursor.
		Drag(rest + new Vector3(-3, -1, 0));
		Assert.Equal(1.2f, Vector2.Distance(arrow.transform.position, tie), 3);
		Vector3 arrowDirection = arrow.transform.rotation * Vector3.right;
		Assert.Equal(arrowDirection, Game().m_bow.transform.rotation * Vector3.right);
		// Pulled down and back, the arrow and the bow both point upward along the same direction.
		Assert.True(arrowDirection.y > 0.1f);
		VectorLine line = Get<VectorLine>(arrow.GetComponent<Arrow>(), "m_line");
		// The bowstring is drawn from the tie to the DrawSphere position.
		Assert.Equal(new[] { tie, GameObject.Find("DrawSphere").transform.position }, line.drawnPoints.Take(2));
		Assert.Equal(1, Count("sound: stretch"));
		Drag(rest + new Vector3(-2, 0, 0));
		// The stretch sound plays once per pull, not again as the drag continues.
		Assert.Equal(1, Count("sound: stretch"));
	}

	[Fact]
	public void AShotIsReplacedAfterTwoSecondsOrOnLeavingItsBounds()
	{
		LoadStillGame();
		Run(0.3f);
		Vector3 rest = Arrow().transform.position;
		// A small pull still releases the arrow. Its chance is used only at 2 s, and the next
		// arrow then waits at the rest position.
		Shoot(-0.1f, 0);
		Assert.Equal(1, Count("sound: arrow released"));
		Run(1.8f);
		Assert.Equal("20", Text("ChancesLabel"));
		Run(0.2f);
		Assert.Equal("19", Text("ChancesLabel"));
		Assert.Equal(rest, Arrow().transform.position);
		// A forward drag sends the arrow downward, and it leaves its bounds within a second, so
		// its chance is used sooner.
		Shoot(1.5f, 0);
		Vector3 released = Arrow().transform.position;
		Run(0.1f);
		Assert.True(Arrow().transform.position.y < released.y);
		Run(0.9f);
		Assert.Equal("18", Text("ChancesLabel"));
	}

	[Fact]
	public void AHitScoresShowsItsPointsAndStopsTheArrow()
	{
		LoadStillGame();
		Run(0.3f);
		Shoot(-1.2f, 0);
		Vector3 from = Arrow().transform.position;
		Frame();
		Vector3 to = Arrow().transform.position;
		// The target is placed 1.5 ahead along the arrow's path, as measured over one frame. Up to
		// 60 frames then run until the score changes.
		Target().position = to + (to - from).normalized * 1.5f;
		Engine.Lines.Clear();
		for (int i = 0; i < 60 && Text("ScoreLabel") == "0"; i++)
			Frame();
		int points = int.Parse(Text("ScoreLabel"));
		Assert.InRange(points, 1, 20);
		Assert.Contains("sound: arrow impact", Engine.Lines);
		Assert.Contains(Engine.Lines, l => l.EndsWith(" points"));
		Vector3 stopped = Arrow().transform.position;
		// After a hit the arrow stays where it stopped and the points show by 0.25 s. The chance
		// is used between 0.25 s and 0.45 s.
		Run(0.25f);
		Assert.Equal(points.ToString(), Text("Points"));
		Assert.Equal(stopped, Arrow().transform.position);
		Assert.Equal("20", Text("ChancesLabel"));
		Run(0.2f);
		Assert.Equal("19", Text("ChancesLabel"));
	}

	[Fact]
	public void RingsScoreByVerticalOffsetAndBullseyesMultiply()
	{
		LoadStillGame();
		float[] offsets = { 0, -0.1f, 0.2f, 0.5f, 0.7f, 0.03f };
		// Each total minus the one before gives that hit's points: 20, 30, 7, 2, 0 and 20. A hit
		// 0.7 off scores nothing and plays no points sound, and every high-points hit shows the
		// bullseye banner.
		int[] totals = { 20, 50, 57, 59, 59, 79 };
		string[] sounds = { "high points", "high points", "mid points", "low points", null, "high points" };
		for (int i = 0; i < offsets.Length; i++)
		{
			Engine.Lines.Clear();
			HitAt(offsets[i]);
			Assert.Equal(totals[i].ToString(), Text("ScoreLabel"));
			Assert.Equal(sounds[i] != null ? 1 : 0, Engine.Lines.Count(l => l.EndsWith(" points")));
			if (sounds[i] != null)
				Assert.Contains("sound: " + sounds[i], Engine.Lines);
			if (sounds[i] == "high points")
				Assert.NotNull(GameObject.Find("BullsEyeBanner(Clone)"));
		}
	}

	[Fact]
	public void AContactScoresByDistanceFromTheCentreAndStopsTheFall()
	{
		LoadStillGame();
		// With a solid collider and a rigidbody on the arrow, the hit comes through contact. The
		// centre scores 100 and a hit 0.35 above it adds 80. The arrow's body is left kinematic
		// and without gravity.
		Target().GetComponent<BoxCollider>().isTrigger = false;
		Rigidbody body = Arrow().AddComponent<Rigidbody>();
		Arrow().transform.position = Target().position;
		Frame();
		Assert.Equal("100", Text("ScoreLabel"));
		Assert.False(body.useGravity);
		Assert.True(body.isKinematic);
		Arrow().transform.position = new Vector3(-4, -1, 0);
		Frame();
		Arrow().transform.position = Target().position + new Vector3(0, 0.35f, 0);
		Frame();
		Assert.Equal("180", Text("ScoreLabel"));
	}

	[Fact]
	public void TheHighScoreIsAnnouncedAndSavedOncePerRound()
	{
		Prefs.SetInt("HighScore", 15);
		LoadStillGame();
		// HitAt(0.2) scores 7, below the saved 15. HitAt(0) then adds 20 for a total of 27, which
		// is announced with the banner and saved. Later hits this round are neither announced nor
		// saved, so 27 stays.
		HitAt(0.2f);
		Assert.Equal(0, Count("sound: high score"));
		HitAt(0);
		Assert.Equal(1, Count("sound: high score"));
		Assert.NotNull(GameObject.Find("HighScoreBanner(Clone)"));
		Assert.Equal(27, Prefs.GetInt("HighScore"));
		HitAt(0);
		Assert.Equal(1, Count("sound: high score"));
		Assert.Equal(27, Prefs.GetInt("HighScore"));
	}

	[Fact]
	public void TheRoundEndsAfterTheLastArrowAndSavesTheScore()
	{
		Prefs.SetInt("HighScore", 10);
		LoadStillGame();
		// Two hits at 0.2 make 14 and use two chances, and 18 misses use the rest. The round ends
		// only on the shot after the label reaches 0.
		HitAt(0.2f);
		HitAt(0.2f);
		for (int i = 0; i < 18; i++)
			ShootAndWait(1.5f, 0);
		Assert.Equal("0", Text("ChancesLabel"));
		Assert.Empty(All<GameOverScreenController>());
		ShootAndWait(1.5f, 0);
		Assert.Single(All<GameOverScreenController>());
		Assert.Equal(1, Count("sound: game over"));
		Prefs.folder = m_folder;
		// The round score of 14 beats the saved 10, so it becomes the high score and the
		// celebration flag is set.
		Assert.Equal(14, Prefs.GetInt("CurrentScore"));
		Assert.Equal(14, Prefs.GetInt("HighScore"));
		Assert.True(Prefs.GetBool("ShowHighCelebration"));
		// A shot after game over still counts down, to -1.
		ShootAndWait(1.5f, 0);
		Assert.Equal("-1", Text("ChancesLabel"));
	}

	[Fact]
	public void TheThirtiethSecondEndsTheRoundOnceEvenWhenTheArrowsEndToo()
	{
		LoadStillGame();
		Run(0.3f);
		for (int i = 0; i < 20; i++)
			ShootAndWait(1.5f, 0);
		Run(29.8f - Time.time);
		Assert.Empty(All<GameOverScreenController>());
		// For a shot fired just before 30 s, time and chances run out together, yet only one game
		// over screen and one game over sound follow.
		Shoot(1.5f, 0);
		Run(1.5f);
		Assert.Equal("-1", Text("ChancesLabel"));
		Assert.Equal("0", Text("TimeLabel"));
		Assert.Single(All<GameOverScreenController>());
		Assert.Equal(1, Count("sound: game over"));
	}

	[Fact]
	public void ThePauseButtonPausesPlayUntilTheScreenResumesIt()
	{
		Engine.LoadLevel("GamePlay");
		Run(1.5f);
		// The pause button opens the rating dialog with a button sound. While it is open, the
		// target, timer and chances stay unchanged even after a shot and 2 s, and a second tap
		// adds no second dialog.
		Tap("PauseButton");
		Assert.Single(All<RatingScreenController>());
		Assert.Equal(1, Count("sound: button"));
		Vector3 target = Target().position;
		string time = Text("TimeLabel");
		Shoot(1.5f, 0);
		Run(2);
		Tap("PauseButton");
		Assert.Equal(target, Target().position);
		Assert.Equal(time, Text("TimeLabel"));
		Assert.Equal("20", Text("ChancesLabel"));
		Assert.Single(All<RatingScreenController>());
		Tap("CancelButton");
		Run(0.2f);
		Assert.Empty(All<RatingScreenController>());
		// Cancel closes the dialog within 0.2 s, and the target moves again.
		Assert.NotEqual(target, Target().position);
	}

	[Fact]
	public void TheBackKeyPausesPlayAndOpensTheExitDialog()
	{
		Engine.LoadLevel("GamePlay");
		Run(1);
		// The menu key opens the same dialog and freezes the target as well.
		Key(KeyCode.Menu);
		Assert.Single(All<RatingScreenController>());
		Vector3 target = Target().position;
		Run(1);
		Assert.Equal(target, Target().position);
	}
}
