using UnityEngine;

/// <summary>
/// Spins the preview ship around world up at RotationVelocity degrees per second.
/// </summary>
public class SpaceshipSelector : MonoBehaviour {

	public float RotationVelocity = 30;

	private void Update() {
		gameObject.transform.Rotate(Vector3.up * Time.deltaTime * RotationVelocity, Space.World);
	}

}
