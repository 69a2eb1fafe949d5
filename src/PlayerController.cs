using UnityEngine;


// File manages the player's state that the enemies act on

public class PlayerController : MonoBehaviour {

	public int health = 100;
	public int level = 1;							// Player level, which the enemies grow to

	public GameObject lockedOnEnemy;				// Enemy the player is locked on to

	public void HurtPlayer(int damage, bool fromDogCatcher) {
		health -= damage;
	}

	// Release this enemy if the player is locked on to it
	public void UnlockFromEnemy(GameObject enemy, bool killed) {
		if(lockedOnEnemy == enemy) {
			lockedOnEnemy = null;
		}
	}
}
