// Small working replacement for iTween, third-party code that no registry serves: only ShakePosition,
// which Player calls.
using UnityEngine;

public class iTween : MonoBehaviour {
	static System.Random random = new System.Random();
	Vector3 amount, offset;
	float until;

	// Shakes the target within plus or minus amount for the given game seconds, then leaves it where it was.
	public static void ShakePosition(GameObject target, Vector3 amount, float time) {
		iTween shake = target.AddComponent<iTween>();
		shake.amount = amount;
		shake.until = Time.time + time;
	}

	void Update() {
		transform.position = transform.position - offset;
		offset = Time.time < until ? new Vector3(Shake(amount.x), Shake(amount.y), Shake(amount.z)) : Vector3.zero;
		transform.position = transform.position + offset;
		if (Time.time >= until) Destroy(this);
	}

	static float Shake(float amount) { return (float)(random.NextDouble() * 2 - 1) * amount; }
}
