using System;
using UnityEngine;

/// <summary>
/// Links out of the game: app pages, this game's store page, sharing, and the session log.
/// </summary>
public static class Utilities {

	private static string StoreLink()
	{
		return "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier;
	}

	public static void OpenURL(string url)
	{
		Application.OpenURL(url);
	}

	public static void GotoRating()
	{
		OpenURL(StoreLink());
	}

	/// <summary>
	/// The project has no share plugin, so the text and the store link go out through a mail link.
	/// </summary>
	public static void Share(string text)
	{
		OpenURL("mailto:?body=" + Uri.EscapeDataString(text + " " + StoreLink()));
	}

	public static void EndSessionLog()
	{
		Debug.Log("Session ended at " + Time.time + " s");
	}
}
