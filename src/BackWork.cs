using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads texture atlas descriptions (XML as texture packers write it: a root with the atlas's
/// width and height, one element per image with n, x, y, w and h in pixels, y from the top)
/// from Resources, once per atlas.
/// </summary>
public class BackWork : MonoBehaviour {

	private Dictionary<string, XmlElement> m_atlases = new Dictionary<string, XmlElement>();

	private XmlElement GetAtlas(string atlasFilePath)
	{
		XmlElement atlas;

		if(!m_atlases.TryGetValue(atlasFilePath, out atlas))
		{
			TextAsset asset	= (TextAsset) Resources.Load(atlasFilePath);

			XmlDocument doc	= new XmlDocument();
			doc.LoadXml(asset.text);

			atlas	= doc.DocumentElement;
			m_atlases[atlasFilePath]	= atlas;
		}

		return atlas;
	}

	private static float Number(XmlElement element, string attribute)
	{
		return float.Parse(element.GetAttribute(attribute), System.Globalization.CultureInfo.InvariantCulture);
	}

	public Vector2 GetMetaDataFor(string atlasFilePath)
	{
		XmlElement atlas	= GetAtlas(atlasFilePath);

		return new Vector2(Number(atlas, "width"), Number(atlas, "height"));
	}

	public Rect GetRectFor(string imageFileName, string atlasFilePath)
	{
		foreach(XmlNode node in GetAtlas(atlasFilePath).ChildNodes)
		{
			XmlElement image	= node as XmlElement;

			if(image != null && image.GetAttribute("n") == imageFileName)
			{
				return new Rect(Number(image, "x"), Number(image, "y"), Number(image, "w"), Number(image, "h"));
			}
		}

		Debug.Log("BackWork: no image " + imageFileName + " in " + atlasFilePath);

		return new Rect(0, 0, 0, 0);
	}
}
