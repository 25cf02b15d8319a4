/*
 * On every trigger entry, logs the other object's name and pushes this rigidbody forward.
 */
using UnityEngine;

public class SpaceshipCol : MonoBehaviour {


	private void OnTriggerEnter(Collider col) {

		Debug.Log("Who AM I colliding with? " + col.gameObject.name);
		gameObject.rigidbody.AddForce(Vector3.forward * 100);
	}
}
