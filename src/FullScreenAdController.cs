/*
 * Shows and hides a full-screen ad panel by moving this object between x = 0 and x = -100, keeping
 * y and z. ShowAds(true) takes the ready ad from the object tagged TGCustomAds, sets the image
 * texture and app link, then marks that ad used and requests the next one. While the panel is
 * shown, Update closes it on Escape or raycasts first-touch or left-mouse input onto Button-tagged
 * ButtonState objects. Releasing a pressed button hides the panel, and opens the app link if it
 * was the image.
 */
using UnityEngine;

public class FullScreenAdController : MonoBehaviour {
  public GameObject m_imageGO;
  public string m_imageRemoteLink;
  public string m_appRemoteLink;
  /// <summary>
  /// Set true in ShowAds when an ad is actually shown; nothing in this class sets it back to false.
  /// </summary>
  public bool m_bAdsDisplayed; // after you show your full-screen ad you need to pass its bool to this public bool
                                     // so that we can pause the game when full-screen ad is there
  public bool m_bAdsDisplaying;
  /// <summary>
  /// Cached in Start and may stay null when no object is tagged TGCustomAds; it is used only to
  /// send the close notification.
  /// </summary>
  private TGCustomAds m_customAds;
  // Use this for initialization
  void Start () {
    GameObject targetGO = GameObject.FindGameObjectWithTag("TGCustomAds");
    m_customAds = targetGO == null ? null : targetGO.GetComponent<TGCustomAds>();
    // Starts hidden off-screen at x = -100, the same position ShowAds(false) uses.
    gameObject.transform.position = new Vector3(-100.0f, gameObject.transform.position.y, gameObject.transform.position.z);
	}
	
	// Update is called once per frame
  void Update()
  {
    if (!m_bAdsDisplaying)
        return;

    // Escape, which is the Android back key, closes the ad and notifies the ads component without
    // going through any button.
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      ShowAds(false);
      if (m_customAds != null)
      {
        m_customAds.OnCustomFullScreenAdClose();
      }
      return;
    }
    HandleTouchActions();
	}



  void HandleTouchActions()
  {
    // Only the first touch counts, and since a touch has one phase per frame, at most one of the
    // three handlers runs.
    if (Application.platform == RuntimePlatform.IPhonePlayer ||
        Application.platform == RuntimePlatform.Android ||
        Application.platform == RuntimePlatform.WP8Player)
    {
      if (Input.touchCount > 0)
      {
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
          this.TouchDownAt(Input.GetTouch(0).position);
        }
      }
      if (Input.touchCount > 0)
      {
        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
          this.TouchUpAt(Input.GetTouch(0).position);
        }
      }
      if (Input.touchCount > 0)
      {
        if (Input.GetTouch(0).phase == TouchPhase.Canceled)
        {
          this.TouchCanceled(Input.GetTouch(0).position);
        }
      }
    }
    else
    {
      if (Input.GetMouseButtonDown(0))
      {
        this.TouchDownAt(Input.mousePosition);
      }
      if (Input.GetMouseButtonUp(0))
      {
        this.TouchUpAt(Input.mousePosition);
      }
    }
  }
  // for all the buttons recognize press, release and canceled
  private void TouchDownAt(Vector3 position)
  {
    // Casts up to 1000 units from the main camera, and only a hit tagged Button is pressed.
    Ray ray = Camera.main.ScreenPointToRay(position);
    if (Physics.Raycast(ray, 1000.0f))
    {
      RaycastHit hit;
      Physics.Raycast(ray, out hit, 1000.0f);
      if (hit.transform.tag == "Button")
      {
        ButtonState buttonState = hit.transform.GetComponent<ButtonState>();
        // press the button
        buttonState.TouchDown();
      }
    }
  }

  private void TouchUpAt(Vector3 position)
  {
    Ray ray = Camera.main.ScreenPointToRay(position);
    if (Physics.Raycast(ray, 1000.0f))
    {
      RaycastHit hit;
      Physics.Raycast(ray, out hit, 1000.0f);
      if (hit.transform.tag == "Button")
      {
        ButtonState buttonState = hit.transform.GetComponent<ButtonState>();
        // take action when only state is IsPressed
        if (buttonState.m_bPressed == true)
        {
          // Any pressed button released under the pointer hides the ad first, even one not named
          // below; only the two named buttons also notify the ads component.
          ShowAds(false);
          if (hit.transform.name == "CloseButton")
          {
            if (m_customAds != null)
            {
              m_customAds.OnCustomFullScreenAdClose();
            }
          }
          else if (hit.transform.name == "FullScreenAdImageButton")
          {
            Utilities.OpenURL(m_appRemoteLink);
            if (m_customAds != null)
            {
              m_customAds.OnCustomFullScreenAdClose();
            }
          }
        }
      }
    }
    // Every Button-tagged object is released whether or not the ray hit anything, so a press that
    // slides off its button does not stay pressed.
    GameObject[] btnGOs = GameObject.FindGameObjectsWithTag("Button");
    for (int i = 0; i < btnGOs.Length; ++i)
    {
      ButtonState btnState = btnGOs[i].GetComponent<ButtonState>();
      if (btnState != null)
      {
        // release the buttons
        btnState.TouchUp();
      }
    }
  }
  private void TouchCanceled(Vector3 position)
  {
    // release all the buttons
    GameObject[] btnGOs = GameObject.FindGameObjectsWithTag("Button");
    for (int i = 0; i < btnGOs.Length; ++i)
    {
      ButtonState btnState = btnGOs[i].GetComponent<ButtonState>();
      if (btnState != null)
      {
        // release the buttons
        btnState.TouchUp();
      }
    }
  }

  public void ShowAds(bool bShow)
  {
    // Set before the checks; the !bShown branch below resets it when no ad could be shown.
    m_bAdsDisplaying = bShow;
		if(bShow)
		{
			bool bShown = false;
			GameObject targetGO=GameObject.FindGameObjectWithTag("TGCustomAds");
			if(targetGO!=null)
			{
				TGCustomAds customAds=targetGO.GetComponent<TGCustomAds>();
        if (customAds.m_fullScreenAdsReady == true && customAds.m_appForFullScreenAd != null)
				{
          bShown = true;
          // Plug in image into Polaroid
          m_bAdsDisplayed = true;
          m_imageGO.renderer.material.mainTexture = customAds.m_appForFullScreenAd.m_fullScreenImageTexture2D;
          // set backup texture
          m_imageGO.GetComponent<ButtonState>().m_texture1 = customAds.m_appForFullScreenAd.m_fullScreenImageTexture2D;
          m_imageGO.GetComponent<ButtonState>().m_texture2 = customAds.m_appForFullScreenAd.m_fullScreenImageTexture2D;
          m_appRemoteLink = customAds.m_appForFullScreenAd.m_applink;


          // Clears the ready flag so that a repeat ShowAds(true) fails the check above until the
          // flag is set again, then asks for the next ad to be cached.
          customAds.m_fullScreenAdsReady = false;
          customAds.CacheNextFullScreenAds();
          gameObject.transform.position = new Vector3(0.0f, gameObject.transform.position.y, gameObject.transform.position.z);
				}
			}
			if(!bShown)
			{
				m_bAdsDisplaying=false;
				gameObject.transform.position = new Vector3(-100.0f, gameObject.transform.position.y, gameObject.transform.position.z);
			}
		}
		else
		{
			gameObject.transform.position = new Vector3(-100.0f, gameObject.transform.position.y, gameObject.transform.position.z);
		}
  }
}
