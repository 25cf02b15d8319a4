/*
 * Tests selection-scene clicks. Clicking a base should light only its projector and show its name
 * window. Next should then play the sound, set the ship and status, and load a level after thirty
 * steps. Also checks the arrow and menu buttons.
 */
using UnityEngine;
using Xunit;

public class SelectionTests : Scene {
	const string next = "click 600 400";

	public SelectionTests() {
		Host.LoadSelection();
	}

	[Theory]
	[InlineData(200, 0, "The Submachiner", Globals.SpaceShips.Submachiner)]
	[InlineData(400, 1, "The Bomber", Globals.SpaceShips.Bomber)]
	[InlineData(600, 2, "The Protecter", Globals.SpaceShips.Protecter)]
	public void EachBaseLightsItsProjectorAndNextPlaysItsShip(int x, int index, string name, Globals.SpaceShips ship) {
		// The ship and Pause status are preset from the index, so Next must set both. For example,
		// index 2 gives (2+1)%3 = 0.
		Globals.selectedSpaceship = (Globals.SpaceShips)((index + 1) % 3);
		Globals.gameStatus = Globals.GameStatus.Pause;
		Run("click " + x + " 300");
		Projector[] projectors = { Host.selector.projector1, Host.selector.projector2, Host.selector.projector3 };
		for (int i = 0; i < 3; i++) Assert.Equal(i == index, projectors[i].enabled);
		Assert.Contains("window " + name, GUI.drawn);

		Assert.Contains("sound SelectSound", Run(next));
		Assert.Equal(ship, Globals.selectedSpaceship);
		Assert.Equal(Globals.GameStatus.Playing, Globals.gameStatus);
		Assert.True(Host.selector.loader.activeSelf);
		Assert.Equal("selection", Host.sceneName);
		// The scene stays "selection" until thirty steps have run. Loading level 3 then switches
		// it to "play".
		Assert.Contains("level 3", Run("run 30"));
		Assert.Equal("play", Host.sceneName);
	}

	[Fact]
	public void ArrowButtonReselectsFromTheLastHit() {
		// The arrow must not throw before any base has been hit.
		Assert.DoesNotContain("exception", Run("click 760 90"));
		Run("click 400 300");
		// The projector is disabled, so the arrow must re-enable it from the last hit.
		Host.selector.projector2.enabled = false;
		Assert.Contains("sound SelectSound", Run("click 760 90"));
		Assert.True(Host.selector.projector2.enabled);
		Assert.Contains("window The Bomber", GUI.drawn);
	}

	[Fact]
	public void MenuLoadsSceneZeroAfterTheSound() {
		// The menu click only starts the loader, and level 0 loads after thirty steps.
		Assert.DoesNotContain("level", Run("click 100 400"));
		Assert.True(Host.selector.loader.activeSelf);
		Assert.Contains("level 0", Run("run 30"));
	}
}
