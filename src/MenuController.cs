using UnityEngine;

/// <summary>
/// Controller of the menu level: the back or menu key pauses it and opens the rating screen.
/// </summary>
public class MenuController : MonoBehaviour {

	public GameObject	m_ratingScreenPrefab	= null;

	private bool		m_bPause				= false;

	void Update ()
	{
		if(m_bPause)
		{
			return;
		}

		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			m_bPause	= true;

			Instantiate(m_ratingScreenPrefab, m_ratingScreenPrefab.transform.position, m_ratingScreenPrefab.transform.rotation);
		}
	}

	public void ContinueFromPausedState()
	{
		m_bPause	= false;
	}
}
