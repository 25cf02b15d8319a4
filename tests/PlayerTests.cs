using UnityEngine;
using Xunit;

public class PlayerTests : Scene {
	public PlayerTests() {
		Host.LoadPlay();
		Run("run 1");
	}

	[Fact]
	public void SlowObstacleCostsOneLifeAndFastOneCrashesBackAtStartHeight() {
		Run("collide Obstacle 10");
		Assert.Equal(3, Globals.sessionLives);
		Assert.Equal(Globals.GameStatus.Playing, Globals.gameStatus);
		Ship.transform.position = new Vector3(0, 40, 0);
		Run("collide Obstacle 100");
		Assert.Equal(0, Globals.sessionLives);
		Assert.Equal(Globals.GameStatus.Crashing, Globals.gameStatus);
		Assert.Equal(12, Ship.transform.position.y);
	}
}
