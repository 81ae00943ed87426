using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from an empty engine, prefs of its own and the example's levels.</summary>
public abstract class GameTest
{
	protected const float Step = 1.0f / 30;
	protected readonly string m_folder = Path.Combine(Path.GetTempPath(), "archery-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Engine.Reset();
		Directory.CreateDirectory(m_folder);
		PreviewLabs.PlayerPrefs.folder = m_folder;
		UnityEngine.Random.seed = 7;
		SetStatic(typeof(SoundManager), "soundEnabled", -1);
		SetStatic(typeof(GameOverScreenController), "m_adsShowCount", 100);
		Levels.AppsListLink = Path.Combine(AppContext.BaseDirectory, "ads", "apps.txt");
		Levels.Register();
	}

	protected static GameController Game() { return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>(); }

	protected static GameObject Arrow() { return GameObject.FindGameObjectWithTag("Arrow"); }

	protected static Transform Target() { return GameObject.Find("Target").transform; }

	/// <summary>Loads GamePlay with a target that stands still, and runs its first frame.</summary>
	protected static void LoadStillGame()
	{
		Engine.LoadLevel("GamePlay");
		Game().m_targetMovementSpeedMin = Game().m_targetMovementSpeedMax = 0;
		Frame();
	}

	/// <summary>Puts the arrow on the bow dy above the target's centre, then waits for the next arrow.</summary>
	protected static void HitAt(float dy)
	{
		Arrow().transform.position = Target().position + new Vector3(0, dy, 0);
		Frame();
		Run(0.5f);
	}

	/// <summary>Presses on the arrow, drags it by dx, dy and releases it.</summary>
	protected static void Shoot(float dx, float dy)
	{
		Vector3 p = Arrow().transform.position, to = p + new Vector3(dx, dy, 0);
		Press(true, p);
		Drag(to);
		Press(false, to);
	}

	/// <summary>Shoots, then runs frames until the chances label drops (3 s at most).</summary>
	protected static void ShootAndWait(float dx, float dy)
	{
		string chances = Text("ChancesLabel");
		Shoot(dx, dy);
		for (int i = 0; i < 90 && Text("ChancesLabel") == chances; i++)
			Frame();
	}

	protected static void Run(float seconds) { Engine.Run(seconds, Step); }

	protected static void Frame() { Engine.Frame(Step); }

	protected static Vector3 OnScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	protected static void Press(bool down, Vector3 world)
	{
		Vector3 p = OnScreen(world);
		Input.SetMouseButton(down, p.x, p.y);
		Frame();
	}

	protected static void Drag(Vector3 world)
	{
		Input.mousePosition = OnScreen(world);
		Frame();
	}

	protected static void Tap(string name)
	{
		Vector3 p = GameObject.Find(name).transform.position;
		Press(true, p);
		Press(false, p);
	}

	protected static void Key(KeyCode key)
	{
		Input.SetKeyDown(key);
		Frame();
	}

	protected static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	protected static int Count(string line) { return Engine.Lines.Count(l => l == line); }

	protected static T Get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	protected static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	protected static T[] All<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	protected string WriteFile(string name, string text)
	{
		string path = Path.Combine(m_folder, name);
		File.WriteAllText(path, text);
		return path;
	}
}

/// <summary>A behaviour that records the messages sent to its object.</summary>
public class Recorder : MonoBehaviour
{
	public System.Collections.Generic.List<string> m_calls = new System.Collections.Generic.List<string>();

	void OnCustomFullScreenAdsAvailableFromTGCustomAds() { m_calls.Add("available"); }
	void OnCustomCustomFullScreenAdsClosedFromTGCustomAds() { m_calls.Add("closed"); }
	void OnTap(TBTap tap) { m_calls.Add("tap " + tap.FingerIndex); }
	void OnLongPress(TBLongPress press) { m_calls.Add("long press " + press.FingerIndex); }
}
