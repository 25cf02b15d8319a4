/*
 * Runs the ship selection screen. Each Update casts a ray at the mouse; clicking a ship's base
 * collider makes that ship current and lights only its projector, and a GUI window shows its
 * stats. NEXT stores the choice in Globals, sets the status to Playing and loads scene 3 once the
 * select sound ends. MENU loads scene 0 the same way. While loading, the buttons are hidden and a
 * full-screen loader shows.
 */
using UnityEngine;
using System.Collections;

public class UISpaceshipSelector : MonoBehaviour {
	public GUISkin spaceAdventureSkin;
	public GUIStyle spaceshipSelectorStyle;
	public Projector projector1;
	public Projector projector2;
	public Projector projector3;
	
	/// <summary>
	/// Index 0 to 2, shared by spaceshipNames, Globals.spaceships and the three projectors.
	/// </summary>
	private int currentProjector;
	
	string[] spaceshipNames = { "The Submachiner", "The Bomber", "The Protecter" };
	
	public Rect spaceship_overview_pos;
	public Rect speed_pos;
	public Rect turnSpeed_pos;
	public Rect rotateSpeed_pos;

	public Camera gameCamera;
	public Ray ray;
	public RaycastHit hit = new RaycastHit();

	public GameObject loader;
	private bool loading;
	public AudioSource selectSound;
	public Texture barDecorator;

	string SelectedSpaceshipName {
		get { return spaceshipNames[currentProjector]; }
	}

	void Start () {
		//Prepare a texture that will act as loader, then disable the object
		Utils.setRectBasedOnPixelInset(loader.guiTexture, new Rect(0, 0, Screen.width, Screen.height));
		// Starts on the first ship with projector1 lit.
		currentProjector = 0;
		projector1.enabled = true;
		loader.SetActive(false);
	}
	
	void Update () {
		ShipSelecter ();
	}

	void OnGUI () {

		float boxSize = Screen.width * 0.3f;
		float livesDimension = Screen.height * 0.25f;
		float buttonDimensions = boxSize * 0.5f;
		float padding = Screen.height * 0.03f;
		
		// Once loading is set, no buttons are drawn, so a second press cannot start another load.
		if(!loading) {

			//Draw header
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height * 0.02f), barDecorator);

			//Draw footer
			GUI.DrawTexture(new Rect(
				0, 
				Screen.height - Screen.height * 0.011f,
				Screen.width, 
				Screen.height * 0.02f), barDecorator);

			// NEXT button
			if (GUI.Button(new Rect(Screen.width - (boxSize + padding), livesDimension * 2.5f, boxSize, livesDimension * 0.5f), 
			               new GUIContent("NEXT", "NEXT"), spaceAdventureSkin.GetStyle("button"))) {
				selectSound.Play();
				loading = true;
				// Status and selection are written now, before the coroutine waits out the sound
				// and loads scene 3.
				Globals.gameStatus = Globals.GameStatus.Playing;
				SetGamePlaySpaceShip();
				StartCoroutine(playSoundAndLoadScene(3));
			}

			if (GUI.Button (new Rect (Screen.width - 64, 64, 64, 64), ">") && hit.collider != null) {
				// Uses the last raycast hit; before any hit it does nothing.
				switch (hit.collider.name) {
					case "SpaceShip_1_Base":
						selectProjector (0);
						break;
					case "SpaceShip_2_Base":
						selectProjector (1);
						break;
					case "SpaceShip_3_Base":
						selectProjector (2);
						break;
				}
			}

			// MENU button
			if (GUI.Button(new Rect(padding, livesDimension * 2.5f, boxSize, livesDimension * 0.5f), 
			               new GUIContent("MENU", "MENU"), spaceAdventureSkin.GetStyle("button"))) {

				loading = true;
				// MENU returns to scene 0 after the select sound, without storing a selection.
				StartCoroutine(playSoundAndLoadScene(0));
			}

			// Window 1 is titled with the current ship's name and filled by
			// SpaceshipSelectorWindow.
			GUI.Window (1, new Rect (Screen.width / 2.1f - buttonDimensions, padding * 2, boxSize * 1.3f, livesDimension * 1.3f), SpaceshipSelectorWindow, SelectedSpaceshipName, spaceAdventureSkin.window);
		}

		// Globals.loaded is set on every GUI pass while no load is in progress.
		if(loading) {
			loader.SetActive(true);
		} else {
			Globals.loaded = true;
		}
	}
	
	void SpaceshipSelectorWindow(int windowID) {
		
		// Reads stats by currentProjector, so Globals.spaceships must hold at least three entries
		// in picker order.
		Globals.Spaceship currentSpaceship = Globals.spaceships[currentProjector];

		//Spaceship information displayed in the upper left part on the screen
		GUI.Label(speed_pos, string.Format ("Speed: \t{0}", currentSpaceship.Speed.ToString()), spaceshipSelectorStyle);
		GUI.Label(turnSpeed_pos, string.Format ("Handling: \t{0}", currentSpaceship.TurnForce.ToString()), spaceshipSelectorStyle);
		GUI.Label(rotateSpeed_pos, string.Format ("Rotation: \t{0}", currentSpaceship.RotateForce.ToString()), spaceshipSelectorStyle);
	}
	
	void SetGamePlaySpaceShip() {

		// Maps index 0, 1 and 2 to Submachiner, Bomber and Protecter; any other value leaves the
		// selection unchanged.
		if(currentProjector == 0) {

			Globals.selectedSpaceship = Globals.SpaceShips.Submachiner;
		} else if(currentProjector == 1) {

			Globals.selectedSpaceship = Globals.SpaceShips.Bomber;
		} else if(currentProjector == 2) {

			Globals.selectedSpaceship = Globals.SpaceShips.Protecter;
		}
	}

	void ShipSelecter () {
		// The ray and hit are kept in fields, and the '>' button in OnGUI reuses the last hit.
		ray = Camera.main.ScreenPointToRay (Input.mousePosition);

		// Only a left-click that hits a base collider changes the ship; hits on other colliders
		// are logged but ignored.
		if (Input.GetKeyDown (KeyCode.Mouse0) && Physics.Raycast (ray, out hit)) {
			Debug.Log (hit.collider.name);
			switch (hit.collider.name) {
				case "SpaceShip_1_Base":
					selectProjector (0);
					break;
				case "SpaceShip_2_Base":
					selectProjector (1);
					break;
				case "SpaceShip_3_Base":
					selectProjector (2);
					break;
			}
		}
	}


	//Perform the spaceship selection
	void selectProjector(int currentProjector) {

		selectSound.Play();
		this.currentProjector = currentProjector;
		// All three are turned off first so that exactly one stays lit.
		projector1.enabled = false;
		projector2.enabled = false;
		projector3.enabled = false;
		
		Projector[] projectors = { projector1, projector2, projector3 };
		projectors[currentProjector].enabled = true;
	}


	IEnumerator playSoundAndLoadScene(int scene) {

		selectSound.Play();
		// Waits for the clip's length so the sound finishes before the scene changes.
		yield return new WaitForSeconds(selectSound.clip.length);
		Application.LoadLevel(scene);
	}
}
