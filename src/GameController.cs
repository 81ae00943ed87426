/*
 * Runs one round of a target-shooting game: a target sweeps up and down at a random place while
 * arrows are fired from a bow, and the round ends when the chances run out or a countdown reaches
 * zero. Start places the target, spawns the first arrow, and schedules both the label setup and a
 * once-a-second timer. BallThrown, ArrowHitIntoTarget, ArrowHitBullsEye, CurrentSlingBallDied and
 * CreateNewSlingBall are public hooks for an arrow's life; apart from the first CreateNewSlingBall
 * in Start, they are called from outside this class. Update returns early on m_bPause or
 * m_bGameOver. Update and TouchUpAt set m_bPause when they open the rating or pause screen, and
 * ContinueFromPausedState clears it. ShowGameOver sets m_bGameOver after saving the scores to
 * PreviewLabs.PlayerPrefs, where the game over screen reads them.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour, LevelInfo {
	
	public AudioClip	m_buttonAudioClip	= null;
	public GameObject	m_ratingScreenPrefab	= null;
	public GameObject 	m_pauseScreenPrefab		= null;
	public GameObject	m_gameOverScreenPrefab	= null;
	public AudioClip	m_gameOverAudioClip		= null;
	
	public GameObject 	m_goodLuckPrefab		= null;
	private GameObject	m_goodLuckObj			= null;
	
	public GameObject 	m_highScorePrefab		= null;
	private GameObject 	m_highScoreObj			= null;

	public GameObject 	m_bullsEyePrefab		= null;
	private GameObject 	m_bullsEyeObj			= null;
	
	public float		m_force					= 1.0f;
	
	private GameObject	m_currentArrow			= null;
	
	public GameObject				m_bow;
	public GameObject				m_arrowPrefab;
	public GameObject				m_slingTie1;
	public GameObject				m_slingTie2;
	
	public GameObject 				m_target;
	public GameObject				m_pauseButton;
	
	/// <summary>
	/// Vertical bounds for the target: both its random placement and its sweep in Update stay
	/// between m_bottomY and m_topY, give or take one frame's step at the turn.
	/// </summary>
	public float			m_topY				= 2.5f;
	public float 			m_bottomY 			= 0;
	/// <summary>
	/// Left bound for the target's random x; the right bound m_rightX is derived in Start from the
	/// visible screen edge.
	/// </summary>
	public float 			m_leftX				= 0.5f;
	private float 			m_rightX			= 0;
	
	/// <summary>
	/// Speed in world units per second, rolled again between the min and max for every new arrow;
	/// with both at their default of 1.0 it stays 1.
	/// </summary>
	private float			m_targetMovementSpeed		= 1.0f;
	public float			m_targetMovementSpeedMin	= 1.0f;
	public float			m_targetMovementSpeedMax	= 1.0f;
	
	
	private bool 	m_bPause				= false;
	private bool 	m_bTrackArrowRotation	= false;
	
	public TextMesh			m_bestscoreTM = null;
	public TextMesh			m_currentHitScoreTM	= null;
	
	public TGFancyLabel 	m_currentHitScoreTGFancyLabel	= null;
	
	
	public GameObject m_narrationText	= null;
	public GameObject m_narrationText2	= null;
	public GameObject m_highScoreText	= null;

	public AudioClip	m_arrowReleasedAudioClip	= null;
	public AudioClip	m_arrowImpactAudioClip		= null;
	public AudioClip	m_highScoreAudioClip		= null;
	
	
	public GameObject	m_HitScoreLabelPrefab		= null;

	/// <summary>
	/// Start spends one chance on the first arrow (21 to 20), and the game ends once
	/// CurrentSlingBallDied takes the count below zero, so 21 arrows are fired in all.
	/// </summary>
	private int			m_chancesLeft				= 21;


	private int			m_score						= 0;
	public	TGFancyLabel m_chancesTGFancyLabel		= null;
	public	TGFancyLabel m_scoreTGFancyLabel			= null;
	
	private Vector3		m_scoretranslationVector	= Vector3.zero;
	private Vector3		m_targetTranslation			= Vector3.zero;
	
	/// <summary>
	/// While true the target stops moving; a hit sets it and creating the next arrow clears it.
	/// </summary>
	private bool		m_bTargetHit				= false;
	private bool		m_bCurrentHitScoreAnimation	= false;
	
	private bool		m_directionUp				= false;
	
	private int			m_bestScore					= 0;
	
	/// <summary>
	/// Limits the high score banner to one showing per scene, however many later hits keep beating
	/// the old best.
	/// </summary>
	private bool		m_bHighScoreAnounced		= false;
	
	private bool		m_bGameOver					= false;

	/// <summary>
	/// Best score read from PlayerPrefs in Start and never updated afterwards, so every comparison
	/// this round is against the best from before it.
	/// </summary>
	private int 		highScore;
	private TextMesh 	m_TimerTxt;
	/// <summary>
	/// Countdown in seconds, ticked by ShowTimer; m_Minitues is derived from it on each tick.
	/// </summary>
	private int			m_timerInSec				= 30;

	public TGFancyLabel m_timeLabel					= null;
	public TGFancyLabel m_MinutesLabel				= null;
	private bool		m_bTimeOut					= false;

	private int			m_Minitues					= 0;

	void Start()
	{
		
		// Converts the top-right screen pixel to world space. Its x is the visible right edge: the
		// target's right bound is pulled in from it by 0.8, and the pause button is placed 0.5 in
		// from the corner.
		Vector3 vec	= Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight	, 0));
		
		m_rightX	= vec.x;
		
		vec.x		-= 0.5f;
		
		m_rightX	-= 0.8f;
		
		
		
		
		m_pauseButton.transform.position = new Vector3(vec.x, vec.y-0.5f, m_pauseButton.transform.position.z);
		
		vec = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0));
		
		vec.x += 0.2f;
		
		
		
		AssignNewPlaceForTarget();
		
		// The arrow about to be created is counted as used before it is spawned.
		m_chancesLeft--;
		CreateNewSlingBall();
		
		// The labels and the good luck banner appear 0.2 seconds later; the timer starts after a
		// full second and then reschedules itself.
		Invoke ("SetArrows", 0.2f);

		highScore	= PreviewLabs.PlayerPrefs.GetInt("HighScore", 0);

		WorkOnBackgroundSounds();

		m_timeLabel.SetNumber(0);

		Invoke("ShowTimer", 1.0f);
	}

	void SetArrows()
	{
		m_chancesTGFancyLabel.SetNumber(m_chancesLeft);

		m_scoreTGFancyLabel.SetNumber(m_score);

		m_goodLuckObj	= (GameObject) Instantiate(m_goodLuckPrefab, m_goodLuckPrefab.transform.position, m_goodLuckPrefab.transform.rotation);

		StartCoroutine("ShowGoodLuckAnimation");
	}
	
	void Update () 
	{
		// Paused or finished: input, the target sweep and the score float all freeze, though
		// invoked methods such as ShowTimer and running coroutines carry on.
		if(m_bPause || m_bGameOver)
		{
			return;
		}
		

		// Escape (the Android back key) or Menu pauses the game and opens the rating screen.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			m_bPause	= true;

			Instantiate(m_ratingScreenPrefab, m_ratingScreenPrefab.transform.position, m_ratingScreenPrefab.transform.rotation);

			return;
		}

		HandleTouchActions();
		
		
		if(m_bCurrentHitScoreAnimation)
		{
			// Lifts the hit score text 2 units per second until it passes y 4.2.
			m_scoretranslationVector.y	= Time.deltaTime * 2.0f;
			
			m_currentHitScoreTM.gameObject.transform.Translate(m_scoretranslationVector);
			
			if(m_currentHitScoreTM.gameObject.transform.position.y > 4.2f)
			{
				m_bCurrentHitScoreAnimation	= false;
			}
		}
		
		
		// Ping-pong sweep: at speed 1 and a 0.02 second frame the target moves 0.02 units. The
		// direction flips on the first frame it reaches or passes a bound, so it can overshoot by
		// one step.
		if(!m_bTargetHit)
		{
			if(m_directionUp)
			{
				m_targetTranslation.y = m_targetMovementSpeed * Time.deltaTime;
				
				m_target.transform.Translate(m_targetTranslation  , Space.World);
				
				if(m_target.transform.position.y >= m_topY)
				{
					m_directionUp = false;
				}
			}
			else
			{
				m_targetTranslation.y = -m_targetMovementSpeed * Time.deltaTime;
				
				m_target.transform.Translate(m_targetTranslation , Space.World);
				
				if(m_target.transform.position.y <= m_bottomY)
				{
					m_directionUp = true;
				}
			}
		}
		
	}


	/// <summary>
	/// On mobile players only the first touch is read, each of its phases in a separate check.
	/// Every other platform maps the left mouse button's down and up onto the same handlers and has
	/// no cancel path.
	/// </summary>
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


	/// <summary>
	/// Casts up to 1000 units from the camera through the point and reacts only to colliders tagged
	/// Button. These must also carry a ButtonState, since the result is used directly. The method
	/// marks the button down and plays the click sound when sound is on.
	/// </summary>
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
	/// The pause screen opens only if the released button is the one named PauseButton and its
	/// ButtonState still reports m_bPressed.
	/// </summary>
	void TouchUpAt(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if( Physics.Raycast ( ray, out hit, 1000) && hit.transform.tag == "Button")
		{
			ButtonState state = hit.transform.GetComponent<ButtonState>();
			
			if(state.m_bPressed && hit.transform.name == "PauseButton")
			{
				m_bPause	= true;
				Instantiate(m_pauseScreenPrefab, m_pauseScreenPrefab.transform.position, m_pauseScreenPrefab.transform.rotation);
			}
		}
		
		// Afterwards every Button-tagged object is released wherever the touch ended, so a finger
		// that slid off a button leaves nothing held down.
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
	/// A cancelled touch releases all buttons without triggering any action.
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
	
	#region LevelInfo implementation
	/// <summary>
	/// Required by LevelInfo; this level reports an empty string.
	/// </summary>
	public string GetAsString ()
	{
		return string.Empty;
	}
	#endregion
	/// <summary>
	/// Clearing the flag is enough to resume, because ShowTimer kept rescheduling itself while
	/// paused and the countdown picks up on its next tick.
	/// </summary>
	public void ContinueFromPausedState()
	{
		m_bPause	= false;
	}


	public void WorkOnBackgroundSounds()
	{
	}

	public void OnApplicationQuit()
	{
		Utilities.EndSessionLog();
	}

	/// <summary>
	/// Plays the release sound when sound is enabled.
	/// </summary>
	public void BallThrown()
	{
		m_bTrackArrowRotation	= false;

		if(SoundManager.IsSoundEnabled())
		{
			AudioSource.PlayClipAtPoint(m_arrowReleasedAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
		}
	}
	
	/// <summary>
	/// Frees the slot so CreateNewSlingBall can spawn the next arrow, then spends a chance. The
	/// label is updated before the check, so it shows -1 when this ends the game.
	/// </summary>
	public void CurrentSlingBallDied()
	{
		m_currentArrow	= null;
		
		m_chancesLeft--;

		m_chancesTGFancyLabel.SetNumber(m_chancesLeft);

		if(m_chancesLeft < 0)
		{
			ShowGameOver();
			
			return;
		}
	}
	
	/// <summary>
	/// Does nothing while an arrow is still alive, so repeated calls cannot stack arrows. Otherwise
	/// it straightens the bow and spawns an arrow wired to the bow, both sling tie points, the
	/// force and the target. It then moves the target and lets it sweep again at a newly rolled
	/// speed.
	/// </summary>
	public void CreateNewSlingBall()
	{	
		if(m_currentArrow == null)
		{
			m_bow.transform.rotation	= Quaternion.Euler(0, 0, 0);
			
			m_currentArrow	= (GameObject)Instantiate(m_arrowPrefab, m_arrowPrefab.transform.position, m_arrowPrefab.transform.rotation);
			m_bTrackArrowRotation	= true;
			m_currentArrow.GetComponent<Arrow>().m_bow	= m_bow;
			
			m_currentArrow.GetComponent<Arrow>().m_slingTiePoint1	= m_slingTie1;
			m_currentArrow.GetComponent<Arrow>().m_slingTiePoint2	= m_slingTie2;
			
			m_currentArrow.GetComponent<Arrow>().SetDisplayOnly(false);
			m_currentArrow.GetComponent<Arrow>().m_force	= m_force;
			
			m_currentArrow.GetComponent<Arrow>().m_target	= m_target;

			AssignNewPlaceForTarget();

			m_bTargetHit	= false;

			m_targetMovementSpeed	= Random.Range(m_targetMovementSpeedMin, m_targetMovementSpeedMax);
		}
	}
	
	public void SlingHitToSomething()
	{
	}

	/// <summary>
	/// Picks x in [m_leftX, m_rightX] and y in [m_bottomY, m_topY], keeping the target's z.
	/// </summary>
	void AssignNewPlaceForTarget()
	{
		float x	= Random.Range(m_leftX, m_rightX);
		
		float y	= Random.Range(m_bottomY, m_topY);
		
		m_target.transform.position	= new Vector3(x, y, m_target.transform.position.z);
	}
	
	/// <summary>
	/// Freezes the target until the next arrow, adds the score to the total and spawns a floating
	/// label 0.5 to the left of the hit point.
	/// </summary>
	public void ArrowHitIntoTarget(int score, Vector3 targetPosition)
	{
		m_bTargetHit	= true;
		
		m_score	+= score;

		m_scoreTGFancyLabel.SetNumber(m_score);
		
		// The new total is stored at once, and ShowGameOver flushes it. Later hits this round add
		// to the total without rewriting it here.
		if(m_score > highScore && !m_bHighScoreAnounced)
		{
			m_bHighScoreAnounced	= true;

			m_highScoreObj		= (GameObject) Instantiate(m_highScorePrefab, m_highScorePrefab.transform.position, m_highScorePrefab.transform.rotation);
			
			StartCoroutine("ShowHighScoreAnimation");

			PreviewLabs.PlayerPrefs.SetInt("HighScore", m_score);
			
			if(SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_highScoreAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
			}
		}
		
		GameObject label	= (GameObject) Instantiate(m_HitScoreLabelPrefab, m_HitScoreLabelPrefab.transform.position, m_HitScoreLabelPrefab.transform.rotation);
		
		label.transform.position	=  new Vector3(targetPosition.x-0.5f, targetPosition.y, label.transform.position.z);
		
		
		// The label prefab needs a child tagged fancylabel. The coroutine started on the first
		// such child fills in the score and is also what destroys the whole label.
		for(int i = 0; i < label.transform.childCount; i++)
		{	
			GameObject child	= label.transform.GetChild(i).gameObject;
			
			if(child.tag	== "fancylabel")
			{
				StartCoroutine(SetScoreFancyLabel(child, score, label));
				
				break;
			}
		}
		
		if(SoundManager.IsSoundEnabled())
		{
			AudioSource.PlayClipAtPoint(m_arrowImpactAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
		}
	}

	/// <summary>
	/// Spawns the bull's-eye banner and animates it through m_bullsEyeObj.
	/// </summary>
	public void ArrowHitBullsEye(int count)
	{
		m_bullsEyeObj		= (GameObject) Instantiate(m_bullsEyePrefab, m_bullsEyePrefab.transform.position, m_bullsEyePrefab.transform.rotation);
		
		StartCoroutine("ShowBullsEyeAnimation");
	}
	
	/// <summary>
	/// Waits 0.2 seconds, writes the score into the label, then lifts the whole label object to y
	/// 5.5 over 1.5 seconds and destroys it. step is elapsed time over duration, so at 0.75 seconds
	/// into the lift it is 0.5 and the label is halfway up.
	/// </summary>
	IEnumerator SetScoreFancyLabel(GameObject label, int score, GameObject scoreObject)
	{
		float startTime 		= Time.time;
		float totalDuration 	= 0.2f;
		
		float step				= 0;
		
		while(true)
		{
			step = (Time.time - startTime)/totalDuration;
			
			if(step > 1.0f)
			{
				break;
			}
			
			yield return null;
		}

		label.GetComponent<TGFancyLabel>().SetNumber(score);
		
		
		startTime 		= Time.time;
		totalDuration 	= 1.5f;
		
		step			= 0;
		
		Vector3 startPos	= scoreObject.transform.position;
		Vector3 endPos		= new Vector3(scoreObject.transform.position.x, 5.5f, scoreObject.transform.position.z); 
		
		while(true)
		{
			step = (Time.time - startTime)/totalDuration;
			
			if(step > 1.0f)
			{
				break;
			}
			
			scoreObject.transform.position	= Vector3.Lerp(startPos, endPos, step);
			yield return null;
		}
		
		Destroy(scoreObject);
	}
	
	/// <summary>
	/// Both the chance count and the timer call this, and the timer keeps ticking after the chances
	/// run out. The m_bGameOver guard turns the second call into a no-op, so the scores are saved
	/// and the screen appears once.
	/// </summary>
	private void ShowGameOver()
	{
		if(m_bGameOver)
		{
			return;
		}

		// Read back by the game over screen's SetValues.
		PreviewLabs.PlayerPrefs.SetInt("CurrentScore", m_score);

		// The best read at the start: a hit that beats it has already saved this round's score.
		int bestScore	= highScore;

		if(m_score > bestScore)
		{
			PreviewLabs.PlayerPrefs.SetInt("HighScore", m_score);

			// The game over screen checks and clears this flag in its Start.
			PreviewLabs.PlayerPrefs.SetBool("ShowHighCelebration", true);
		}

		PreviewLabs.PlayerPrefs.Flush();
		
		
		if(SoundManager.IsSoundEnabled())
		{
			AudioSource.PlayClipAtPoint(m_gameOverAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));
		}
		
		
		m_bGameOver	= true;
		
		Instantiate(m_gameOverScreenPrefab, m_gameOverScreenPrefab.transform.position, m_gameOverScreenPrefab.transform.rotation);
	}
	
	/// <summary>
	/// Parents the banner to the camera and slides it to y 0 over 0.5 seconds, holds it 0.5
	/// seconds, then lifts it to y 6 over 1.5 seconds and hides it without destroying it. On each
	/// frame both ends take the camera's current x, so the banner stays horizontally centred. After
	/// each leg it snaps to the exact end height, keeping its x.
	/// </summary>
	IEnumerator ShowHighScoreAnimation()
	{
		float startTime 		= Time.time;
		float totalDuration 	= 0.5f;
		
		float step				= 0;
		
		m_highScoreObj.transform.parent	= Camera.main.transform;

		Vector3 startPos	= m_highScoreObj.transform.position;
		Vector3 endPos		= new Vector3(Camera.main.transform.position.x, 0, m_highScoreObj.transform.position.z); 
		
		while(true)
		{
			step = (Time.time - startTime)/totalDuration;
			
			if(step > 1.0f)
			{
				break;
			}

			startPos.x	= Camera.main.transform.position.x;

			endPos.x	= Camera.main.transform.position.x;
			
			m_highScoreObj.transform.position	= Vector3.Lerp(startPos, endPos, step);
			yield return null;
		}

		endPos.x			= m_highScoreObj.transform.position.x;

		m_highScoreObj.transform.position	= endPos;

		
		yield return new WaitForSeconds(0.5f);

		startTime 		= Time.time;
		totalDuration 	= 1.5f;
		
		step			= 0;
		
		startPos	= m_highScoreObj.transform.position;
		endPos		= new Vector3(Camera.main.transform.position.x, 6, m_highScoreObj.transform.position.z); 
		
		while(true)
		{
			step = (Time.time - startTime)/totalDuration;
			
			if(step > 1.0f)
			{
				break;
			}
			
			startPos.x	= Camera.main.transform.position.x;
			
			endPos.x	= Camera.main.transform.position.x;
			
			m_highScoreObj.transform.position	= Vector3.Lerp(startPos, endPos, step);
			yield return null;
		}
		
		endPos.x			= m_highScoreObj.transform.position.x;
		
		m_highScoreObj.transform.position	= endPos;

		m_highScoreObj.SetActive(false);
	}

	/// <summary>
	/// The same two-leg slide as ShowHighScoreAnimation, except that the first leg takes 1 second
	/// and the banner is destroyed at the end.
	/// </summary>
	IEnumerator ShowGoodLuckAnimation()
	{
		float startTime 		= Time.time;
		float totalDuration 	= 1.0f;
		
		float step				= 0;
		
		m_goodLuckObj.transform.parent	= Camera.main.transform;
		
		Vector3 startPos	= m_goodLuckObj.transform.position;
		Vector3 endPos		= new Vector3(Camera.main.transform.position.x, 0, m_goodLuckObj.transform.position.z); 
		
		while(true)
		{
			step = (Time.time - startTime)/totalDuration;
			
			if(step > 1.0f)
			{
				break;
			}
			
			startPos.x	= Camera.main.transform.position.x;
			
			endPos.x	= Camera.main.transform.position.x;
			
			m_goodLuckObj.transform.position	= Vector3.Lerp(startPos, endPos, step);
			yield return null;
		}
		
		endPos.x			= m_goodLuckObj.transform.position.x;
		
		m_goodLuckObj.transform.position	= endPos;
		
		yield return new WaitForSeconds(0.5f);
		
		startTime 		= Time.time;
		totalDuration 	= 1.5f;
		
		step			= 0;
		
		startPos	= m_goodLuckObj.transform.position;
		endPos		= new Vector3(Camera.main.transform.position.x, 6, m_goodLuckObj.transform.position.z); 
		
		while(true)
		{
			step = (Time.time - startTime)/totalDuration;
			
			if(step > 1.0f)
			{
				break;
			}
			
			startPos.x	= Camera.main.transform.position.x;
			
			endPos.x	= Camera.main.transform.position.x;
			
			m_goodLuckObj.transform.position	= Vector3.Lerp(startPos, endPos, step);
			yield return null;
		}
		
		endPos.x			= m_goodLuckObj.transform.position.x;
		
		m_goodLuckObj.transform.position	= endPos;
		
		m_goodLuckObj.SetActive(false);
		
		Destroy(m_goodLuckObj);
	}

	/// <summary>
	/// Moves the bull's-eye banner to the world origin rather than following the camera: in 0.5
	/// seconds, then holds 0.5 seconds, rises to y 6 in 0.5 seconds and is destroyed.
	/// </summary>
	IEnumerator ShowBullsEyeAnimation()
	{
		float startTime 		= Time.time;
		float totalDuration 	= 0.5f;
		
		float step				= 0;

		Vector3 startPos	= m_bullsEyeObj.transform.position;
		Vector3 endPos		= new Vector3(0, 0, m_bullsEyeObj.transform.position.z); 
		
		while(true)
		{
			step = (Time.time - startTime)/totalDuration;
			
			if(step > 1.0f)
			{
				break;
			}
			
			m_bullsEyeObj.transform.position	= Vector3.Lerp(startPos, endPos, step);
			yield return null;
		}
		
		endPos		= new Vector3(0, 0, m_bullsEyeObj.transform.position.z); 
		
		m_bullsEyeObj.transform.position	= endPos;

		
		yield return new WaitForSeconds(0.5f);
		
		startTime 		= Time.time;
		totalDuration 	= 0.5f;

		step			= 0;
		
		startPos	= m_bullsEyeObj.transform.position;
		endPos		= new Vector3(0, 6.0f, m_bullsEyeObj.transform.position.z); 
		
		while(true)
		{
			step = (Time.time - startTime)/totalDuration;
			
			if(step > 1.0f)
			{
				break;
			}
			
			m_bullsEyeObj.transform.position	= Vector3.Lerp(startPos, endPos, step);
			yield return null;
		}
		
		endPos		= new Vector3(0, 6.0f, m_bullsEyeObj.transform.position.z); 
		
		m_bullsEyeObj.transform.position	= endPos;
		
		m_bullsEyeObj.SetActive(false);
		
		Destroy(m_bullsEyeObj);
	}

	/// <summary>
	/// Runs once per second through Invoke and reschedules itself at the end, even while paused,
	/// when it only skips the countdown. From 30 the first tick shows 29. The tick that reaches 0
	/// with no minutes left ends the game and returns before rescheduling, which stops the chain.
	/// </summary>
	private void ShowTimer()
	{
		if(!m_bPause)
		{
			if(m_bTimeOut)
			{
				m_bGameOver = true;

				return;
			}

			m_timerInSec--;

			if(m_Minitues == 0 && m_timerInSec == 0)
			{
				m_bTimeOut = true;

				ShowGameOver();
				
				m_bGameOver = true;

				m_timeLabel.SetNumber(m_timerInSec);
				
				return;
			}

			// Splits the count into minutes and seconds: 75 gives 1 and 15.
			m_Minitues = m_timerInSec/60;

			int seconds = m_timerInSec%60;

			// Below 10 seconds the minutes label is forced to 0.
			if(seconds < 10)
			{
				m_MinutesLabel.SetNumber(0);
				m_timeLabel.SetNumber(seconds);
			}
			else
			{
				m_timeLabel.SetNumber(seconds);
			}
		}

		Invoke("ShowTimer", 1.0f);
	}
}
