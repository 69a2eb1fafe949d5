using UnityEngine;


// File manages how the enemy reacts to be hurt by the player without starting a fight

public class EnemyEvasiveBehavior : MonoBehaviour {
	
	
	
	private Transform myTransform;
	
	public Animation myAnimation;
	
	[SerializeField]
	private string runClipName;
	
	
	// Movement parameters
	[SerializeField]
	private float moveSpeed = 5.0f;
	
	
	// Initiating Behavior - works by oving the enemy in the forward direction
	void OnEnable() {
		
		myTransform = transform;
		
		// A random heading offset keeps fleeing creatures from moving in a line.
		myTransform.Rotate (new Vector3(0, Random.Range(-30.0f, 30.0f), 0));
		
		myAnimation.CrossFade(runClipName, 0.5f);
		
		Invoke("ReturnToIdle", 10.0f);
		
		
	}
	

	// Gets called if the player hits this enemy when it's still aggressive, reset and rotate
	public void Spooked() {

		if(!enabled){	// activates this behavior if it wasn't activated before

			// Enabling runs OnEnable, which already schedules ReturnToIdle. The cancel below
			// prevents a second pending call.
			enabled = true;
		}

		myTransform.Rotate (new Vector3(0, Random.Range(-90.0f, 90.0f), 0));

		myAnimation.CrossFade(runClipName, 0.5f);

		CancelInvoke("ReturnToIdle");

		Invoke("ReturnToIdle", 10.0f);
	}
	
	void Update() {
		
		// Move this enemy forward
		
		myTransform.Translate(0, 0, moveSpeed * Time.deltaTime);
	}
	
	void ReturnToIdle() {
		
		// Activate idle behavior to turn around or wander a bit
		GetComponent<EnemyIdleBehavior>().enabled = true;

		GetComponent<EnemyEvasiveBehavior>().enabled = false;
	}

	void OnDisable() {
		// Clears a pending ReturnToIdle so it cannot re-enable idle later.
		CancelInvoke();
	}
}
