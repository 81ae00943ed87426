/*
 * Runs a rating dialog that can also show a few featured apps taken from the scene's TGCustomAds
 * list. Start builds a placeholder slot per app view, then CheckAndUpdateApps either hides the app
 * panel or fills the slots from a shuffled copy of the ads list. Update then handles input each
 * frame: Escape closes the screen, and taps or clicks are raycast onto objects tagged "Button". On
 * release, an app slot opens its link, while Cancel, Quit and Review close the screen or the
 * application. The lists m_appInfos and m_allButtonImages are indexed in step with m_AppGOs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RatingScreenController : MonoBehaviour {

	public RatingScreenFeaturedApp[] m_AppGOs;
	public GameObject m_cancelButton;
	public GameObject m_quitButton;
	public GameObject m_reviewButton;
	public GameObject m_appUX;
	public GameObject m_dialogUX;

	private TGCustomAds m_customAds = null;

	private ArrayList m_allButtonImages = new ArrayList ();
	private ArrayList m_appInfos = new ArrayList ();
	/// <summary>
	/// Set once Escape schedules the close, so later frames neither schedule it again nor handle
	/// touches.
	/// </summary>
	private bool m_bDestoyed = false;

	/// <summary>
	/// Holds the same entries as m_AppGOs in the same order, so a slot index here matches an index
	/// into m_AppGOs.
	/// </summary>
	private List<RatingScreenFeaturedApp> m_AppGOsRandom = new List<RatingScreenFeaturedApp>();

	public bool m_bRatingEnabled = true;

	// Use this for initialization
	void Start () {

		// Without the review button, Quit and Cancel are placed one unit left and right of this
		// object's x.
		if (!m_bRatingEnabled) {
			m_reviewButton.SetActive(false);
			m_quitButton.transform.position = new Vector3(transform.position.x-1,m_quitButton.transform.position.y,m_quitButton.transform.position.z);
			m_cancelButton.transform.position = new Vector3(transform.position.x+1,m_cancelButton.transform.position.y,m_cancelButton.transform.position.z);
		}

		GameObject cAds = GameObject.FindGameObjectWithTag ("TGCustomAds");
		m_customAds = (cAds == null ? null : cAds.GetComponent<TGCustomAds>());

		for(int index=0; index<m_AppGOs.Length;++index) {
			RatingScreenFeaturedApp appGo = m_AppGOs[index];
			m_AppGOsRandom.Add(appGo);
		}
		// Each slot starts blank, with a default TGApp whose m_applink is null, so tapping an
		// unfilled slot opens nothing.
		for(int index=0;index<m_AppGOsRandom.Count;++index) {
			RatingScreenFeaturedApp appGo = m_AppGOsRandom[index];
			appGo.m_appTitle.text = string.Empty;
			appGo.m_appDescription.text = string.Empty;
			m_allButtonImages.Add(0);
			TGApp ap = new TGApp();
			m_appInfos.Add(ap);
		}

		CheckAndUpdateApps ();
	}

	private void CheckAndUpdateApps(){
		// With no ad source, no apps or no app views, the app panel is hidden and the dialog moves
		// up 3.5 units into the freed space.
		if (m_customAds == null || m_customAds.m_appsWithIcon.Count == 0 || m_AppGOs.Length == 0) {
			m_appUX.SetActive(false);
			m_dialogUX.transform.position = new Vector3(m_dialogUX.transform.position.x,m_dialogUX.transform.position.y+3.5f,m_dialogUX.transform.position.z);
		} else {
			ArrayList appsList = new ArrayList();
			for (int i=0; i<m_customAds.m_appsWithIcon.Count; ++i) {
				appsList.Add(m_customAds.m_appsWithIcon[i]);
			}

			ArrayList appsListRandom = new ArrayList();
			// Shuffles by repeatedly moving a randomly chosen entry to the new list, which leaves
			// appsList empty.
			while(appsList.Count>0) {
				int index = TGUnityUtilities.RandomNumber(0,appsList.Count-1);
				appsListRandom.Add(appsList[index]);
				appsList.RemoveAt(index);
			}

			// Only the smaller count is filled, e.g. 5 apps and 3 views fill 3 slots.
			int maxLength = (m_customAds.m_appsWithIcon.Count > m_AppGOsRandom.Count ? m_AppGOsRandom.Count : m_customAds.m_appsWithIcon.Count);

			// The counter is raised before the bound check, so the first app goes into slot 0 and
			// the loop stops at maxLength.
			int counter = -1;
			for (int index=0; index<appsListRandom.Count; ++index) {
				TGApp customApp = (TGApp)appsListRandom[index];

				counter++;
				if(counter>=maxLength) {
					break;
				}
				RatingScreenFeaturedApp featuredappGo = m_AppGOsRandom[counter];
				if(customApp.m_imageTexture2D!=null) {
					// Creating new material so we don't mess up the other material.
					Material newsharedMat = new Material(featuredappGo.m_image.renderer.material);
					featuredappGo.m_image.renderer.material = newsharedMat;

					featuredappGo.m_image.renderer.material.mainTexture = customApp.m_imageTexture2D;
					m_allButtonImages [counter] = 1;
				} else {
					featuredappGo.m_image.renderer.material.mainTexture = null;
					m_allButtonImages[counter] = 0;
				}

				string appTitle = customApp.m_title;
				// Titles over 22 characters are cut to 20 and given "..": a 30-character title
				// becomes 22 characters, while one of exactly 22 stays whole.
				if (appTitle.Length > 22) {
					appTitle = appTitle.Remove (20, appTitle.Length - 20);
					appTitle += "..";
				}
				string appDescription = customApp.m_description;
				// Descriptions follow the same rule with 33 and 31, so a shortened one is 33
				// characters long.
				if (appDescription.Length > 33) {
					appDescription = appDescription.Remove (31, appDescription.Length - 31);
					appDescription += "..";
				}

				featuredappGo.m_appTitle.text = appTitle;
				featuredappGo.m_appDescription.text = appDescription;

				// Keeps the app at the slot index so TouchUpAt can find its link from the tapped
				// view.
				m_appInfos [counter] = customApp;
			}
		}
	}

	/// <summary>
	/// Resumes any game or menu controller found by tag before the object is destroyed 0.1 seconds
	/// later.
	/// </summary>
	private void DestroyScreen() {

		GameObject gameController = GameObject.FindGameObjectWithTag ("GameController");
		if (gameController) {
			gameController.GetComponent<GameController>().ContinueFromPausedState();
		}
		
		GameObject menuController = GameObject.FindGameObjectWithTag ("MenuController");
		if (menuController) {
			menuController.GetComponent<MenuController>().ContinueFromPausedState();
		}

		GameObject.Destroy(gameObject, 0.1f);

	}

	// Update is called once per frame
	void Update () {

		if (m_bDestoyed) {
			return;
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {
			m_bDestoyed = true;
			// The close runs after 0.1 seconds, and DestroyScreen adds another 0.1 seconds before
			// the object goes away.
			Invoke("DestroyScreen",0.1f);
			return;
		}

		HandleTouchActions ();

	}

	private void HandleTouchActions() {
		// On the mobile platforms listed, only the first touch is read; elsewhere the left mouse
		// button is used, with no cancel case.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) {
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					TouchDownAt(Input.GetTouch(0).position);
				}
			}
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					TouchUpAt(Input.GetTouch(0).position);
				}
			}
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Canceled) {
					TouchCanceled(Input.GetTouch(0).position);
				}
			}
		} else {
			if (Input.GetMouseButtonDown(0))
			{
				TouchDownAt(Input.mousePosition);
			}
			if (Input.GetMouseButtonUp(0))
			{
				TouchUpAt(Input.mousePosition);
			}
		}
	}

	private void TouchDownAt(Vector3 position) {
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit, 1000)) {
			// Anything tagged "Button" is expected to carry a ButtonState.
			if(hit.transform.tag=="Button") {
				ButtonState hitBS = hit.transform.GetComponent<ButtonState>();
				hitBS.TouchDown();
			}
		}
	}
	
	private void TouchUpAt(Vector3 position) {
		
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit, 1000)) {
			if(hit.transform.tag=="Button") {
				ButtonState hitBS = hit.transform.GetComponent<ButtonState>();
				// A release only acts on a button that was marked pressed by an earlier touch
				// down.
				if(hitBS.m_bPressed) {

					for (int index =0; index < m_AppGOs.Length; ++index) {
						// The tapped object is matched to an app slot by name, and that index
						// reads m_appInfos.
						if(m_AppGOs[index].gameObject.name == hit.transform.name) {
							TGApp appInfo=(TGApp)m_appInfos[index];
							
							if(appInfo.m_applink != null) {
								string url = appInfo.m_applink;
								Utilities.OpenURL (url);
							}
							
							break;
						}
					}
					
					if(hit.transform.name == "CancelButton") {

						GameObject gameController = GameObject.FindGameObjectWithTag ("GameController");
						if (gameController) {
							gameController.GetComponent<GameController>().ContinueFromPausedState();
						}

						GameObject menuController = GameObject.FindGameObjectWithTag ("MenuController");
						if (menuController) {
							menuController.GetComponent<MenuController>().ContinueFromPausedState();
						}
						GameObject.DestroyObject(gameObject,0.1f);
						// Returning here, as the Quit and Review branches also do, skips the
						// release of every button below.
						return;
					}
					
					if(hit.transform.name == "QuitButton") {
						Application.Quit ();
						return;
					}
							
					if(hit.transform.name == "ReviewButton") {
						
						GameObject gameController = GameObject.FindGameObjectWithTag ("GameController");
						if (gameController) {
							gameController.GetComponent<GameController>().ContinueFromPausedState();
						}
						
						GameObject menuController = GameObject.FindGameObjectWithTag ("MenuController");
						if (menuController) {
							menuController.GetComponent<MenuController>().ContinueFromPausedState();
						}

						GameObject.DestroyObject(gameObject,0.1f);

						// The rating page is opened after the screen has resumed the controllers
						// and queued its own destruction.
						Utilities.GotoRating();
						return;
					}
					

				}
			}
		}
		
		// Every release that does not return early, whether or not it hit a button, calls TouchUp
		// on every ButtonState tagged "Button".
		GameObject[] allButtonsGameObjects = GameObject.FindGameObjectsWithTag("Button");
		for (int gameObjectIndex=0; gameObjectIndex<allButtonsGameObjects.Length; ++gameObjectIndex) {
			
			ButtonState bState = allButtonsGameObjects[gameObjectIndex].GetComponent<ButtonState>();
			
			if(bState!=null) {
				bState.TouchUp();
			}
		}
		
	}
	
	/// <summary>
	/// A cancelled touch only releases all buttons and never triggers a button's action.
	/// </summary>
	private void TouchCanceled(Vector3 position) {
		
		GameObject[] allButtonsGameObjects = GameObject.FindGameObjectsWithTag("Button");
		for (int gameObjectIndex=0; gameObjectIndex<allButtonsGameObjects.Length; ++gameObjectIndex) {
			
			ButtonState bState = allButtonsGameObjects[gameObjectIndex].GetComponent<ButtonState>();
			
			if(bState!=null) {
				bState.TouchUp();
			}
		}
		
	}

}
