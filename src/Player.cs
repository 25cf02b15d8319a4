using UnityEngine;

/// <summary>
/// Player ship behaviour: lives HUD, shoot and jump buttons, timed auto-fire, collision penalties
/// and the optional shield.
/// </summary>
public class Player : MonoBehaviour {


	/// <summary>
	/// Initializes the GUI elements.
	/// </summary>
	public GUIStyle playerGUIStyle;
	public GUIStyle playerShootBtnStyle;
	public GUIStyle playerJumpBtnStyle;
	private Vector3 originalPosition;

	//live elements
	public Texture2D live_0;
	public Texture2D live_1;
	public Texture2D live_2;
	public Texture2D live_3;
	public Texture2D live_4;

	/// <summary>
	/// Initializes objects that reference the spaceship
	/// </summary>
	public GameObject SpaceshipBullet;
	public GameObject spaceshipCamera;
	

	/// <summary>
	/// Indicates the bullet speed
	/// </summary>
	public float bulletSpeed = 0.2f;


	/// <summary>
	/// Sound that will be heard when an object collision happen
	/// </summary>
	public AudioSource crashSound;
	public AudioSource shootSound;
	public AudioSource jumpSound;
	public AudioSource shiftSound;

	/// <summary>
	/// Objects that will be activated if the shield powerup has been purchased
	/// </summary>
	public GameObject forceField;
	private bool forceFieldEnable;

	/// <summary>
	/// Defines the jump power
	/// </summary>
	float JUMP_FORCE = 6000;
	private bool isTouchingGround;

	/// <summary>
	/// Indicates the acceleration of shooting
	/// </summary>
	public float shootFrequency = 0.1f;
	private float lastShoot;
	private float trackAutoShootTime;
	private int autoShooterElapseSeconds;

	void Start () {
		// Keeps the start position, read back when a fast obstacle crashes the ship.
		originalPosition = this.transform.position;

		Globals.sessionLives = Globals.defaultLives;

		// The shield stays on for the whole session once the stored flag reads "purchased"; it
		// only blocks lives lost to bullets.
		if(PlayerPrefs.GetString("com.jalvoria.forceField") == "purchased") {

			forceField.SetActive(true);
			forceFieldEnable = true;
		}
	}


	void Update() {

		if(Globals.gameStatus == Globals.GameStatus.FinishLine) {
			animation.Play("FinishLine");
		}

		addSparkWhenLimitsAreHit();

		// Counts whole seconds of auto-fire, held at zero while it is off; when the count reaches
		// Globals.autoShootForMaxSeconds, auto-fire turns off and all three trackers reset to
		// zero.
		if (!Globals.autoShoot) {
			trackAutoShootTime = Time.time;
			autoShooterElapseSeconds = 0;
		} else if (Time.time  - trackAutoShootTime >= 1) {
			autoShooterElapseSeconds++;
			trackAutoShootTime = Time.time;

			// Equality test, so a maximum of zero or below is never reached and auto-fire is never
			// switched off here.
			if(Globals.autoShootForMaxSeconds == autoShooterElapseSeconds) {
				Globals.autoShoot = false;
				lastShoot = trackAutoShootTime = autoShooterElapseSeconds = 0;
			}
		}
		
		// Throttles auto-fire to at most one bullet per shootFrequency seconds, for example 10 per
		// second at 0.1.
		if (Globals.autoShoot && Time.time - lastShoot >= shootFrequency) {
			lastShoot = Time.time;
			ShootBullet();
		}

		//This cheks if there is a shift direction is happening
		if(Globals.isShiftDirectionChanging) {
			// The flag is cleared only when playback starts, so a shift that arrives while the
			// sound plays stays pending until it ends.
			if(!shiftSound.isPlaying) {
				shiftSound.Play();
				Globals.isShiftDirectionChanging = false;
			}
		}
	}

	private void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Bullet") {
			decrementLifes(other.gameObject, false);
		}
	}

	private void addSparkWhenLimitsAreHit() {
		if (this.transform.position.y <= 5) {
			this.animation.Play("BottomSparkAnimation");
		}
	}

	/// <summary>
	/// This detects all the collisions with objects set in the level, this event is triggered once
	/// </summary>
	/// <param name="collision">The collision with the object that the player is colliding with.</param>
	private void OnCollisionEnter(Collision collision) {
		//Collision with ground, enables ground touch to make jump
		if (collision.gameObject.tag == "Road") {
			isTouchingGround = true;
		}

		//Code for destroying spaceship against barriers
		if(collision.gameObject.name == "Obstacle") {

			// Only a fast-moving obstacle ends the run at once; a slow one falls through to the
			// normal single-life penalty below.
			if(collision.collider.rigidbody.velocity.magnitude > Globals.explotionMagnitude) {
				iTween.ShakePosition(spaceshipCamera, new Vector3(2, 1, 2), 5);
				crashSound.Play();	
				Globals.gameStatus = Globals.GameStatus.Crashing;
				Globals.sessionLives = 0;

				// Puts the ship back at its start height.
				this.transform.position = new Vector3(this.transform.position.x, originalPosition.y, this.transform.position.z);
			}
		}
		// Runs for every collision, not only obstacles; decrementLifes filters by name and tag
		// itself.
		decrementLifes(collision.gameObject, true);
	}

	private void OnCollisionStay(Collision collisionInfo) {
		
		//Pushes the spaceship away from barriers
		if(collisionInfo.gameObject.name.Contains("Barrier")) {
			
			// The push goes away from whichever side the barrier is on; an exactly equal x gets no
			// push.
			if(collisionInfo.gameObject.transform.position.x < gameObject.transform.position.x) {
				crashSound.Play();
				animation.Play("LeftSparkAnimation");
				rigidbody.AddForce(Vector3.right * 500);
			} else if (collisionInfo.gameObject.transform.position.x > gameObject.transform.position.x) {
				crashSound.Play();
				animation.Play("RightSparkAnimation");
				rigidbody.AddForce(Vector3.left * 500);
			}

		}
		
		//Prevents barrier lower than ground
		if(collisionInfo.gameObject.name == "Ramp") {
			rigidbody.AddForce(Vector3.up * 500);
		}
	}
	
	private void decrementLifes(GameObject gameObject, bool showMessages) {

		// With the shield active, bullets cost nothing, but mines, obstacles and the other penalty
		// tags still do.
		if(gameObject.tag == "Bullet" && forceFieldEnable) {
			return;
		}

		//This prop has penalty for the player
		if(gameObject.name == "Obstacle" || gameObject.tag == "Bullet" || 
		   gameObject.tag == "Mine" || gameObject.tag == "Defense" ||
		   gameObject.tag == "Fuel" || gameObject.tag == "Alien")
		{

			//This prevent lifes to be -1
			if(Globals.sessionLives > 0) {
				// Restores normal speed in case a ramp left the game in slow motion.
				Time.timeScale = 1;
				iTween.ShakePosition(this.gameObject, new Vector3(0.4f, 0.3f, 0.4f), 0.2f);
				crashSound.Play();

				Debug.Log("Vibration enabled: " + PlayerPrefs.GetInt("vibrationEnabled"));

				Globals.sessionLives--;
				// Trigger hits from bullets pass false, so they cost a life without showing the
				// message window.
				Globals.showMessagesWindow = showMessages;
				Globals.gameMessage = Globals.getRandomNegativeMessages();
				
				if(Globals.sessionLives == 0) {
					Globals.gameStatus = Globals.GameStatus.Crashing;
					iTween.ShakePosition(spaceshipCamera, new Vector3(2, 1, 2), 5);
					// The ship object is removed five seconds after the last life, leaving time
					// for the crash shake.
					Destroy(this.gameObject, 5.0f);
				} 
				
			}

		}
	}
	
	private void OnGUI() {
		// Every size is a fraction of the screen so the HUD scales with resolution.
		float boxSize = Screen.width * 0.3f;
		float livesDimension = Screen.height * 0.25f;
		float buttonShootSize = Screen.height * 0.25f * 0.5f;
		float padding = Screen.height * 0.001f;
		
		GUI.Label(new Rect(boxSize * 1.7f,  padding * 10, buttonShootSize, buttonShootSize), 
		          new GUIContent("LIVES"), playerGUIStyle);

		if(GUI.Button(new Rect( Screen.width - buttonShootSize * 1.5f, Screen.height * 0.75f , buttonShootSize, buttonShootSize), 
		              string.Empty,
		              playerShootBtnStyle))
		{
			ShootBullet();
		}

		if(GUI.Button(new Rect(0 + padding * 10, Screen.height * 0.75f , buttonShootSize, buttonShootSize), 
		              string.Empty,
		              playerJumpBtnStyle))
		{
			// Jump needs ground contact; the flag is set again only by a collision with the "Road"
			// tag.
			if(isTouchingGround) {
				isTouchingGround = false;
				this.gameObject.rigidbody.AddForce(Vector3.up * JUMP_FORCE);
				jumpSound.Play();
			}
		}

		// Draws nothing for lives above 4 or below 0.
		switch(Globals.sessionLives) {
			case 4:
				GUI.DrawTexture(new Rect(boxSize * 2 + buttonShootSize * 1.2f, padding * 10, livesDimension, livesDimension * 0.18f), live_4);
				break;
			case 3:
				GUI.DrawTexture(new Rect(boxSize * 2 + buttonShootSize * 1.2f, padding * 10, livesDimension, livesDimension * 0.18f), live_3);
				break;
			case 2:
				GUI.DrawTexture(new Rect(boxSize * 2 + buttonShootSize * 1.2f, padding * 10, livesDimension, livesDimension * 0.18f), live_2);
				break;
			case 1:
				GUI.DrawTexture(new Rect(boxSize * 2 + buttonShootSize * 1.2f, padding * 10, livesDimension, livesDimension * 0.18f), live_1);
				break;
			case 0:
				GUI.DrawTexture(new Rect(boxSize * 2 + buttonShootSize * 1.2f, padding * 10, livesDimension, livesDimension * 0.18f), live_0);
				break;
		}
	}
	
	private void ShootBullet() {
		
		// No bullets while crashing or after game over, including auto-fire and keyboard shots.
		if(Globals.gameStatus == Globals.GameStatus.GameOver || Globals.gameStatus == Globals.GameStatus.Crashing) {
			return;
		}

		// Clones the template bullet at its own pose; the template itself is never launched.
		GameObject bullet = (GameObject)Instantiate(SpaceshipBullet, SpaceshipBullet.transform.position, SpaceshipBullet.transform.rotation);	
		bullet.SetActive(true);
		bullet.rigidbody.isKinematic = false;
		shootSound.Play();

		bullet.transform.localScale  = new Vector3(0.12f, 0.12f, 0.12f);
		float forwardImpulseValue = bulletSpeed * Globals.accelerometerForwardSpeed;

		// At low tilt speed the scaled impulse would be too weak, so a fixed 1000 is used; for
		// example 0.2 × 0.5 = 0.1 falls back to 1000.
		if (forwardImpulseValue <= 0.2f || Globals.accelerometerForwardSpeed <= 0.2f) {
			forwardImpulseValue = 1000;
		}

		bullet.rigidbody.AddForce(Vector3.forward * forwardImpulseValue);
		// Each bullet is removed after two seconds whether or not it hits anything.
		Destroy(bullet, 2);

	}
}
