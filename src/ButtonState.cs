using UnityEngine;

/// <summary>
/// A button's pressed state; m_texture1 is its released look and m_texture2 its pressed look.
/// </summary>
public class ButtonState : MonoBehaviour {

	public bool			m_bPressed	= false;
	public Texture2D	m_texture1	= null;
	public Texture2D	m_texture2	= null;

	public void TouchDown()
	{
		m_bPressed	= true;

		renderer.material.mainTexture	= m_texture2;
	}

	public void TouchUp()
	{
		m_bPressed	= false;

		renderer.material.mainTexture	= m_texture1;
	}
}
