// Replaces UIFollowTarget, the script that the game shipped with to keep a text over an object:
// keeps its object at its target.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour {

	public Transform target;

	void Update() {
		if(target) {
			transform.position = target.position;
		}
	}
}
