/*
 * Moves the object to each FingerGestures finger-down position while enabled, placed at the
 * object's current depth from the main camera.
 */
using UnityEngine;

public class MoveToFinger : MonoBehaviour
{
	void OnEnable()
	{
		FingerGestures.OnFingerDown += OnFingerDown;
	}
	
	void OnDisable()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
	}
	
	void OnFingerDown( int fingerIndex, Vector2 fingerPos )
	{
		// move this object to finger position
		transform.position = GetWorldPos( fingerPos );
	}
	
	Vector3 GetWorldPos( Vector2 screenPos )
	{
		Camera cam = Camera.main;
		return cam.ScreenToWorldPoint( new Vector3( screenPos.x, screenPos.y, Mathf.Abs( transform.position.z - cam.transform.position.z ) ) );
	}
}
