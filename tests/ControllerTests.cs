/*
 * Drives the play scene's ship through host commands and checks what the controller does to
 * velocity, rotation, camera, time scale and Globals. Each test starts from a freshly loaded scene
 * after one frame, and values are read after whole frames of Host.step seconds.
 */
using System;
using UnityEngine;
using Xunit;

public class ControllerTests : Scene {
	public ControllerTests() {
		Host.LoadPlay();
		Run("run 1");
	}

	static float Forward() { return Host.ship.rigidbody.velocity.z; }

	[Fact]
	public void KeyboardMovesSidewaysAndForwardThrustGrowsWhileHeldAndIsCapped() {
		Run("hold A", "run 1");
		Assert.True(Ship.rigidbody.velocity.x < 0);
		Run("release A", "hold W", "run 1");
		float first = Forward();
		Run("run 1");
		// The second frame's gain must exceed the whole first frame's velocity, so thrust grows
		// while W is held.
		Assert.True(Forward() - first > first);
		Run("run 300");
		float before = Forward();
		Run("run 1");
		// Past the cap, each frame adds exactly 300 × 0.02 = 6 to forward velocity.
		Assert.Equal(300 * Host.step, Forward() - before, 3);
	}

	[Fact]
	public void TiltRollsAndPushesSidewaysAndForwardSettingGlobals() {
		Run("mode tilt", "tilt 0.5 0 -0.5", "run 1");
		Assert.True(Ship.transform.eulerAngles.z < 0);
		Assert.True(Ship.rigidbody.velocity.x > 0 && Forward() > 0);
		Assert.True(Globals.accelDirection.x > 0 && Globals.accelerometerForwardSpeed > 0);
		Run("run 20");
		int speed = (int)Forward();
		Run("run 1");
		Assert.True(speed > 0);
		Assert.Equal(speed, Globals.speed);
	}

	[Theory]
	[InlineData(false, -0.625f, 50)]
	[InlineData(true, -0.625f, 100)]
	[InlineData(true, -0.9f, 360)]
	[InlineData(true, -1.25f, 600)]
	public void ThrustTiersApplyOnlyWithLimitsImposed(bool limits, float tilt, float thrust) {
		// Set before the reload, which keeps Input.acceleration.
		Input.acceleration = new Vector3(0, 0, tilt);
		Host.LoadPlay();
		Run("mode tilt", "limits " + (limits ? "on" : "off"), "run 1");
		// For example, a tier of 100 gives 100 × 0.02 = 2.
		Assert.Equal(thrust * Host.step, Globals.accelerometerForwardSpeed, 3);
	}

	[Fact]
	public void DebugModeThrustsAtAFixedRateAndNothingMovesWhilePaused() {
		Run("mode debug", "run 1");
		// 10 × 40 × 0.02 = 8 after one frame.
		Assert.Equal(10 * 40 * Host.step, Forward(), 3);
		Run("status Pause", "hold D", "run 5");
		Assert.Equal(new Vector3(0, 0, 10 * 40 * Host.step), Ship.rigidbody.velocity);
	}

	[Theory]
	[InlineData(8, 1)]
	[InlineData(12, 0)]
	[InlineData(20, -1)]
	public void EngineEffectHoversBetweenTenAndFifteen(float height, int push) {
		// Halves deltaTime to 0.01. A push up is expected to restore scale 1.
		Time.timeScale = 0.5f;
		Ship.transform.position = new Vector3(0, height, 0);
		Run("engine on", "run 1");
		Assert.Equal(push, Math.Sign(Ship.rigidbody.velocity.y));
		Assert.Equal(push == 1 ? 1 : 0.5f, Time.timeScale);
	}

	[Theory]
	[InlineData("Normal", 24, 20, 20)]
	[InlineData("Top", 60, 40, 10)]
	[InlineData("Close", 15, 8, 12)]
	public void CameraFollowsAtTheOffsetsOfTheSelectedView(string view, float rotationX, float offsetY, float offsetZ) {
		Run("hold W", "view " + view, "run 3");
		Vector3 ship = Ship.transform.position, camera = Camera.main.transform.position;
		// For example, Top puts the camera 40 above and 10 behind the ship.
		Assert.Equal(new Vector3(ship.x, ship.y + offsetY, ship.z - offsetZ), camera);
		Assert.Equal(rotationX, Camera.main.transform.eulerAngles.x);
	}
}
