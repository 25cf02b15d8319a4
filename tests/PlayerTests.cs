/*
 * Checks, through host commands, what the play scene does on shooting, jumping, auto-fire, life
 * penalties, crashes, shield, barriers and ramp. Tests send command lines through Run and read the
 * text it returns, GUI.drawn, scene counts and Globals. Each test starts from a freshly loaded
 * scene after one frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : Scene {
	/// <summary>
	/// Screen points have their origin at the top left, so on the 800 by 600 screen these click the
	/// bottom right and bottom left. The key is the PlayerPrefs flag that the shield test sets to
	/// purchased.
	/// </summary>
	const string shoot = "click 720 480", jump = "click 40 480", shieldFlag = "com.jalvoria.forceField";

	public PlayerTests() {
		Host.LoadPlay();
		Run("run 1");
	}

	static int Bullets() { return GameObject.scene.Count(o => o.name == "SpaceshipBullet(Clone)"); }

	[Fact]
	public void HudShowsTheLivesTextureOfTheCurrentLives() {
		Assert.Contains("label LIVES", GUI.drawn);
		Assert.Contains("texture live_4", GUI.drawn);
		Run("collide Mine", "run 1");
		Assert.Contains("texture live_3", GUI.drawn);
	}

	[Fact]
	public void ShootButtonLaunchesABulletRemovedAfterTwoSeconds() {
		Assert.Contains("sound ShootSound", Run(shoot));
		GameObject bullet = GameObject.Find("SpaceshipBullet(Clone)");
		// Expected velocity is 1000 × 0.02 = 20 along z.
		Assert.Equal(1000 * Host.step, bullet.rigidbody.velocity.z, 3);
		// 101 frames of 0.02 s carry game time past the two-second destroy.
		Assert.Contains("destroyed SpaceshipBullet(Clone)", Run("run 101"));
		Assert.Equal(0, Bullets());
	}

	[Fact]
	public void BulletImpulseScalesWithTiltSpeedAboveTheFallback() {
		Globals.accelerometerForwardSpeed = 10;
		Run(shoot);
		// 0.2 × 10 × 0.02 = 0.04.
		Assert.Equal(0.2f * 10 * Host.step, GameObject.Find("SpaceshipBullet(Clone)").rigidbody.velocity.z, 4);
	}

	[Fact]
	public void SpaceKeyShoots() {
		Assert.Contains("sound ShootSound", Run("press Space", "run 1"));
		Assert.Equal(1, Bullets());
	}

	[Theory]
	[InlineData(Globals.GameStatus.Crashing)]
	[InlineData(Globals.GameStatus.GameOver)]
	public void NoShotWhileCrashingOrGameOver(Globals.GameStatus status) {
		Globals.gameStatus = status;
		// Every way to shoot is tried in the same batch.
		Run(shoot, "press Space", "autofire", "run 1");
		Assert.Equal(0, Bullets());
	}

	[Fact]
	public void JumpNeedsARoadContactAndUsesItUp() {
		Assert.DoesNotContain("JumpSound", Run(jump));
		Assert.Contains("sound JumpSound", Run("collide Floor", jump));
		// 6000 × 0.02 = 120 upward.
		Assert.Equal(6000 * Host.step, Ship.rigidbody.velocity.y, 3);
		Assert.DoesNotContain("JumpSound", Run(jump));
	}

	[Fact]
	public void AutoFireShootsEachShootFrequencyUntilTheMaximumCount() {
		Globals.autoShootForMaxSeconds = 2;
		// 2.6 s of play first, then 0.5 s of auto-fire with a two-second limit.
		Run("run 130", "autofire", "run 25");
		Assert.InRange(Bullets(), 4, 6);
		// Switched on partway through play, it still runs the full count.
		Run("run 70");
		// 1.9 s after switching on, auto-fire still runs; by 2.9 s it has stopped.
		Assert.True(Globals.autoShoot);
		Run("run 50");
		Assert.False(Globals.autoShoot);
	}

	[Fact]
	public void PenaltyCostsALifeWithShakeSoundAndMessageOnCollisionOnly() {
		string output = Run("collide Mine");
		Assert.Equal(3, Globals.sessionLives);
		Assert.Contains("sound CrashSound", output);
		Assert.NotNull(Ship.GetComponent<iTween>());
		Assert.True(Globals.showMessagesWindow);
		Run("trigger Bullet");
		Assert.Equal(2, Globals.sessionLives);
		Assert.False(Globals.showMessagesWindow);
	}

	[Fact]
	public void SlowObstacleCostsOneLifeAndFastOneCrashesBackAtStartHeight() {
		Run("collide Obstacle 10");
		Assert.Equal(3, Globals.sessionLives);
		Assert.Equal(Globals.GameStatus.Playing, Globals.gameStatus);
		// Raised so that the crash's return to height 12 shows.
		Ship.transform.position = new Vector3(0, 40, 0);
		Run("collide Obstacle 100");
		Assert.Equal(0, Globals.sessionLives);
		Assert.Equal(Globals.GameStatus.Crashing, Globals.gameStatus);
		Assert.Equal(12, Ship.transform.position.y);
	}

	[Fact]
	public void LivesStopAtZeroAndTheShipIsRemovedFiveSecondsAfterTheLast() {
		// Five penalties from four lives stop at zero.
		Run("collide Mine", "collide Defense", "collide Fuel", "collide Alien", "collide Mine");
		Assert.Equal(0, Globals.sessionLives);
		Assert.Equal(Globals.GameStatus.Crashing, Globals.gameStatus);
		// 245 frames make 4.9 s; 10 more make 5.1 s.
		Assert.DoesNotContain("destroyed Spaceship_player", Run("run 245"));
		Assert.Contains("destroyed Spaceship_player", Run("run 10"));
	}

	[Fact]
	public void ShieldIsOffUnpaidAndWhenPurchasedBlocksBulletsOnly() {
		Run("trigger Bullet");
		Assert.False(Ship.GetComponent<Player>().forceField.activeSelf);
		Assert.Equal(3, Globals.sessionLives);
		PlayerPrefs.SetString(shieldFlag, "purchased");
		// The finally resets the flag, because PlayerPrefs is static and outlives this test.
		try {
			Host.LoadPlay();
			// The reload reads the flag. A bullet as trigger or as collision then leaves all four
			// lives.
			Run("run 1", "trigger Bullet", "collide Bullet");
			Assert.True(Ship.GetComponent<Player>().forceField.activeSelf);
			Assert.Equal(4, Globals.sessionLives);
			Run("collide Mine");
			Assert.Equal(3, Globals.sessionLives);
		} finally {
			PlayerPrefs.SetString(shieldFlag, "");
		}
	}

	[Fact]
	public void BarrierPushesAwayFromItsSideNoneAtEqualXAndRampPushesUp() {
		string output = Run("stay LeftBarrier");
		Assert.Contains("animation LeftSparkAnimation", output);
		Assert.Contains("sound CrashSound", output);
		Assert.True(Ship.rigidbody.velocity.x > 0);
		Assert.Contains("animation RightSparkAnimation", Run("stay RightBarrier", "stay RightBarrier"));
		Assert.True(Ship.rigidbody.velocity.x < 0);
		Ship.rigidbody.velocity = Vector3.zero;
		// With the barrier at the ship's x, neither side pushes, so no sound plays.
		GameObject.Find("LeftBarrier").transform.position = Ship.transform.position;
		Assert.DoesNotContain("sound", Run("stay LeftBarrier"));
		Run("stay Ramp");
		// 500 × 0.02 = 10 upward, after the velocity was zeroed.
		Assert.Equal(new Vector3(0, 500 * Host.step, 0), Ship.rigidbody.velocity);
	}

	[Fact]
	public void BottomSparksFinishLineAndShiftSoundPlayInUpdate() {
		Ship.transform.position = new Vector3(0, 5, 0);
		Assert.Contains("animation BottomSparkAnimation", Run("run 1"));
		Assert.Contains("animation FinishLine", Run("status FinishLine", "run 1"));
		Assert.Contains("sound ShiftSound", Run("shift", "run 1"));
		Assert.False(Globals.isShiftDirectionChanging);
		// Asserted one frame after ShiftSound began; its clip lasts 1 s.
		Assert.DoesNotContain("ShiftSound", Run("shift", "run 1"));
		Assert.True(Globals.isShiftDirectionChanging);
	}
}
