using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the promoted apps list (one app a line, tab-separated fields in TGApp's order) and
/// their icons, offers the apps whose icon loaded, caches the next full-screen ad image, and
/// tells its delegate object about full-screen ads by SendMessage.
/// </summary>
public class TGCustomAds : MonoBehaviour {

	/// <summary>
	/// Link of the promoted apps list; links in the list are taken relative to it.
	/// </summary>
	public string		m_appsListLink					= "";
	public int			m_fullScreenIntervalCount		= 3;

	public List<TGApp>	m_appsWithIcon					= new List<TGApp>();
	public TGApp		m_appForFullScreenAd			= null;
	public bool			m_fullScreenAdsReady			= false;

	private List<TGApp>	m_apps							= new List<TGApp>();
	private int			m_fullScreenAdIndex				= -1;
	private GameObject	m_delegate						= null;

	IEnumerator Start ()
	{
		TGChartboost chartboost	= GetComponent<TGChartboost>();

		if(chartboost != null)
		{
			chartboost.Initialize();
		}

		WWW list	= new WWW(m_appsListLink);
		// A link already read needs no wait, so a level's other scripts find the apps at their start.
		if(!list.isDone)
		{
			yield return list;
		}

		if(list.error != null)
		{
			Debug.Log("TGCustomAds: apps list failed: " + list.error);
			yield break;
		}

		Uri listUri;

		if(!Uri.TryCreate(m_appsListLink, UriKind.Absolute, out listUri))
		{
			listUri	= new Uri(System.IO.Path.GetFullPath(m_appsListLink));
		}

		foreach(string line in list.text.Split('\n'))
		{
			string[] fields	= line.TrimEnd('\r').Split('\t');

			if(fields.Length < 7)
			{
				continue;
			}

			TGApp app					= new TGApp();
			app.m_pid					= fields[0];
			app.m_title					= fields[1];
			app.m_description			= fields[2];
			app.m_imageLink				= Resolve(listUri, fields[3]);
			app.m_applink				= fields[4];
			app.m_packagename			= fields[5];
			app.m_FullScreenAdImageLink	= Resolve(listUri, fields[6]);
			m_apps.Add(app);
		}

		foreach(TGApp app in m_apps)
		{
			WWW icon	= new WWW(app.m_imageLink);
			if(!icon.isDone)
			{
				yield return icon;
			}

			// An app whose icon fails is not offered.
			if(icon.error == null)
			{
				app.m_imageTexture2D	= icon.texture;
				m_appsWithIcon.Add(app);
			}
		}

		CacheNextFullScreenAds();
	}

	private static string Resolve(Uri listUri, string link)
	{
		return link.Length == 0 ? link : new Uri(listUri, link).ToString();
	}

	public int GetFullScreenIntervalCount()
	{
		return m_fullScreenIntervalCount;
	}

	public void SetDelegate(GameObject delegateObject)
	{
		m_delegate	= delegateObject;
	}

	private void TellDelegate(string methodName)
	{
		if(m_delegate != null)
		{
			m_delegate.SendMessage(methodName);
		}
	}

	/// <summary>
	/// Takes the next app in turn that has a full-screen ad image and loads that image.
	/// </summary>
	public void CacheNextFullScreenAds()
	{
		for(int i = 0; i < m_apps.Count; i++)
		{
			m_fullScreenAdIndex	= (m_fullScreenAdIndex + 1) % m_apps.Count;

			if(m_apps[m_fullScreenAdIndex].m_FullScreenAdImageLink.Length > 0)
			{
				StartCoroutine(LoadFullScreenAd(m_apps[m_fullScreenAdIndex]));

				return;
			}
		}
	}

	private IEnumerator LoadFullScreenAd(TGApp app)
	{
		WWW image	= new WWW(app.m_FullScreenAdImageLink);
		if(!image.isDone)
		{
			yield return image;
		}

		if(image.error != null)
		{
			Debug.Log("TGCustomAds: full-screen ad image failed: " + image.error);
			yield break;
		}

		app.m_fullScreenImageTexture2D	= image.texture;
		m_appForFullScreenAd			= app;
		m_fullScreenAdsReady			= true;

		TellDelegate("OnCustomFullScreenAdsAvailableFromTGCustomAds");
	}

	public void OnCustomFullScreenAdClose()
	{
		TellDelegate("OnCustomCustomFullScreenAdsClosedFromTGCustomAds");
	}

	public void OnInterstitialLoaded()
	{
		TellDelegate("OnCustomFullScreenAdsAvailableFromTGCustomAds");
	}

	public void OnInterstitialClosed()
	{
		TellDelegate("OnCustomCustomFullScreenAdsClosedFromTGCustomAds");
	}
}
