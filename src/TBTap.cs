using System;
using UnityEngine;

/// <summary>
/// Sends messages when a tap gesture is performed
/// </summary>
[AddComponentMenu( "FingerGestures/Toolbox/Tap" ) ]
public class TBTap : TBComponent
{
	public int tapCount = 1;
	public Message message = new Message( "OnTap" );

	public event EventHandler<TBTap> OnTap;

	/// <summary>
	/// Returns false, with no event or message, when the tap count differs from tapCount; finger
	/// data is only overwritten on a match.
	/// </summary>
	public bool RaiseTap( int fingerIndex, Vector2 fingerPos, int tapCount )
	{
		if( tapCount != this.tapCount )
			return false;

		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		// notify event subscribers
		if( OnTap != null )
			OnTap( this );

		Send( message );

		return true;
	}
}
