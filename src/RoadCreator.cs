/*
 * Raises Globals.createNewRoadNotification once, the first time Spaceship_player is found inside
 * this trigger.
 */
using UnityEngine;

public class RoadCreator : MonoBehaviour {

	private bool collided;

	public GameObject staticTexture;

	private void OnTriggerStay(Collider other) {
		if(other.gameObject.name == "Spaceship_player" && !collided) {
			collided = true;
			Globals.createNewRoadNotification = true;
		}
	}
}
