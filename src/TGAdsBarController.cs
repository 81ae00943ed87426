/*
 * Fills a bar of icon buttons and title labels from the TGCustomAds app list and opens an app's
 * link when its button is tapped. Start hides every button and builds placeholder slots, then
 * either calls UpdateAds or hides the icons. SetIconsVisible can show the bar again later, which
 * refreshes it. TappedOnButton maps a button name to a slot in m_appInfos.
 */
using System;
using System.Collections;
using UnityEngine;

public class TGAdsBarController : MonoBehaviour {

	public GameObject[] m_buttons;
	public TextMesh[] m_titles;

	private TGCustomAds m_customAds = null;

	private ArrayList m_allButtonImages = new ArrayList ();
	private ArrayList m_appInfos = new ArrayList ();

	public bool m_bVisible = true;

	// Use this for initialization
	void Start () {
		
		GameObject cAds = GameObject.FindGameObjectWithTag ("TGCustomAds");
		m_customAds = (cAds == null ? null : cAds.GetComponent<TGCustomAds>());

		// m_titles is indexed alongside m_buttons here and in UpdateAds, so it needs at least as
		// many entries.
		for(int index=0; index<m_buttons.Length;++index) {
			m_buttons[index].SetActive(false);
			m_titles[index].text = string.Empty;
			m_allButtonImages.Add(0);
			TGApp ap = new TGApp();
			m_appInfos.Add(ap);
		}

		if (m_customAds != null && m_customAds.m_appsWithIcon.Count > 0) {
			UpdateAds();
		} else {
			SetIconsVisible(false);
		}
		
		m_bVisible = true;
	}

	public void SetIconsVisible(bool bVisible) {
		m_bVisible = bVisible;
		
		// Showing activates every button, even ones that UpdateAds will not fill.
		for(int index=0; index<m_buttons.Length;++index) {
			m_buttons[index].SetActive(bVisible);
		}
		
		if (m_bVisible) {
			UpdateAds();
		}
	}

	public void UpdateAds() {
		if (m_customAds == null) {
			return;
		}
		System.Collections.Generic.List<TGApp> appsWithIcon = m_customAds.m_appsWithIcon;
		if (appsWithIcon.Count > 0) {
			try {

				int counter = -1;
				// Apps are taken in list order with no shuffling, up to the smaller of the two
				// counts.
				int maxLength = (appsWithIcon.Count > m_buttons.Length ? m_buttons.Length : appsWithIcon.Count);

				for (int index=0; index<appsWithIcon.Count; ++index) {
					TGApp customApp = appsWithIcon[index];

					counter++;
					if(counter>=maxLength) {
						break;
					}
					GameObject go = m_buttons[counter];
					go.SetActive(true);
					if(customApp.m_imageTexture2D!=null) {
						// Creating new material so we don't mess up the other material.
						Material newsharedMat = new Material(go.renderer.material);
						go.renderer.material = newsharedMat;

						go.renderer.material.mainTexture = customApp.m_imageTexture2D;
						// Both ButtonState textures are given the app image, so the icon looks the
						// same when pressed.
						go.GetComponent<ButtonState>().m_texture1 = customApp.m_imageTexture2D;
						go.GetComponent<ButtonState>().m_texture2 = customApp.m_imageTexture2D;
						m_allButtonImages [counter] = 1;
					} else {
						go.renderer.material.mainTexture = null;
						go.GetComponent<ButtonState>().m_texture1 = null;
						go.GetComponent<ButtonState>().m_texture2 = null;
						m_allButtonImages[counter] = 0;
					}

					string appTitle = customApp.m_title;
					// Titles over 13 characters become the first 11 plus "..", e.g. a 20-character
					// title becomes 13 characters.
					if (appTitle.Length > 13) {
						appTitle = appTitle.Remove (11, appTitle.Length - 11);
						appTitle+="..";
					}

					m_titles[counter].text=appTitle;
					m_appInfos [counter] = customApp;
				}
			} catch (Exception e) {
				Debug.Log ("Exception Catch in TGAdsBarController::UpdateAds: " +e.Message);
			}
		}
		
	}

	public void TappedOnButton(string hitName) {
		int appIndex = -1;


		// "AppImage1" to "AppImage9" map to slots 0 to 8; any other name opens nothing.
		if (hitName == "AppImage1") {
			appIndex = 0;
		} else if (hitName  == "AppImage2") {
			appIndex = 1;
		} else if (hitName  == "AppImage3") {
			appIndex = 2;
		} else if (hitName  == "AppImage4") {
			appIndex = 3;
		} else if (hitName  == "AppImage5") {
			appIndex = 4;
		} else if (hitName  == "AppImage6") {
			appIndex = 5;
		} else if (hitName  == "AppImage7") {
			appIndex = 6;
		} else if (hitName  == "AppImage8") {
			appIndex = 7;
		} else if (hitName  == "AppImage9") {
			appIndex = 8;
		}

		if (appIndex >= 0) {
			TGApp appInfo = (TGApp)m_appInfos [appIndex];
			if (appInfo.m_applink != null) {
				Utilities.OpenURL (appInfo.m_applink);
			}
		}
	}

}
