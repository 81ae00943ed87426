/*
 * Holds the data of one advertised app, including its links, loaded textures and a numeric id that
 * defaults to -1.
 */
using UnityEngine;

public class TGApp {

	public string m_pid;
	public string m_title;
	public string m_description;
	public string m_imageLink;
	public string m_applink;
	public string m_packagename;
	
	public Texture2D m_imageTexture2D = null;
	public string m_FullScreenAdImageLink;

	public Texture2D m_fullScreenImageTexture2D = null;

	public int m_pidNumber = -1;
	
}
