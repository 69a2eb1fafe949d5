// Replaces SmoothLookAt, the look-at script that the game shipped with: turns its object smoothly
// toward its target.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour {

	public Transform target;
	public float damping = 6.0f;

	void Update() {
		if(target) {
			Quaternion look = Quaternion.LookRotation(target.position - transform.position, Vector3.up);
			transform.rotation = Quaternion.Lerp(transform.rotation, look, damping * Time.deltaTime);
		}
	}
}
