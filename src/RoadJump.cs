/*
 * Sets the game status to GameOver on the first Player-tagged trigger entry; later entries change
 * nothing.
 */
using UnityEngine;

public class RoadJump : MonoBehaviour {

	bool roadTouched;

	private void OnTriggerEnter(Collider col) {
		if(col.gameObject.tag == "Player" && !roadTouched) {
			roadTouched = true;
			Globals.gameStatus = Globals.GameStatus.GameOver;
		}
	}
}
