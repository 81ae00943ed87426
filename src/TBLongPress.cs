using System;
using UnityEngine;

/// <summary>
/// Sends messages when a long press gesture is performed
/// </summary>
[AddComponentMenu( "FingerGestures/Toolbox/LongPress" ) ]
public class TBLongPress : TBComponent
{
	public Message message = new Message( "OnLongPress" );

	public event EventHandler<TBLongPress> OnLongPress;

	/// <summary>
	/// Finger data is stored before notifying, so event handlers and message receivers can read
	/// FingerIndex and FingerPos. Always reports the press as handled.
	/// </summary>
	public bool RaiseLongPress( int fingerIndex, Vector2 fingerPos )
	{
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		// notify event subscribers
		if( OnLongPress != null )
			OnLongPress( this );

		Send( message );

		return true;
	}
}
