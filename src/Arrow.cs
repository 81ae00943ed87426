/*
 * Turns this object into a slingshot projectile that the player drags back and releases. While
 * display-only, Update only moves the object along a path and checks bounds; after
 * SetDisplayOnly(false), Update also reads touch or mouse input. TouchDownAt starts a grab only on
 * objects tagged "Arrow". Each TouchMovedAt clamps the drag around the first tie point, turns
 * arrow and bow, redraws the band and rebuilds the flight path in m_bezierPoints. TouchUpAt starts
 * Update walking that path, and leaving the bounds or a timer destroys the object and asks the
 * GameController for a new one.
 */
using UnityEngine;
using System.Collections;


public class Arrow : MonoBehaviour
{
	/// <summary>
	/// Overwritten with four times the drag distance on every drag step, and it scales flight speed
	/// in Update.
	/// </summary>
	public float m_force = 1.0f;

	public GameObject m_slingTiePoint1;
	public GameObject m_slingTiePoint2;
	public BoxCollider m_boxCollider;
	public GameObject m_bow;
	public GameObject m_arrowTipWeight;

	public GameObject m_focusObj;
	public FixedJoint m_joint;
	public GameObject m_spherePrefab;
	public GameObject m_spherePlacementPrefab;
	
	public GameObject m_target;
	
	public GameObject m_drawSphere;

	public AudioClip m_stretchClip;
	/// <summary>
	/// Seconds since the stretch sound last played, so the sound plays at most once per 0.2 s.
	/// </summary>
	private float m_stretchClipDurationPlayed;

	private Vector3 m_sphereRestingPlace = new Vector3( -10.0f, 0.0f, 0.0f );
	private float m_Dist;
	/// <summary>
	/// Largest distance, in world units, the arrow can be pulled from the first tie point.
	/// </summary>
	private float m_Radius = 1.2f;

	private Vector3 m_MousePos;
	private Vector3 m_ScreenMouse;
	private Vector3 m_MouseOffset;

	private bool m_bGrabbed;
	private bool m_bMoveOnPath;
	private bool m_bReleased;
	private bool m_bTrackMouse;

	private VectorLine m_line;
	private bool m_bNewPoint = true;
	/// <summary>
	/// Stays true until SetDisplayOnly(false) is called; until then Update handles no input.
	/// </summary>
	private bool m_bDisplayOnly = true;

	private Vector3[] m_linePoints = new Vector3[] { new Vector3( 0.0f, 0.0f, 0.0f ), 
		new Vector3( 0.0f, 0.0f, 0.0f ), new Vector3( 0.0f, 0.0f, 0.0f ), new Vector3( 0.0f, 0.0f, 0.0f ) };

	/// <summary>
	/// Scratch list of raw curve samples, emptied at the end of each getQuadBezierPoints call.
	/// </summary>
	private ArrayList m_bezierPoints2 = new ArrayList();
	/// <summary>
	/// Flight path waypoints; Update heads for index 0 and removes each point once it is reached.
	/// </summary>
	private ArrayList m_bezierPoints = new ArrayList();
	/// <summary>
	/// Pool of Vector3 values: path building takes entries from the front and reached or skipped
	/// points are added back.
	/// </summary>
	private ArrayList m_freeBezierPoints = new ArrayList();

	private Vector3 m_tempPosition;
	private Vector3 m_offsetForPostion;
	private float currentTime;
	private Vector3 m_colliderSize = Vector3.zero;
	float m_forceMultiplier = 1.0f;
	
	void Start()
	{
		currentTime = 0.0f;

		// Fills the pool up front; each path build takes segments + 1 entries (101 for the call in
		// TouchMovedAt).
		for( int i = 0; i < 10000; i++ )
			m_freeBezierPoints.Add( new Vector3( 0.0f, 0.0f, 0.0f ) );

		m_colliderSize = m_boxCollider.size;
		// Enlarges the collider (3x, 9x, 3x) while the arrow waits to be grabbed; TouchUpAt
		// restores the stored size.
		m_boxCollider.size = new Vector3( m_colliderSize.x * 3.0f, m_colliderSize.y * 9.0f, m_colliderSize.z * 3.0f );
	}
	
	void Update()
	{
		m_stretchClipDurationPlayed += Time.deltaTime;

		if( m_bMoveOnPath && m_bezierPoints.Count > 0 )
		{
			Vector3 movetowards = ( Vector3 )m_bezierPoints[0];
			// Speed is 1.5 * m_forceMultiplier * m_force units per second; a full 1.2 pull gives
			// 1.5 * 1.2 * 4.8 = 8.64.
			transform.position = Vector3.MoveTowards( transform.position, movetowards, 1.5f * m_forceMultiplier * m_force * Time.deltaTime );

			// Aims once per waypoint, then adds a fixed (-90, -90, 0) Euler turn on top of the
			// LookAt result.
			if( m_bNewPoint )
			{
				m_bNewPoint = false;
				transform.LookAt( movetowards, -Vector3.forward );
				Quaternion rot = transform.rotation;
				rot *= Quaternion.Euler( -90.0f, -90.0f, 0.0f );
				transform.rotation = rot;
			}

			// Within 0.1 units the waypoint counts as reached: it goes back to the pool and the
			// next one becomes the target.
			if( Vector3.Distance( transform.position, movetowards ) < 0.1f )
			{
				m_bNewPoint = true;
				m_freeBezierPoints.Add( movetowards );
				m_bezierPoints.RemoveAt( 0 );
			}
		}

		// Play area is x from -5.5 to 7 and y from -4 to 4.2; outside it the arrow is disabled and
		// replaced.
		if( transform.position.x > 7.0f || transform.position.x < -5.5f || transform.position.y > 4.2f || transform.position.y < -4.0f )
		{
			m_bMoveOnPath = false;
			this.gameObject.SetActive( false );
			AskToCreateNew();
		}

		if( m_bDisplayOnly )
			return;

		if( m_bReleased )
			return;

		currentTime = currentTime + Time.deltaTime;

		if( m_bReleased && currentTime > 3.0f )
		{
			currentTime = 0.0f;
			m_bMoveOnPath = false;
			this.gameObject.SetActive( false );
			AskToCreateNew();
		}

		HandleTouchActions();
	}
	
	private void HandleTouchActions()
	{
		// On iPhone, Android and WP8 players only the first touch is read; other platforms use the
		// left mouse button.
		if( ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player ) )
		{
			if( Input.touchCount > 0 )
			{
				if( Input.GetTouch(0).phase == TouchPhase.Began )
					TouchDownAt( Input.GetTouch(0).position );

				if( Input.GetTouch(0).phase == TouchPhase.Moved )
					TouchMovedAt( Input.GetTouch(0).position );

				if( Input.GetTouch(0).phase == TouchPhase.Ended )
					TouchUpAt( Input.GetTouch(0).position );

				if( Input.GetTouch(0).phase == TouchPhase.Canceled )
					TouchCanceled( Input.GetTouch(0).position );
			}
		}
		else
		{
			if( Input.GetMouseButtonDown( 0 ) )
			{
				TouchDownAt( Input.mousePosition );
				m_bTrackMouse = true;
			}

			if( Input.GetMouseButtonUp(0) )
			{
				TouchUpAt( Input.mousePosition );
				m_bTrackMouse = false;
			}

			// Once the button is down, the drag is updated every frame until release, even if the
			// mouse has not moved.
			if( m_bTrackMouse )
				TouchMovedAt( Input.mousePosition );
		}
	}


	private void TouchDownAt( Vector3 position )
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay( position );
		
		// Only a ray hit within 10000 units on an object tagged "Arrow" starts a grab.
		if( !Physics.Raycast( ray, out hit, 10000.0f ) )
			return;
		
		if( hit.transform.gameObject.tag != "Arrow" )
			return;

		// Projects the touch onto the arrow's depth and keeps the touch's x/y offset from the
		// arrow, so the arrow does not jump to the touch point.
		Vector3 screenMouse = Camera.main.ScreenToWorldPoint( new Vector3( position.x, position.y, this.transform.position.z - Camera.main.transform.position.z ) );
		m_offsetForPostion.x = screenMouse.x - this.transform.position.x;
		m_offsetForPostion.y = screenMouse.y - this.transform.position.y;

		m_bGrabbed = true;
		// A non-null m_focusObj is the only condition TouchMovedAt checks.
		m_focusObj = hit.transform.gameObject;
		
		TouchMovedAt( position );
	}

	private void TouchMovedAt( Vector3 position )
	{
		if( !m_focusObj )
			return;

		m_MousePos = position;
		m_ScreenMouse = Camera.main.ScreenToWorldPoint( new Vector3( m_MousePos.x, m_MousePos.y, 
			this.transform.position.z - Camera.main.transform.position.z ) );
		m_ScreenMouse.x = m_ScreenMouse.x - m_offsetForPostion.x;
		m_ScreenMouse.y = m_ScreenMouse.y - m_offsetForPostion.y;

		m_MouseOffset = m_ScreenMouse - this.m_slingTiePoint1.transform.position;
		this.transform.position = new Vector3( m_ScreenMouse.x, m_ScreenMouse.y, this.transform.position.z );

		float prevDist = m_Dist;
		m_Dist = Vector2.Distance( new Vector2( this.transform.position.x, this.transform.position.y ), 
                          new Vector2( m_slingTiePoint1.transform.position.x, m_slingTiePoint1.transform.position.y ) );

		// Plays the stretch sound only when the pull changed by more than 0.1 since the last step
		// and the 0.2 s throttle has passed.
		if( Mathf.Abs( prevDist - m_Dist ) > 0.1f && m_stretchClipDurationPlayed > 0.2f )
		{
			m_stretchClipDurationPlayed = 0.0f;

			if( SoundManager.IsSoundEnabled() )
				AudioSource.PlayClipAtPoint( m_stretchClip, new Vector3( 0.0f, 0.0f, Camera.main.transform.position.z ) );
		}

		// Past the radius the arrow is placed on the circle around the first tie point, in the
		// direction of the drag; for example, a drag 3 units straight left of the tie point ends
		// up 1.2 units left of it.
		if( m_Dist > m_Radius )
		{
			Vector3 tempVector = m_MouseOffset.normalized;
			this.transform.position = new Vector3( ( tempVector.x * m_Radius ) + m_slingTiePoint1.transform.position.x, 
		                                      ( tempVector.y * m_Radius ) + m_slingTiePoint1.transform.position.y, this.transform.position.z );
		}
		else
		{   
			this.transform.position = new Vector3( m_ScreenMouse.x, m_ScreenMouse.y, this.transform.position.z );
		}

		// Arrow and bow get the same z rotation, so the bow turns with the pull.
		float angle = angleInDegreeBetween( this.transform.position, m_bow.transform.position ) + 90.0f;
		this.transform.rotation = Quaternion.Euler( new Vector3( 0.0f, 0.0f, angle ) );
		m_bow.transform.rotation = Quaternion.Euler( new Vector3( 0.0f, 0.0f, angle ) );

		m_linePoints[0] = m_slingTiePoint1.transform.position;
		m_linePoints[1] = m_drawSphere.transform.position;
		m_linePoints[2] = m_drawSphere.transform.position;
		m_linePoints[3] = m_slingTiePoint2.transform.position;

		Vector.DrawLine3D( m_line );

		// Destination starts as the arrow position mirrored through the origin and scaled by
		// (distance + 1); the control point sits halfway between arrow and destination in x, and
		// angle/10 above the destination in y.
		Vector3 point0 = this.transform.position * -( m_Dist + 1.0f );
		Vector3 point1 = new Vector3( this.transform.position.x + ( point0.x - this.transform.position.x ) / 2.0f, 
		                             point0.y + angle / 10.0f, 0.0f );
		
		// Destination y is then replaced by -angle/15 and x is shifted 3 left; if it is still
		// above the control point, it is moved to 5 below it.
		point0.y = -angle / 15.0f;
		point0.x -= 3.0f;
		
		if( point0.y > point1.y )
			point0.y = point1.y - 5.0f;

		// Samples 100 curve points and resamples them into steps of 0.5 units.
		getQuadBezierPoints( this.transform.position, point1, point0, 100, 0.5f );

		// At the full radius of 1.2 this gives a force of 4.8.
		m_force = m_Dist * 4.0f;
	}

	private float angleInDegreeBetween( Vector3 point1, Vector3 point2 )
	{
		// Mirrors both y values about 320, then picks the arctangent quadrant from where point2
		// lies relative to point1.
		point1.y = 320.0f - point1.y;
		point2.y = 320.0f - point2.y;
		
		float xDiff = point1.x-point2.x;
		float yDiff = point1.y - point2.y;
		
		float yxDiff = yDiff / xDiff;
		
		float angle = Mathf.PI / 2.0f + Mathf.Atan( yxDiff );
		
		if( point2.x <= point1.x )
		{
			if( point2.y >= point1.y )
				angle = Mathf.PI * 2.0f + Mathf.Atan( yxDiff );
			else
				angle = Mathf.Atan( yxDiff );
		}
		else
		{
			angle = Mathf.PI + Mathf.Atan( yxDiff );
		}
		
		// Takes off 90° from the chosen angle, negates the result and converts it to degrees.
		return - ( angle - Mathf.PI / 2.0f ) * Mathf.Rad2Deg;
	}	

	void getQuadBezierPoints( Vector3 origin, Vector3 control, Vector3 destination, int segments, float xPixels )
	{
		// Returns the previous path's points to the pool before building a new one.
		while( m_bezierPoints.Count > 0 )
		{
			m_freeBezierPoints.Add( m_bezierPoints[0] );
			m_bezierPoints.RemoveAt( 0 );
		}

		m_bezierPoints2.Clear();

		// t runs from 0 to (segments-1)/segments through the quadratic Bezier formula; z is set to
		// 0 and the exact destination is added afterwards.
		float t = 0.0f;
		for( int i = 0; i < segments; i++ )
		{
			float x = Mathf.Pow( ( 1.0f - t ), 2 ) * origin.x + 2.0f * ( 1.0f - t ) * t * control.x + ( t * t ) * destination.x;
			float y = Mathf.Pow( ( 1.0f - t ), 2 ) * origin.y + 2.0f * ( 1.0f - t ) * t * control.y + ( t * t ) * destination.y;

			Vector3 point = ( Vector3 )m_freeBezierPoints[0];
			m_freeBezierPoints.RemoveAt( 0 );

			point.x = x;
			point.y = y;
			point.z = 0.0f;

			m_bezierPoints2.Add( point );

			t += ( 1.0f / segments );
		}

		Vector3 dest = ( Vector3 )m_freeBezierPoints[0];
		m_freeBezierPoints.RemoveAt( 0 );
		dest.x = destination.x;
		dest.y = destination.y;
		dest.z = destination.z;

		m_bezierPoints2.Add( dest );
		m_bezierPoints.Add( m_bezierPoints2[0] );

		// Walks from the last emitted point toward each sample in fixed steps; for example,
		// distance 1.2 with step 0.5 emits points at 0.5 and 1.0, then stops because 0.5/1.2*3 >
		// 1. Samples closer than one step are skipped and returned to the pool.
		for( int i = 1; i < m_bezierPoints2.Count; i++ )
		{
			Vector3 val = ( Vector3 )m_bezierPoints[m_bezierPoints.Count - 1];
			Vector3 val2 = ( Vector3 )m_bezierPoints2[i];

			float deltaX = val2.x - val.x;
			float deltaY = val2.y - val.y;
			float distance = Mathf.Sqrt( Mathf.Pow( ( deltaX ), 2 ) + Mathf.Pow( ( deltaY ), 2 ) );
			float stepX = xPixels;
			if( distance > stepX )
			{
				int stepCount = 1;
				do
				{
					Vector3 newVal = Vector3.zero;
					newVal.x = val.x + (deltaX / distance * stepX);
					newVal.y = val.y + (deltaY / distance * stepX);
					stepCount++;
					m_bezierPoints.Add( newVal );
					val = newVal;
				}
				while( ( ( stepX / distance ) * stepCount ) <= 1 );
			}
			else
			{
				m_freeBezierPoints.Add( val2 );
			}
		}

		// Always ends the path at the exact destination.
		m_bezierPoints.Add( m_bezierPoints2[m_bezierPoints2.Count - 1] );
		m_bezierPoints2.Clear();
	}

	private void TouchUpAt( Vector3 position )
	{
		if( !m_bGrabbed )
			return;

		// The release distance from the tie point multiplies the speed together with m_force.
		m_forceMultiplier = Vector3.Distance( this.transform.position, m_slingTiePoint1.transform.position );
		
		m_boxCollider.size = m_colliderSize;
		m_bMoveOnPath = true;

		Vector.ZeroPointsInLine( m_line );
		Vector.DrawLine3D( m_line );
		m_bGrabbed = false;
		m_bReleased = true;

		// Replacement is scheduled 2 s after release whatever the flight does; BallThrown is
		// reported at release.
		Invoke( "AskToCreateNewAfterRelease", 2.0f );
		GameObject.FindGameObjectWithTag( "GameController" ).GetComponent<GameController>().BallThrown();
	}

	private void TouchCanceled( Vector3 position )
	{
		// A cancelled touch fires the arrow exactly like a release.
		TouchUpAt( position );
	}

	public void SetDisplayOnly( bool bDisplayOnly )
	{
		m_bDisplayOnly = bDisplayOnly;

		// Creates the band line only once, on the first switch out of display-only mode.
		if( !m_bDisplayOnly && m_line == null )
		{
			VectorManager.useDrawLine3D = true;
			Color color = new Color( 0.5f, 0.25f, 0.75f );
			m_line = new VectorLine( "MyLine", m_linePoints, null, 2.0f );
			Vector.SetColor( m_line, color );

			m_linePoints[0] = m_slingTiePoint1.transform.position;
			m_linePoints[1] = m_drawSphere.transform.position;
			m_linePoints[2] = m_drawSphere.transform.position;
			m_linePoints[3] = m_slingTiePoint2.transform.position;
			
			Vector.DrawLine3D( m_line );
		}
	}

	/// <summary>
	/// Target of the 2 s timer started in TouchUpAt.
	/// </summary>
	private void AskToCreateNewAfterRelease()
	{
		m_focusObj = null;
		Destroy ( this.gameObject );
		GameObject.FindGameObjectWithTag( "GameController" ).GetComponent<GameController>().CurrentSlingBallDied();
		GameObject.FindGameObjectWithTag( "GameController" ).GetComponent<GameController>().CreateNewSlingBall();
	}

	/// <summary>
	/// Used by the bounds check and StopMoving; unlike the timed path, it also reports BallThrown.
	/// </summary>
	private void AskToCreateNew()
	{
		m_bReleased = true;
		GameObject.FindGameObjectWithTag( "GameController" ).GetComponent<GameController>().BallThrown();
		m_focusObj = null;
		// Destroy takes effect at the end of the frame, so the controller calls below still run on
		// this object.
		Destroy ( this.gameObject );
		GameObject.FindGameObjectWithTag( "GameController" ).GetComponent<GameController>().CurrentSlingBallDied();
		GameObject.FindGameObjectWithTag( "GameController" ).GetComponent<GameController>().CreateNewSlingBall();
	}
	
	void OnCollisionEnter( Collision collision )
	{
		// Every collision is reported, whatever was hit.
		GameObject.FindGameObjectWithTag( "GameController" ).GetComponent<GameController>().SlingHitToSomething();
	}
	
	void OnDestroy()
	{
		m_line = null;
	}

	public void StopMoving()
	{
		m_bMoveOnPath = false;
		// Stops the flight at once; removal and replacement follow 0.4 s later.
		Invoke( "AskToCreateNew", 0.4f );
	}
}
