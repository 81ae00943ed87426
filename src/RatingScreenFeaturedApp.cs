/*
 * Holds the title text, description text and image object that make up one featured app slot.
 */
using UnityEngine;

public class RatingScreenFeaturedApp : MonoBehaviour {

	public TextMesh m_appTitle;
	public TextMesh m_appDescription;
	public GameObject m_image;
}
