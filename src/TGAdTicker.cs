/*
 * Cycles an icon through the TGCustomAds app list every m_interval seconds and opens the shown
 * app's link when the ticker is clicked.
 */
using UnityEngine;

public class TGAdTicker : MonoBehaviour {

	private TGApp m_currentApp = null;
	public float m_interval = 2.0f;
	
	private TGCustomAds m_customAds = null;
	private bool m_bUpdated = false;
	/// <summary>
	/// Starting at zero, the first Update makes the timer negative, so the first app appears at
	/// once if the list is ready.
	/// </summary>
	private float m_timeToChange = 0;
	private int m_index = -1;

	// Use this for initialization
	void Start () {
		GameObject cAds = GameObject.FindGameObjectWithTag ("TGCustomAds");
		m_customAds = (cAds == null ? null : cAds.GetComponent<TGCustomAds>());

		// The icon stays hidden until an app texture is first assigned.
		renderer.enabled = false;
	}

	// Update is called once per frame
	void Update () {

		m_timeToChange -= Time.deltaTime;
		if (m_timeToChange < 0) {
			m_timeToChange = m_interval;

			if(m_customAds != null && m_customAds.m_appsWithIcon.Count > 0) {
				renderer.enabled = true;
				
				m_bUpdated = true;
				
				// The index wraps to 0 past the end, e.g. with 3 apps it runs 0, 1, 2, 0.
				m_index++;
				if(m_index > m_customAds.m_appsWithIcon.Count - 1) {
					m_index = 0;
				}
				
				m_currentApp = m_customAds.m_appsWithIcon[m_index];
				renderer.material.mainTexture = m_currentApp.m_imageTexture2D;
			}
		}

		// Clicks are ignored until an app has been shown.
		if (!m_bUpdated) {
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit, 1000)) {

				if(hit.transform.tag=="TGAdTicker" && m_currentApp != null) {
					if(m_currentApp.m_applink != null) {

						string url = m_currentApp.m_applink;
						Utilities.OpenURL (url);
					}
				}
			}
		}

	}
}
