/*
 * When a Player-tagged collider enters this trigger, sets the time scale to slowMotionValue and
 * pushes that object's rigidbody forward and upward.
 */
using UnityEngine;

public class Ramp : MonoBehaviour {

	private float impulseForceForward = 2000;
	private float impulseForceUpward = 8000;
	private float slowMotionValue = 0.5f;
	
	private void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag != "Player") return;

		Time.timeScale = slowMotionValue;

		col.gameObject.rigidbody.AddForce(Vector3.forward * impulseForceForward);
		col.gameObject.rigidbody.AddForce(Vector3.up * impulseForceUpward);
	}
}
