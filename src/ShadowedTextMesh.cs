/*
 * Keeps a front and a shadow text mesh showing the same string.
 */
using UnityEngine;

public class ShadowedTextMesh : MonoBehaviour {

    public TextMesh m_frontTextMesh;
    public TextMesh m_shadowTextMesh;

    public void SetText( string text ) {

        m_frontTextMesh.text = text;
        m_shadowTextMesh.text = text;
    }
}
