/*
 * Shows one named image from a texture atlas by setting the material's main texture offset and
 * scale from the rectangle that BackWork reports.
 */
using UnityEngine;

public class SpriteSheet : MonoBehaviour {
	public Material material;
	public string atlasFilePath;
	public string imageFileName;

	private Vector2 offset;
	private Vector2 size;
	private Vector2 textureAtlasSize;
	private Vector2 convertedSize;
	private Vector2 convertedOffset;
    public float scaleDownFactor = 1.0f;
	// Use this for initialization
	void Start () {
		if(imageFileName.Length>0) {
			doWork();
		}
	
	}

	public void doWork() {
		createOffsetsAndSizes();
		// Writes sharedMaterial, so every renderer using this material shows the same crop.
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", convertedOffset);
		renderer.sharedMaterial.SetTextureScale ("_MainTex", convertedSize);
	}

	private void createOffsetsAndSizes() {
		BackWork backWork = GameObject.Find ("BackWork").GetComponent<BackWork>();
		textureAtlasSize = backWork.GetMetaDataFor(atlasFilePath);
		Rect rect = backWork.GetRectFor(imageFileName, atlasFilePath);
		offset = new Vector2 (rect.x, rect.y);
		size = new Vector2 (rect.width, rect.height);
        // At factor 1 this gives one world unit per 100 pixels, so a 256-pixel-wide image gets an
        // x scale of 2.56.
        transform.localScale = new Vector3(size.x / (scaleDownFactor * 100.0f), size.y / (scaleDownFactor * 100.0f), transform.localScale.z);

		convertedSize = new Vector2 (size.x/textureAtlasSize.x, size.y/textureAtlasSize.y);
		// The y offset is flipped, treating rect y as counted from the atlas top: with a 1024-high
		// atlas, y = 0 and height 256 give 1 - 0 - 0.25 = 0.75.
		convertedOffset = new Vector2 (offset.x/textureAtlasSize.x, 1.0f - offset.y/textureAtlasSize.y - convertedSize.y);
	}
}
