// Stand-in for the Chartboost ad SDK (an ad service, not rebuilt): caching makes an interstitial
// ready at once; showing a ready one uses it up, writes a line and closes it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string m_name;

		CBLocation(string name) { m_name = name; }

		public static readonly CBLocation Default = new CBLocation("Default");

		public override string ToString() { return m_name; }
	}

	public static class Chartboost
	{
		static readonly HashSet<CBLocation> s_cached = new HashSet<CBLocation>();

		public static event Action<CBLocation> didCacheInterstitial;

		public static event Action<CBLocation> didCloseInterstitial;

		public static void cacheInterstitial(CBLocation location)
		{
			s_cached.Add(location);
			if (didCacheInterstitial != null)
				didCacheInterstitial(location);
		}

		public static bool hasInterstitial(CBLocation location) { return s_cached.Contains(location); }

		public static void showInterstitial(CBLocation location)
		{
			if (!s_cached.Remove(location))
				return;
			Engine.Write("chartboost interstitial shown: " + location);
			if (didCloseInterstitial != null)
				didCloseInterstitial(location);
		}
	}
}
