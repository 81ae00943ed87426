using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
	/// <summary>The BackWork object and a 1024 x 512 atlas with two 256 x 128 images side by side.</summary>
	void Atlas()
	{
		Resources.folder = m_folder;
		WriteFile("atlas.xml", "<TextureAtlas imagePath=\"atlas.png\" width=\"1024\" height=\"512\"><sprite n=\"a.png\" x=\"0\" y=\"0\" w=\"256\" h=\"128\"/><sprite n=\"b.png\" x=\"256\" y=\"0\" w=\"256\" h=\"128\"/></TextureAtlas>");
		new GameObject("BackWork").AddComponent<BackWork>();
	}

	[Fact]
	public void ASpriteSheetCropsItsImageFromTheAtlasAndScalesToIt()
	{
		Atlas();
		GameObject go = Levels.Sprite("Sprite", 0, 0, 0);
		SpriteSheet sheet = go.AddComponent<SpriteSheet>();
		sheet.atlasFilePath = "atlas";
		sheet.imageFileName = "b.png";
		Frame();
		Material m = go.renderer.sharedMaterial;
		// For b.png at x 256 in a 1024 x 512 atlas, the offset is 256/1024 = 0.25 across and 1 -
		// 128/512 = 0.75 up. The scale is 256/1024 by 128/512. The object is scaled to 2.56 x
		// 1.28, its pixel size divided by 100.
		Assert.Equal(new Vector2(0.25f, 0.75f), m.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.25f), m.GetTextureScale("_MainTex"));
		Assert.Equal(new Vector3(2.56f, 1.28f, 1), go.transform.localScale);
		// With the XML deleted, doWork still finds a.png, so the atlas read on the first frame is
		// kept rather than read again.
		System.IO.File.Delete(System.IO.Path.Combine(m_folder, "atlas.xml"));
		sheet.imageFileName = "a.png";
		sheet.doWork();
		Assert.Equal(new Vector2(0, 0.75f), m.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void ASpriteSheetAnimationPlaysItsFramesAtItsRate()
	{
		Atlas();
		GameObject go = Levels.Sprite("Animation", 0, 0, 0);
		SpriteSheetAnimation animation = go.AddComponent<SpriteSheetAnimation>();
		animation.material = go.renderer.sharedMaterial;
		animation.atlasFilePath = "atlas";
		animation.imageFileName = new[] { "a.png", "b.png" };
		// At 2 frames per second each image lasts 0.5 s, so the first image shows at 0.4 s and the
		// second, at offset 0.25, shows at 0.6 s.
		animation.fps = 2;
		animation.enableAnimation = true;
		Run(0.4f);
		Material m = go.renderer.sharedMaterial;
		// The renderer ends up with its own material rather than the one assigned to the
		// animation.
		Assert.NotSame(animation.material, m);
		Assert.Equal(0, m.GetTextureOffset("_MainTex").x);
		Run(0.2f);
		Assert.Equal(0.25f, m.GetTextureOffset("_MainTex").x);
		animation.enableAnimation = false;
		// ChangeToImageIndex sets the image directly even while the animation is disabled.
		animation.ChangeToImageIndex(0);
		Assert.Equal(0, m.GetTextureOffset("_MainTex").x);
	}

	[Fact]
	public void TheSoundSettingIsSavedAndSilencesTheGame()
	{
		SoundManager.SetSoundEnabled(false);
		PreviewLabs.PlayerPrefs.folder = m_folder;
		// Resetting the static the way the base constructor does means the next check has to come
		// from the stored setting.
		SetStatic(typeof(SoundManager), "soundEnabled", -1);
		Assert.False(SoundManager.IsSoundEnabled());
		LoadStillGame();
		// A hit and a pause tap each play a sound elsewhere, but here no "sound:" line is logged
		// while sound is off.
		HitAt(0);
		Tap("PauseButton");
		Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("sound:"));
		SoundManager.SetSoundEnabled(true);
		Assert.True(SoundManager.IsSoundEnabled());
	}

	[Fact]
	public void ATapOfTheRightCountIsRaisedAndSent()
	{
		GameObject go = new GameObject("Tap");
		TBTap tap = go.AddComponent<TBTap>();
		tap.tapCount = 2;
		Recorder recorder = go.AddComponent<Recorder>();
		int raised = 0;
		tap.OnTap += t => raised++;
		// A tap whose count differs from tapCount returns false and raises and sends nothing. The
		// matching count raises OnTap, stores the position and sends OnTap with the finger index.
		Assert.False(tap.RaiseTap(1, new Vector2(5, 6), 1));
		Assert.Equal(0, raised);
		Assert.Empty(recorder.m_calls);
		Assert.True(tap.RaiseTap(1, new Vector2(5, 6), 2));
		Assert.Equal(1, raised);
		Assert.Equal(new Vector2(5, 6), tap.FingerPos);
		Assert.Equal(new[] { "tap 1" }, recorder.m_calls);
	}

	[Fact]
	public void ALongPressIsRaisedAndSent()
	{
		GameObject go = new GameObject("LongPress");
		TBLongPress press = go.AddComponent<TBLongPress>();
		Recorder recorder = go.AddComponent<Recorder>();
		TBLongPress raised = null;
		press.OnLongPress += p => raised = p;
		Assert.True(press.RaiseLongPress(2, new Vector2(3, 4)));
		Assert.Same(press, raised);
		Assert.Equal(new Vector2(3, 4), press.FingerPos);
		Assert.Equal(new[] { "long press 2" }, recorder.m_calls);
	}

	[Fact]
	public void AnObjectMovesToTheFingerWhileEnabled()
	{
		Levels.MainCamera();
		new GameObject("FingerGestures").AddComponent<FingerGestures>();
		GameObject go = new GameObject("Follower");
		go.AddComponent<MoveToFinger>();
		Frame();
		// The follower jumps to the pressed point in world space at depth 0, and stays put once
		// its object is inactive.
		Press(true, new Vector3(1.5f, -2, 0));
		Assert.Equal(1.5f, go.transform.position.x, 3);
		Assert.Equal(-2, go.transform.position.y, 3);
		Assert.Equal(0, go.transform.position.z, 3);
		go.SetActive(false);
		Press(true, new Vector3(3, 3, 0));
		Assert.Equal(1.5f, go.transform.position.x, 3);
	}

	[Fact]
	public void AShadowedTextShowsOnBothMeshes()
	{
		GameObject go = new GameObject("Shadowed");
		ShadowedTextMesh shadowed = go.AddComponent<ShadowedTextMesh>();
		shadowed.m_frontTextMesh = Levels.Text("Front", 0, 0, 0, go);
		shadowed.m_shadowTextMesh = Levels.Text("Shadow", 0, 0, 0, go);
		shadowed.SetText("Bullseye!");
		Assert.Equal("Bullseye!", shadowed.m_frontTextMesh.text);
		Assert.Equal("Bullseye!", shadowed.m_shadowTextMesh.text);
	}

	[Fact]
	public void RandomNumbersIncludeBothEnds()
	{
		// 300 draws from RandomNumber(3, 5) produce 3, 4 and 5, so the upper bound is included.
		int[] draws = Enumerable.Range(0, 300).Select(i => TGUnityUtilities.RandomNumber(3, 5)).ToArray();
		Assert.Equal(new[] { 3, 4, 5 }, draws.Distinct().OrderBy(n => n));
	}
}
