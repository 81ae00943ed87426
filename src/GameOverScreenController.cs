/*
 * Runs the game over screen. It shows the round's score and the best score that the gameplay scene
 * saved to PreviewLabs.PlayerPrefs, may show an interstitial ad, and routes button taps to retry,
 * share, menu or rating. Start registers this object with a TGCustomAds component if one is found,
 * schedules SetValues and ShowAds, and consumes the one-shot ShowHighCelebration flag. The
 * ad-started and ad-closed methods set and clear m_bPause, which blocks all input in Update.
 */
using UnityEngine;

public class GameOverScreenController : MonoBehaviour {

	public AudioClip 	m_buttonAudioClip		= null;
	public TGFancyLabel m_scoreLabel			= null;
	public TGFancyLabel m_bestScoreLabel		= null;

	private static int	m_adsCounter			= 0;
	
	private TGCustomAds m_customAds				= null;
	
	private int			m_nextscreen			= 0;
	
	
	private bool		m_bPause				= false;

	/// <summary>
	/// Static, so the count carries over from one game over to the next within a run.
	/// </summary>
	private static int  m_adsShowCount			= 100;// Trick to show ads at start
	void Start ()
	{
		GameObject obj = GameObject.FindGameObjectWithTag("TGCustomAds");
		
		// Works without a TGCustomAds object; ShowAds then has no interval and shows no interstitial.
		m_customAds	= (obj == null) ? null : obj.GetComponent<TGCustomAds>();
		
		if(m_customAds != null)
		{
			m_customAds.SetDelegate(this.gameObject);
		}

		// The values are read 0.2 seconds after Start and the ad check runs after 1 second.
		Invoke("SetValues", 0.2f);

		Invoke("ShowAds", 1.0f);

		// The flag is cleared and flushed right away, so the celebration belongs only to the game
		// over that set it.
		if(PreviewLabs.PlayerPrefs.GetBool("ShowHighCelebration", false))
		{
			CelebrateHighScore();

			PreviewLabs.PlayerPrefs.SetBool("ShowHighCelebration", false);
			PreviewLabs.PlayerPrefs.Flush();
		}
	}

	/// <summary>
	/// Undoes the registration made in Start.
	/// </summary>
	void OnDisable()
	{
		if(m_customAds != null)
		{
			m_customAds.SetDelegate(null);
		}
	}

	void ShowAds()
	{
		// Counts this screen, and once the count reaches the interval shows an interstitial and
		// restarts from 0. With an interval of 3, the first screen counts 101 and shows one; after
		// that every third screen does.
		m_adsShowCount++;

		if(m_customAds != null && m_adsShowCount >= m_customAds.GetFullScreenIntervalCount())
		{
			m_adsShowCount = 0;
			HZInterstitialAd.show ("default");
		}
	}
	
	void SetPosition()
	{		
		transform.position	= new Vector3(0, 0, transform.position.z);
	}
	
	void SetValues()
	{	
		m_scoreLabel.SetNumber(PreviewLabs.PlayerPrefs.GetInt("CurrentScore", 0));
		
		m_bestScoreLabel.SetNumber(PreviewLabs.PlayerPrefs.GetInt("HighScore", 0));
	}

	void CelebrateHighScore()
	{

	}
	
	void Update () 
	{
		if(m_bPause)
		{
			return;
		}
		

// Back or Menu restarts the gameplay scene.
if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
{
Application.LoadLevel("GamePlay");
return;
}


		HandleTouchActions();
	}
	
	
	void HandleTouchActions()
	{
		if( Application.platform == RuntimePlatform.Android
		   || Application.platform == RuntimePlatform.IPhonePlayer
		   || Application.platform == RuntimePlatform.WP8Player
		   )
		{
			if( Input.touchCount > 0 ) 
			{			
				if( Input.GetTouch(0).phase == TouchPhase.Began )
				{
					TouchDownAt(Input.GetTouch(0).position);
				}
			}
			
			if( Input.touchCount > 0 ) 
			{			
				if( Input.GetTouch(0).phase == TouchPhase.Ended )
				{
					TouchUpAt(Input.GetTouch(0).position);
				}
			}
			
			if( Input.touchCount > 0 ) 
			{			
				
				if( Input.GetTouch(0).phase == TouchPhase.Canceled )
				{
					TouchCanceled(Input.GetTouch(0).position);
				}
			}
			
			
		}
		else
		{
			if( Input.GetMouseButtonDown(0))
			{
				TouchDownAt(Input.mousePosition);
			} 
			
			if(Input.GetMouseButtonUp(0))
			{
				TouchUpAt(Input.mousePosition);
			}
			
		}
	}
	
	
	void TouchDownAt(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if( Physics.Raycast ( ray, out hit, 1000) && hit.transform.tag == "Button")
		{
			ButtonState state = hit.transform.GetComponent<ButtonState>();
			state.TouchDown();
			
			
			if(SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
			}
		}
	}

	void ShowInterstitialAds()
	{
	}
	/// <summary>
	/// Unlike in the gameplay controller, an action fires on release over a named button whether or
	/// not the press began there; all buttons are released afterwards.
	/// </summary>
	void TouchUpAt(Vector3 position)
	{
		
		
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if( Physics.Raycast ( ray, out hit, 1000) && hit.transform.tag == "Button")
		{
			ButtonState state = hit.transform.GetComponent<ButtonState>();
			
			Debug.Log("Touch Up Button State ");
			
			if(hit.transform.name == "RetryButton")
			{
				m_nextscreen	= 2;
				
				Application.LoadLevel("GamePlay");
			}
			else if(hit.transform.name == "ShareButton")
			{
				Utilities.Share("Hit the target and challenge me:");
			}
			else if(hit.transform.name == "MenuButton")
			{
				m_nextscreen	= 1;
				
				Application.LoadLevel("Menu");
			}
			else if(hit.transform.name == "RateButton")
			{
				Utilities.GotoRating();
			}
			
		}
		
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Button");
		
		for(int i = 0; i < objs.Length; i++)
		{
			ButtonState state	= objs[i].GetComponent<ButtonState>();
			
			if(state != null)
			{
				state.TouchUp();
			}
		}
	}
	
	/// <summary>
	/// A cancelled touch only releases the buttons.
	/// </summary>
	void TouchCanceled(Vector3 position)
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Button");
		
		for(int i = 0; i < objs.Length; i++)
		{
			ButtonState state	= objs[i].GetComponent<ButtonState>();
			
			if(state != null)
			{
				state.TouchUp();
			}
		}
	}



	
	public void OnCustomFullScreenAdsAvailableFromTGCustomAds()
	{
	}
	
	/// <summary>
	/// Input stays blocked for as long as the full-screen ad is up.
	/// </summary>
	public void OnCustomCustomFullScreenAdsStartedFromTGCustomAds()
	{
		m_bPause	= true;
	}
	
	public void OnCustomCustomFullScreenAdsClosedFromTGCustomAds()
	{
		m_bPause = false;
	}
}
