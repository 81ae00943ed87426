/*
 * Animates through several atlas images on one object. Start gives the object its own copy of the
 * material, then precomputes a UV offset and scale for every image name, in order, and shows the
 * first. Update, when enabled, picks the frame from elapsed time, while ChangeToImageIndex jumps
 * to a frame directly. Both share lastFrameIndex to skip writes when the frame has not changed.
 */
using UnityEngine;
using System.Collections;

public class SpriteSheetAnimation : MonoBehaviour {

	public Material material;
	public string atlasFilePath;
	public string[] imageFileName;
    public float scaleDownFactor = 1.0f;

	public bool enableAnimation;
	public int fps;

	private Vector2 offset;
	private Vector2 size;
	private Vector2 textureAtlasSize;

	ArrayList convertedSizes = new ArrayList();
	ArrayList convertedOffsets = new ArrayList();
	int lastFrameIndex = -1;

	// Use this for initialization
	void Start () {
		if(imageFileName.Length>0) {
         
			// After this copy, sharedMaterial refers to it, so the texture writes below affect
			// only this object.
			Material newMaterial = new Material(material);
			gameObject.renderer.material = newMaterial;		
			doWork();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(enableAnimation) {
			changeToNextImage();
		}
	}

	public void doWork() {
		createOffsetsAndSizes();
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", (Vector2)convertedOffsets[0]);
		renderer.sharedMaterial.SetTextureScale ("_MainTex", (Vector2)convertedSizes[0]);
	}

	private void createOffsetsAndSizes() {
		BackWork backWork = GameObject.Find ("BackWork").GetComponent<BackWork>();
		textureAtlasSize = backWork.GetMetaDataFor(atlasFilePath);

		for(int i = 0; i < imageFileName.Length; i++) {
			Rect rect = backWork.GetRectFor(imageFileName[i], atlasFilePath);
			offset = new Vector2 (rect.x, rect.y);
			size = new Vector2 (rect.width, rect.height);
            // Scales x and z, not y, and each pass overwrites it, so the last image's size
            // remains.
            transform.localScale = new Vector3(size.x / (scaleDownFactor * 100.0f), transform.localScale.y, size.y / (scaleDownFactor * 100.0f));

			Vector2 convertedSize = new Vector2 (size.x / textureAtlasSize.x, size.y / textureAtlasSize.y);
			Vector2 convertedOffset = new Vector2 (offset.x / textureAtlasSize.x, 1.0f - offset.y / textureAtlasSize.y - convertedSize.y);
		
			convertedSizes.Add(convertedSize);
			convertedOffsets.Add(convertedOffset);

		}
	}
	
	private void changeToNextImage() {
		// The frame comes from total game time: at fps 12 and 2.5 seconds, 30 % 4 images gives
		// frame 2.
		int frameNo = (int)(Time.time * fps);
		frameNo = frameNo % imageFileName.Length;
		if(lastFrameIndex == frameNo) {
			return;	// dont do anything as frame has been same
		}
		lastFrameIndex = frameNo;
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", (Vector2)convertedOffsets[frameNo]);
		renderer.sharedMaterial.SetTextureScale ("_MainTex", (Vector2)convertedSizes[frameNo]);
	}

	public void ChangeToImageIndex(int index) {
		if(lastFrameIndex == index) {
			return;	// dont do anything as frame has been same
		}
		lastFrameIndex = index;
		// The index must lie within 0 to imageFileName.Length - 1, or the ArrayList lookup throws.
		renderer.sharedMaterial.SetTextureOffset ("_MainTex", (Vector2)convertedOffsets[index]);
		renderer.sharedMaterial.SetTextureScale ("_MainTex", (Vector2)convertedSizes[index]);
	}
}
