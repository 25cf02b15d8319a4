/*
 * Resets the time scale to 1 when a Player-tagged body touches this floor.
 */
using UnityEngine;

public class RoadFloor : MonoBehaviour {

	void OnCollisionEnter(Collision col) {

		if(col.gameObject.tag == "Player") {
			Time.timeScale = 1;
		}
	}
}
