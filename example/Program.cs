// The host's part, which the engine plays in the game: builds the two scenes in code with the
// scripts of src/, runs the frames, feeds the typed input and reports contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the loaded scene's handles in static fields for commands and tests. LoadSelection or
/// LoadPlay must run before Do, because several commands and State dereference selector, ship or
/// controller.
/// </summary>
public static class Host {
	/// <summary>
	/// Each frame adds step × Time.timeScale to game time, so at scale 1 fifty frames make one game
	/// second, and at 0.5 a frame adds 0.01.
	/// </summary>
	public const float step = 0.02f;
	public static string sceneName;
	public static UISpaceshipSelector selector;
	public static GameObject ship;
	public static SpaceshipController controller;
	/// <summary>
	/// Components already sent Start. Each checks this set so Start reaches every component once,
	/// including components added mid-scene, on the first frame their object is active.
	/// </summary>
	static HashSet<Component> started = new HashSet<Component>();

	/// <summary>
	/// Empties the stubs' shared lists so nothing from the previous scene is resumed, destroyed or
	/// drawn. Time, Input.down, Input.acceleration, GUI.click and Globals keep their values. The
	/// new camera sits at the origin with no Collider.
	/// </summary>
	static void Clear(string name) {
		sceneName = name;
		GameObject.scene.Clear();
		UnityEngine.Object.pendingDestroys.Clear();
		MonoBehaviour.coroutines.Clear();
		started.Clear();
		GUI.drawn.Clear();
		Input.held.Clear();
		Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
	}

	/// <summary>
	/// Every object made here gets a 1x1x1 Collider, which Raycast needs to hit it and which
	/// Contact hands to the other side.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, string tag = "Untagged") {
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, z);
		o.AddComponent<Collider>();
		return o;
	}

	static AudioSource Sound(string name, float length) {
		AudioSource sound = new GameObject(name).AddComponent<AudioSource>();
		sound.clip.length = length;
		return sound;
	}

	public static void LoadSelection() {
		Clear("selection");
		selector = new GameObject("UI").AddComponent<UISpaceshipSelector>();
		selector.spaceAdventureSkin = new GUISkin();
		selector.spaceshipSelectorStyle = new GUIStyle();
		selector.projector1 = new GameObject("Projector_1").AddComponent<Projector>();
		selector.projector2 = new GameObject("Projector_2").AddComponent<Projector>();
		selector.projector3 = new GameObject("Projector_3").AddComponent<Projector>();
		selector.projector2.enabled = selector.projector3.enabled = false;
		selector.loader = new GameObject("Loader");
		selector.loader.AddComponent<GUITexture>();
		selector.selectSound = Sound("SelectSound", 0.5f);
		selector.barDecorator = new Texture2D { name = "bar" };
		selector.speed_pos = new Rect(10, 30, 200, 20);
		selector.turnSpeed_pos = new Rect(10, 60, 200, 20);
		selector.rotateSpeed_pos = new Rect(10, 90, 200, 20);
		selector.gameCamera = Camera.main;
		// Bases at screen points (200, 300), (400, 300) and (600, 300), 120 wide.
		for (int i = 1; i <= 3; i++) {
			// With the camera at the origin, a click at (400, 300) casts from (400, 300, 0) and
			// hits base 2 at z 10, whose box spans x 340 to 460.
			Make("SpaceShip_" + i + "_Base", 200 * i, 300, 10).GetComponent<Collider>().size = new Vector3(120, 120, 1);
			new GameObject("SpaceShip_" + i).AddComponent<SpaceshipSelector>();
		}
	}

	/// <summary>
	/// Builds the race scene around a ship at height 12 tagged Player. Player and controller share
	/// the camera object that Clear made.
	/// </summary>
	public static void LoadPlay() {
		Clear("play");
		GameObject camera = Camera.main.gameObject;
		ship = Make("Spaceship_player", 0, 12, 0, "Player");
		ship.AddComponent<Rigidbody>();
		ship.AddComponent<Animation>();
		Player player = ship.AddComponent<Player>();
		player.playerGUIStyle = player.playerShootBtnStyle = player.playerJumpBtnStyle = new GUIStyle();
		for (int i = 0; i <= 4; i++) {
			// Sets the public fields live_0 to live_4 by reflection. If one were missing or not
			// public, GetField would return null and the load would throw.
			typeof(Player).GetField("live_" + i).SetValue(player, new Texture2D { name = "live_" + i });
		}
		// The template is inactive and kinematic, so Frame neither moves it nor runs its scripts,
		// and Find and Raycast skip it. Instantiate copies the inactive flag, and MemberwiseClone
		// copies the Rigidbody's settings.
		player.SpaceshipBullet = Make("SpaceshipBullet", 0, 12, 2);
		player.SpaceshipBullet.AddComponent<Rigidbody>().isKinematic = true;
		player.SpaceshipBullet.SetActive(false);
		player.spaceshipCamera = camera;
		player.crashSound = Sound("CrashSound", 1);
		player.shootSound = Sound("ShootSound", 0.1f);
		player.jumpSound = Sound("JumpSound", 0.5f);
		player.shiftSound = Sound("ShiftSound", 1);
		player.forceField = new GameObject("ForceField");
		player.forceField.SetActive(false);
		controller = ship.AddComponent<SpaceshipController>();
		controller.player = ship;
		controller.spaceshipCameraTransform = camera.transform;
		controller.spaceshipTransform = ship.transform;
		controller.forwardAcceleratedSpeed = controller.backwardAcceleratedSpeed = 10;
		ship.AddComponent<SpaceshipCol>();
		Make("Floor", 0, 0, 50, "Road").AddComponent<RoadFloor>();
		Make("Ramp", 0, 1, 100).AddComponent<Ramp>();
		Make("RoadCreator", 0, 0, 200).AddComponent<RoadCreator>();
		Make("RoadEnd", 0, 0, 300).AddComponent<RoadJump>();
		// Of the contact targets made here, only the obstacle has a Rigidbody, so only it can take
		// Contact's speed argument. A speed given for any other target prints a
		// NullReferenceException.
		Make("Obstacle", 0, 12, 150).AddComponent<Rigidbody>();
		Make("LeftBarrier", -20, 12, 0);
		Make("RightBarrier", 20, 12, 0);
		foreach (string tag in new[] { "Bullet", "Mine", "Defense", "Fuel", "Alien" }) {
			Make(tag, 0, 12, 120, tag);
		}
	}

	// Runs a script's call as the engine does: an exception is printed and the run goes on.
	static void Try(Action action) {
		// GetBaseException unwraps the TargetInvocationException that reflective calls add, so the
		// script's own exception type is printed.
		try {
			action();
		} catch (Exception e) {
			Exception cause = e.GetBaseException();
			Console.WriteLine("exception " + cause.GetType().Name + ": " + cause.Message);
		}
	}

	static void Each(string method) {
		// The ToList snapshot lets scripts add or remove objects and components during a pass.
		// Anything added joins from the next pass, and inactive objects are skipped.
		foreach (Component component in GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components).ToList()) {
			// HashSet.Add returns false for a component already started, so Start is sent once.
			// Other methods are sent every pass, and Receive ignores components that lack the
			// method.
			if (method != "Start" || started.Add(component)) Try(() => component.Receive(method, null));
		}
	}

	public static void Frame() {
		Time.deltaTime = step * Time.timeScale;
		Time.time += Time.deltaTime;
		Each("Start");
		Each("FixedUpdate");
		// One explicit step per active, non-kinematic body; for example, velocity z 20 at scale 1
		// moves the body 0.4 along z.
		foreach (Rigidbody body in GameObject.scene.Where(o => o.activeSelf).Select(o => o.rigidbody).Where(b => b != null && !b.isKinematic)) {
			body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
		}
		Each("Update");
		// Runs coroutines due by now. One that yields again is re-added by Resume, and the
		// snapshot stops it from running twice in a frame, even with a zero wait.
		foreach (var waiting in MonoBehaviour.coroutines.Where(c => c.time <= Time.time).ToList()) {
			MonoBehaviour.coroutines.Remove(waiting);
			Try(() => MonoBehaviour.Resume(waiting.routine));
		}
		// Cleared just before OnGUI so that after a frame, drawn holds only that frame's GUI,
		// which State and the tests read.
		GUI.drawn.Clear();
		Each("OnGUI");
		// Destroys run after all of the frame's scripts. Destroy(x, 5) at time t removes x at the
		// end of the first frame whose time reaches t + 5. Destroying an object already removed
		// prints nothing.
		foreach (var pending in UnityEngine.Object.pendingDestroys.Where(d => d.time <= Time.time).ToList()) {
			UnityEngine.Object.pendingDestroys.Remove(pending);
			if (pending.target is Component component) {
				component.gameObject.components.Remove(component);
			} else if (GameObject.scene.Remove((GameObject)pending.target)) {
				Console.WriteLine("destroyed " + pending.target.name);
			}
		}
		Input.down.Clear();
		GUI.click = null;
		// Only level 3 loads, into the play scene, after every pass of this frame. Any other
		// requested level is dropped.
		if (Application.levelToLoad == 3) LoadPlay();
		Application.levelToLoad = null;
	}

	// Sends a contact to both sides as the engine does, each side getting the other.
	static void Contact(string message, string name, float speed = 0) {
		// Find sees only active objects, so an inactive or removed target gives no contact.
		GameObject other = GameObject.Find(name);
		if (other == null || !GameObject.scene.Contains(ship)) {
			Console.WriteLine("no contact: the ship or " + name + " is not in the scene");
			return;
		}
		// For example, speed 100 gives the other side velocity (0, 0, -100).
		if (speed != 0) other.rigidbody.velocity = Vector3.back * speed;
		// A collision hands on the other side's object and collider, a trigger its collider.
		object Of(GameObject side) {
			Collider collider = side.GetComponent<Collider>();
			return message.StartsWith("OnCollision") ? new Collision { gameObject = side, collider = collider } : collider;
		}
		// The ship is told first. Each side runs in its own Try, so a failure on one side still
		// lets the other be told.
		Try(() => ship.SendMessage(message, Of(other)));
		Try(() => other.SendMessage(message, Of(ship)));
	}

	static void Press(KeyCode key, Vector3? click = null) {
		// The key is held and down for exactly one frame, then released even if an earlier hold
		// had added it.
		Input.held.Add(key);
		Input.down.Add(key);
		GUI.click = click;
		Frame();
		Input.held.Remove(key);
	}

	static float F(string text) { return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture); }

	public static void Do(string line) {
		// A missing argument or an unknown key or enum name throws inside Try and prints, so one
		// bad line never ends the input loop.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		Try(() => {
			switch (w[0]) {
				case "hold": Input.held.Add(Enum.Parse<KeyCode>(w[1])); break;
				case "release": Input.held.Remove(Enum.Parse<KeyCode>(w[1])); break;
				case "press": Press(Enum.Parse<KeyCode>(w[1])); break;
				case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
				case "click":
					Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0);
					Press(KeyCode.Mouse0, Input.mousePosition);
					break;
				case "collide": Contact("OnCollisionEnter", w[1], w.Length > 2 ? F(w[2]) : 0); break;
				case "stay": Contact("OnCollisionStay", w[1]); break;
				case "trigger": Contact("OnTriggerEnter", w[1]); break;
				case "inside": Contact("OnTriggerStay", w[1]); break;
				case "run": for (int i = int.Parse(w[1]); i > 0; i--) Frame(); break;
				case "mode":
					// Any word other than keyboard or debug, such as tilt, clears both flags.
					controller.UseKeyboard = w[1] == "keyboard";
					controller.DebugMode = w[1] == "debug";
					break;
				case "limits": controller.limitsImposed = w[1] == "on"; break;
				case "engine": controller.enableEngineOnEffect = w[1] == "on"; break;
				case "view": Globals.selectedCameraView = Enum.Parse<Globals.CameraViews>(w[1]); break;
				case "status": Globals.gameStatus = Enum.Parse<Globals.GameStatus>(w[1]); break;
				case "autofire": Globals.autoShoot = true; break;
				case "shift": Globals.isShiftDirectionChanging = true; break;
				case "state": State(); break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		});
	}

	/// <summary>
	/// In the play scene, bullets are counted by their clone name.
	/// </summary>
	static void State() {
		Console.WriteLine("scene " + sceneName + ", time " + Time.time.ToString("0.##") + ", time scale " + Time.timeScale + ", status " + Globals.gameStatus);
		if (sceneName == "selection") {
			Console.WriteLine("projectors " + selector.projector1.enabled + " " + selector.projector2.enabled + " " + selector.projector3.enabled
				+ ", loader shown " + selector.loader.activeSelf + ", ship " + Globals.selectedSpaceship);
		} else {
			Console.WriteLine("ship " + (GameObject.scene.Contains(ship) ? "at " + ship.transform.position + ", turned " + ship.transform.eulerAngles + ", velocity " + ship.rigidbody.velocity : "removed")
				+ ", camera at " + Camera.main.transform.position + ", turned " + Camera.main.transform.eulerAngles + ", lives " + Globals.sessionLives
				+ ", bullets " + GameObject.scene.Count(o => o.name == "SpaceshipBullet(Clone)"));
			Console.WriteLine("auto-fire " + Globals.autoShoot + ", shift pending " + Globals.isShiftDirectionChanging + ", new road " + Globals.createNewRoadNotification
				+ ", message " + (Globals.showMessagesWindow ? Globals.gameMessage : "none") + ", forward speed " + Globals.accelerometerForwardSpeed + ", speed " + Globals.speed);
		}
		Console.WriteLine("drew: " + string.Join(", ", GUI.drawn));
	}
}

class Program {
	/// <summary>
	/// Starts in the selection scene and runs one command per input line until input ends.
	/// </summary>
	static void Main() {
		Host.LoadSelection();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Host.Do(line);
		}
	}
}
