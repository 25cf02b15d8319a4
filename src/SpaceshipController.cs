/*
 * Moves the player ship with physics forces and keeps a camera behind it. Update refreshes the
 * camera preset and catches Space presses. FixedUpdate is skipped while paused; otherwise it adds
 * forces from either a smoothed accelerometer or the keyboard, and in keyboard mode it forwards a
 * caught press to the Player object's ShootBullet. Accelerometer mode also writes thrust and speed
 * into Globals for Player.
 */
using UnityEngine;
using Vectrosity;

public class SpaceshipController : MonoBehaviour {
	public bool DebugMode = false;

	public GameObject player;
	public float forwardAcceleratedSpeed;
	public float backwardAcceleratedSpeed;
	/// <summary>
	/// Smoothed accelerometer reading, seeded in Start so the first Lerp does not begin at zero.
	/// </summary>
	private Vector3 accel;

	public bool limitsImposed;
	public Transform spaceshipCameraTransform;
	public Transform spaceshipTransform;

	public float DebugVelocity = 10;
	public bool UseKeyboard = true;
	public float speed = 40;
	public float handling = 100;
	public float rotation = 20;
	private float minAcceleratedSpeed = 10;
	private float maxAcceleratedSpeed = 300;
	/// <summary>
	/// With a 0.02 s fixed step, each physics step moves accel a tenth of the way to the new
	/// reading.
	/// </summary>
	private float filter = 5f;
	/// <summary>
	/// Applied twice to the lateral force, multiplying it by nine.
	/// </summary>
	private float handlingMultiplier = 3;

	public float minRoll = -50;
	public float maxRoll = 50;
	public float roll = 10;

	public float cameraRotationX = 24.0f;
	public float cameraOffsetY = 20.0f;
	public float cameraOffsetZ = 20.0f;

	public bool enableEngineOnEffect;
	// A Space press read in Update, kept for the next physics step.
	private bool shootPressed;

	void Start()
	{
		accel = Input.acceleration;
	}

	void Update () {
		setupCamera();
		if(Input.GetKeyDown(KeyCode.Space) && Globals.gameStatus != Globals.GameStatus.Pause) {
			shootPressed = true;
		}
	}

	/// <summary>
	/// This event controls the car movement speed, this event runs on a fixed frame rate, this means that if for
	/// example the event is invoked 30 times per second, the movement speed will be faster that 60 times per second,
	/// for that reason it is recommended to run this controls
	/// </summary>
	void FixedUpdate ()
	{ 	
		if(Globals.gameStatus == Globals.GameStatus.Pause) return;

		if(enableEngineOnEffect) {
			TurnOnEgineEffect();
		}

		// The camera is also placed here, in physics time, at the current offsets.
		Vector3 cameraPosition = new Vector3(transform.position.x, transform.position.y + cameraOffsetY, transform.position.z - cameraOffsetZ);
		spaceshipCameraTransform.position=cameraPosition;
		spaceshipCameraTransform.localRotation=Quaternion.Euler(cameraRotationX,0,0);

		
		if(DebugMode) {
			Vector3 dir = Vector3.zero;
			dir.z += DebugVelocity;

			spaceshipTransform.rigidbody.AddRelativeForce(dir * speed);
		} else {
			if(!UseKeyboard) {
				Vector3 dir = Vector3.zero;

				accel = Vector3.Lerp(accel, Input.acceleration, filter * Time.deltaTime);

				// With roll 10 and accel.x 0.3 the z angle is -30; accel.x 0.6 gives -60, which is
				// clamped to -50.
				spaceshipTransform.eulerAngles = new Vector3(
					spaceshipTransform.eulerAngles.x, 
					spaceshipTransform.eulerAngles.y, 
					Mathf.Clamp(-accel.x * roll * roll, minRoll, maxRoll));

				// Example: accel.x 0.1 with handling 100 gives 0.1*100*3*3 = 90.
				dir.x = accel.x*handling * handlingMultiplier; dir.x *= handlingMultiplier;
				Globals.accelDirection = dir;
				// Tilting the top down gives forward thrust: accel.z -0.5 gives 1.0, so with speed
				// 40 dir.z is 40, which the tiers below double to 80.
				float zAxisValue = accel.z * -2.0f;
				dir.z = speed * zAxisValue;
				
				if(limitsImposed) {
					// Thrust boost tiers: 40–65 ×2, above 65 up to 80 ×5, above 80 ×6.
					if(dir.z >= 40 && dir.z <= 65) {
						dir.z *=2;
					} else if (dir.z > 65 && dir.z <= 80) {
						dir.z *=5;
					} else if(dir.z > 80) {
						dir.z *=6;
					} 
				}

				// Scaled by the step here, then by speed again when the force is added.
				dir *= Time.deltaTime;

				// Player's ShootBullet multiplies this by bulletSpeed, and uses 1000 instead when
				// either value is 0.2 or less.
				Globals.accelerometerForwardSpeed = dir.z;
				Globals.speed = (int)spaceshipTransform.rigidbody.velocity.z;

				spaceshipTransform.rigidbody.AddRelativeForce(dir * speed);
			} else {

				// In keyboard mode, roll follows sideways velocity instead of tilt.
				spaceshipTransform.eulerAngles = new Vector3(
					spaceshipTransform.eulerAngles.x, 
					spaceshipTransform.eulerAngles.y, 
					Mathf.Clamp(-spaceshipTransform.rigidbody.velocity.x * Time.deltaTime * roll * 5, minRoll, maxRoll));

				//Keyboard controls that move the spaceship in different directions, instead of using the accelerometer
				if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) {
					spaceshipTransform.rigidbody.AddForce(Vector3.left * 	speed);
				}
				if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {
					spaceshipTransform.rigidbody.AddForce(Vector3.right * speed);
				}
				if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) {
					// Grows by itself times the step while the key is held, going 10, 10.2, 10.404
					// at 0.02 s; once past maxAcceleratedSpeed, the force is that cap alone.
					forwardAcceleratedSpeed += forwardAcceleratedSpeed * Time.deltaTime;

					if(forwardAcceleratedSpeed <= maxAcceleratedSpeed) {
						spaceshipTransform.rigidbody.AddForce(Vector3.forward * (speed + forwardAcceleratedSpeed));
					} else {
						spaceshipTransform.rigidbody.AddForce(Vector3.forward * maxAcceleratedSpeed);
					}
					
				}
				else {
					// Releasing the key restarts the ramp at minAcceleratedSpeed.
					forwardAcceleratedSpeed = minAcceleratedSpeed;
				}
				if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) {
					backwardAcceleratedSpeed += backwardAcceleratedSpeed * Time.deltaTime;

					if(backwardAcceleratedSpeed <= maxAcceleratedSpeed) {
						spaceshipTransform.rigidbody.AddForce(Vector3.back * (speed + backwardAcceleratedSpeed));
					} else {
						spaceshipTransform.rigidbody.AddForce(Vector3.back * maxAcceleratedSpeed);
					}
				} 
				else {
					backwardAcceleratedSpeed = minAcceleratedSpeed;
				}

				if(shootPressed) {
					shootPressed = false;
					// SendMessage reaches Player's private ShootBullet, which refuses to fire
					// while the status is GameOver or Crashing.
					GameObject.Find("Spaceship_player").SendMessage("ShootBullet");
				}
			}
		}
	}

	/// <summary>
	/// Pushes up below height 10 and down from 15, holding the ship in that band.
	/// </summary>
	private void TurnOnEgineEffect() {
		if(spaceshipTransform.position.y <= 10) {
			spaceshipTransform.rigidbody.AddForce(Vector3.up * 100);
			Time.timeScale = 1;
		} else if(spaceshipTransform.position.y >= 15) {
			spaceshipTransform.rigidbody.AddForce(Vector3.down * 100);
		}
	}

	/// <summary>
	/// Copies the Globals.cameraPositions preset for the selected view (Normal 0, Top 1, Close 2),
	/// then places the camera.
	/// </summary>
	void setupCamera() {
		
		if(Globals.selectedCameraView == Globals.CameraViews.Normal) {

			cameraRotationX = Globals.cameraPositions[0].CameraRotationX;
			cameraOffsetY = Globals.cameraPositions[0].CameraOffsetY;
			cameraOffsetZ = Globals.cameraPositions[0].CameraOffsetZ;
		}
		
		else if (Globals.selectedCameraView == Globals.CameraViews.Top) {

			cameraRotationX = Globals.cameraPositions[1].CameraRotationX;
			cameraOffsetY = Globals.cameraPositions[1].CameraOffsetY;
			cameraOffsetZ = Globals.cameraPositions[1].CameraOffsetZ;
		} 
		
		else if (Globals.selectedCameraView == Globals.CameraViews.Close) {

			cameraRotationX = Globals.cameraPositions[2].CameraRotationX;
			cameraOffsetY = Globals.cameraPositions[2].CameraOffsetY;
			cameraOffsetZ = Globals.cameraPositions[2].CameraOffsetZ;
		}
		
		Vector3 cameraPosition = new Vector3(transform.position.x, transform.position.y + cameraOffsetY, transform.position.z - cameraOffsetZ);
		spaceshipCameraTransform.position=cameraPosition;
		spaceshipCameraTransform.localRotation=Quaternion.Euler(cameraRotationX,0,0);
	}
}
