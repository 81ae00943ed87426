using UnityEngine;

/// <summary>
/// Controller of the menu level: the back or menu key pauses it and opens the rating screen; a
/// tap on Play starts a round and a tap on an ads bar icon opens that app.
/// </summary>
public class MenuController : MonoBehaviour {

	public GameObject	m_ratingScreenPrefab	= null;
	public AudioClip	m_buttonAudioClip		= null;
	public TGAdsBarController m_adsBarController	= null;

	private bool		m_bPause				= false;

	void Update ()
	{
		// While the rating screen is up, neither keys nor taps are read.
		if(m_bPause)
		{
			return;
		}

		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			m_bPause	= true;

			Instantiate(m_ratingScreenPrefab, m_ratingScreenPrefab.transform.position, m_ratingScreenPrefab.transform.rotation);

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
				else if( Input.GetTouch(0).phase == TouchPhase.Ended )
				{
					TouchUpAt(Input.GetTouch(0).position);
				}
				else if( Input.GetTouch(0).phase == TouchPhase.Canceled )
				{
					ReleaseButtons();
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

	/// <summary>
	/// Acts on release over a button, as the game over screen does; the ads bar maps its own
	/// AppImageN names to apps and ignores the rest.
	/// </summary>
	void TouchUpAt(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if( Physics.Raycast ( ray, out hit, 1000) && hit.transform.tag == "Button")
		{
			if(hit.transform.name == "PlayButton")
			{
				Application.LoadLevel("GamePlay");
			}
			else if(m_adsBarController != null)
			{
				m_adsBarController.TappedOnButton(hit.transform.name);
			}
		}

		ReleaseButtons();
	}

	void ReleaseButtons()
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

	public void ContinueFromPausedState()
	{
		m_bPause	= false;
	}
}
