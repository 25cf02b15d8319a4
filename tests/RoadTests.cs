/*
 * Tests for the play and selection scenes. Each RoadTests case starts from the base reset, loads
 * the play scene and runs one step. It then sends trigger, collide and inside commands and checks
 * the time scale, the game status, the new-road notification or the ship's velocity.
 */
using UnityEngine;
using Xunit;

public class RoadTests : Scene {
	public RoadTests() {
		Host.LoadPlay();
		Run("run 1");
	}

	[Fact]
	public void RampPushesThePlayerForwardAndUpInSlowMotion() {
		Run("trigger Ramp");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Ship.rigidbody.velocity.y > 0 && Ship.rigidbody.velocity.z > 2);
	}

	[Fact]
	public void LandingOnTheFloorRestoresTimeScale() {
		Run("trigger Ramp", "collide Floor");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RoadEndSetsGameOverOnlyOnFirstEntry() {
		Run("trigger RoadEnd");
		Assert.Equal(Globals.GameStatus.GameOver, Globals.gameStatus);
		// Resetting the status to Playing before entering again shows that the second entry no
		// longer sets GameOver.
		Run("status Playing", "trigger RoadEnd");
		Assert.Equal(Globals.GameStatus.Playing, Globals.gameStatus);
	}

	[Fact]
	public void RoadCreatorRaisesTheNotificationOnce() {
		Run("inside RoadCreator");
		Assert.True(Globals.createNewRoadNotification);
		// The flag is cleared by hand, so the next check shows that a second entry does not raise
		// it again.
		Globals.createNewRoadNotification = false;
		Run("inside RoadCreator");
		Assert.False(Globals.createNewRoadNotification);
	}

	[Fact]
	public void AnyTriggerPushesTheShipForward() {
		Run("trigger RoadCreator");
		Assert.Equal(100 * Host.step, Ship.rigidbody.velocity.z, 3);
	}
}

public class PreviewTests : Scene {
	[Fact]
	public void PreviewShipSpinsAtRotationVelocity() {
		Host.LoadSelection();
		Run("run 50");
		Assert.Equal(30f, GameObject.Find("SpaceShip_2").transform.eulerAngles.y, 2);
	}
}
