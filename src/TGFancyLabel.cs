using UnityEngine;

/// <summary>
/// Shows a number on the TextMesh of its object.
/// </summary>
public class TGFancyLabel : MonoBehaviour {

	public void SetNumber(int number)
	{
		GetComponent<TextMesh>().text = number.ToString();
	}
}
