using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scenes by its commands and returns what they printed; each test starts
// from the state that it needs.
public abstract class Scene {
	protected Scene() {
		Time.timeScale = 1;
		Globals.gameStatus = Globals.GameStatus.Playing;
		Globals.autoShoot = Globals.isShiftDirectionChanging = Globals.createNewRoadNotification = false;
		Globals.selectedCameraView = Globals.CameraViews.Normal;
		Input.acceleration = Vector3.zero;
		Globals.accelerometerForwardSpeed = 0;
	}

	protected static string Run(params string[] lines) {
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try {
			foreach (string line in lines) Host.Do(line);
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static GameObject Ship { get { return Host.ship; } }
}
