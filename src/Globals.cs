using UnityEngine;

/// <summary>
/// State that the scenes and scripts of the game share.
/// </summary>
public static class Globals {

	public enum GameStatus { Playing, Pause, FinishLine, Crashing, GameOver }
	public static GameStatus gameStatus = GameStatus.Playing;

	//lives, one HUD texture each from live_0 to live_4
	public static int defaultLives = 4;
	public static int sessionLives = defaultLives;

	public static bool autoShoot;
	public static int autoShootForMaxSeconds = 5;
	public static bool isShiftDirectionChanging;

	//obstacle speed above which a crash is instant
	public static float explotionMagnitude = 30;

	public static bool showMessagesWindow;
	public static string gameMessage;
	private static string[] negativeMessages = { "Ouch!", "Watch out!", "That hurt!", "Careful, pilot!" };
	private static System.Random random = new System.Random();

	public static string getRandomNegativeMessages() {
		return negativeMessages[random.Next(negativeMessages.Length)];
	}

	//speed values set by the ship controller
	public static float accelerometerForwardSpeed;
	public static Vector3 accelDirection;
	public static int speed;

	public enum CameraViews { Normal, Top, Close }
	public static CameraViews selectedCameraView = CameraViews.Normal;

	public class CameraPosition {
		public float CameraRotationX, CameraOffsetY, CameraOffsetZ;

		public CameraPosition(float rotationX, float offsetY, float offsetZ) {
			CameraRotationX = rotationX;
			CameraOffsetY = offsetY;
			CameraOffsetZ = offsetZ;
		}
	}

	//in the order of CameraViews
	public static CameraPosition[] cameraPositions = {
		new CameraPosition(24, 20, 20),
		new CameraPosition(60, 40, 10),
		new CameraPosition(15, 8, 12)
	};

	public static bool createNewRoadNotification;
	public static bool loaded;

	public class Spaceship {
		public int Speed, TurnForce, RotateForce;

		public Spaceship(int speed, int turnForce, int rotateForce) {
			Speed = speed;
			TurnForce = turnForce;
			RotateForce = rotateForce;
		}
	}

	//in the order of UISpaceshipSelector.spaceshipNames
	public static Spaceship[] spaceships = {
		new Spaceship(8, 6, 5),
		new Spaceship(5, 4, 3),
		new Spaceship(6, 8, 7)
	};

	public enum SpaceShips { Submachiner, Bomber, Protecter }
	public static SpaceShips selectedSpaceship = SpaceShips.Submachiner;
}
