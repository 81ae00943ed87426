// Stand-in for the FingerGestures toolbox, which no registry serves: the base of TBTap and
// TBLongPress, and the finger-down event that MoveToFinger listens to.
using UnityEngine;

/// <summary>Raises OnFingerDown when the first finger, or the left mouse button, goes down.</summary>
public class FingerGestures : MonoBehaviour
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);

	public static event FingerDownEventHandler OnFingerDown;

	void Update()
	{
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
			RaiseFingerDown(0, Input.GetTouch(0).position);
		else if (Input.GetMouseButtonDown(0))
			RaiseFingerDown(0, Input.mousePosition);
	}

	static void RaiseFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		if (OnFingerDown != null)
			OnFingerDown(fingerIndex, fingerPos);
	}
}

public class TBComponent : MonoBehaviour
{
	public delegate void EventHandler<T>(T source) where T : TBComponent;

	/// <summary>A message sent to the component's object, by method name.</summary>
	public class Message
	{
		public string methodName;

		public Message(string methodName) { this.methodName = methodName; }
	}

	public int FingerIndex { get; protected set; }

	public Vector2 FingerPos { get; protected set; }

	/// <summary>Sends the message with this component as its argument.</summary>
	protected void Send(Message msg)
	{
		gameObject.SendMessage(msg.methodName, this);
	}
}
