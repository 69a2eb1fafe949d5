using UnityEngine;

// This script was created so that when we add new enemies we don't have to copy over assets
//  and have a bunch of different enemies that each do the same thing and only objectively differ in stats
//  We can just copy over the prefab after making sure it has it's behavior states,
//    then apply a different script with stats and attacks and variables to it.


// File manages the Enemys behavior and how it relates to the player

public class EnemyBehaviorController : MonoBehaviour {

	private Transform myTransform;
	private Rigidbody myRigidbody;

	[SerializeField]
	private Renderer myRenderer;			// Object that will hold the renderer or skinnedmeshrenderer of this enemy

	[System.Serializable]
	public enum BehaveType {Aggressive, Neutral, Evasive};

	// Behaviors this enemy can have, used to allow for different types of enemies every round
	[SerializeField]
	private BehaveType myBehavior;

	// All the scripts this enemy part can have, only 1 at a time can be on, others are disabled at runtime
	[SerializeField]
	private EnemyIdleBehavior myIdleBehavior;
	[SerializeField]
	private EnemyAggressiveScript myAgressiveBehavior;
	[SerializeField]
	private EnemyEvasiveBehavior myEvasiveBehavior;

	public int enemyIndex;							// The index in the enemies array of SimManager

	[SerializeField]
	private AudioClip[] aggrivatedSounds;			// Sounds this enemy makes when its aggrivated


	[SerializeField]
	private Transform animationBody;				// Body used to play animations on, as opposed to the root player body

	private PlayerController playerScript;

	public  bool isBarnAnimal;						// Barn animals don't react at all to the player

	[SerializeField]
	private LayerMask rayLayerMask;

	// various data about this enemy
	public enum EnemyType { fighter, cat, civilian, dogCatcher}
	public EnemyType myEnemyType;

	// Used for fish/box enemies that want to have different random materials when activated
	[SerializeField]
	private Material[] myMaterials;
	public int myMatIndex;


	// Parameters
	[SerializeField]
	private float chanceToReact = 0.8f;				// Chance to react when a player enters this enemy's perimeter

	// Use this for initialization
	void Start ()
	{

		myTransform = transform;
		myRigidbody = rigidbody;

	}

	void OnEnable() {
		// check if theres more than one material to pick from

		if(myMaterials.Length > 1){

			// Pick one at random
			myMatIndex = Random.Range(0, myMaterials.Length);
			myRenderer.material = myMaterials[myMatIndex];


		}
	}

	public void PerimeterBreach(Collider colObj) {
		// if a player or another enemy has breached this animals space, what does it do?
		if(colObj.tag == "Player") { //activate for the player

			// Cache the player just to BE SAFE
			if(playerScript == null) {
				playerScript = SimManager.instance.curPlayer;
			}


			// Check if this enemy wants to attack the player
			if(Random.Range(0.0f, 1.0f) < chanceToReact) {
				
				// Turn off old scripts based on the behavior state
				if(myBehavior == BehaveType.Aggressive) {
	
					// Guards against re-enabling, which would reset health in OnEnable.
					if(!myAgressiveBehavior.dead && !myAgressiveBehavior.enabled) {
						// Shut off idle behavior to prepare for aggressive behavior
						myIdleBehavior.enabled = false;
						myIdleBehavior.CancelAllInvokes();
						
						myAgressiveBehavior.enabled = true;

						// Play aggressive sound
						if(!audio.isPlaying) {
							// The aggravated sounds array must be non-empty, or Random.Range(0,0)
							// gives index 0 and the lookup throws.
							audio.PlayOneShot(aggrivatedSounds[Random.Range(0,aggrivatedSounds.Length)]);
						}
					}
				}
				else if (myBehavior == BehaveType.Evasive) {
	
					// Evasive creatures still carry the aggressive script, whose dead flag stands
					// for the creature as a whole.
					if(!myAgressiveBehavior.dead && !myEvasiveBehavior.enabled) {
						
						myIdleBehavior.enabled = false;
						myIdleBehavior.CancelAllInvokes();
						
						myEvasiveBehavior.enabled = true;
						
						// Play aggressive sound
						if(!audio.isPlaying) {
							audio.PlayOneShot(aggrivatedSounds[Random.Range(0,aggrivatedSounds.Length)]);
						}
					}
				}
			}
		}
		else if (colObj.tag == "EnemyWall") {
			// we hit a wall and need to wander somewhere else
			
			// help bring this enemy back to base if this enemy is already aggresive
			if(myAgressiveBehavior.enabled && !myAgressiveBehavior.lockedOn && !myAgressiveBehavior.dead) {
				myAgressiveBehavior.ReturnToIdle();
			}
			
			// Same action for all enemies
			myIdleBehavior.TurnAround();
		}
		else if (colObj.tag == "Water") {
			// Not used because water is not physical, but ts enemies are fish only
		
			myIdleBehavior.TurnAround();
		}
	}

	// Public function for whend the player can't surprise this enemy
	public void PlayAgitatedSound() {

		if(!myAgressiveBehavior.dead) {
			audio.PlayOneShot(aggrivatedSounds[Random.Range(0,aggrivatedSounds.Length)]);
		}

	}

	// Function called when player can surround enemy without it reacting
	//  Just remaining the code when reaching a enemy, but without the chance check
	public void React() {
		
		// Cache the player just to BE SAFE
		if(playerScript == null) {
			playerScript = SimManager.instance.curPlayer;
		}
		
		
		
		// Turn off old scripts based on the behavior state
		if(myBehavior == BehaveType.Aggressive || myBehavior == BehaveType.Neutral) {
			
			// Re-enabling a dead creature's script would revive it through OnEnable
			if(!myAgressiveBehavior.dead) {
				// Shut off idle behavior to prepare for aggressive behavior
				myIdleBehavior.enabled = false;
				myIdleBehavior.CancelAllInvokes();
				
				myAgressiveBehavior.enabled = true;
			}
		}
		else if (myBehavior == BehaveType.Evasive) {
			
			// The aggressive script's dead flag stands for the whole creature
			if(!myAgressiveBehavior.dead) {
				
				myIdleBehavior.enabled = false;
				myIdleBehavior.CancelAllInvokes();
				
				myEvasiveBehavior.enabled = true;
			}
		}
		

	}

	
	// Function for this enemy to return to a targeted opposition to any aggresion
	//  Used mainly for dog catchers, and the enemy states are set outside this function
	public void ReturnToBase(Transform lookTarget) {
		
		if(myAgressiveBehavior.enabled){
			myAgressiveBehavior.ReturnToBase(lookTarget);
		}
		
		
	}

	// Returns if this enemy is capable of fighting the player
	public bool CheckIsActive() {

		// The idle-only state counts as inactive.
		if(myAgressiveBehavior.enabled || myEvasiveBehavior.enabled){
			return true;
		}

		return false;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Snap this enemy to the ground

		float rayLength = 1.5f;
		// The ray starts 0.5 above the feet and reaches 1.5 down, so ground up to 1.0 below is
		// snapped to.
		Vector3 rayPos = myTransform.position + new Vector3(0.0f, 0.5f, 0.0f);
		Ray ray = new Ray(rayPos, -Vector3.up);
		RaycastHit hitInfo;



		if(Physics.Raycast(ray, out hitInfo, rayLength, rayLayerMask)) {
			if(hitInfo.collider.tag == "Ground") {
				// Lerping by 0.1 per frame smooths the tilt to the slope. Scaling by timeScale
				// freezes it while paused.
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(Vector3.Exclude(hitInfo.normal, myTransform.forward), hitInfo.normal), 0.1f * Time.timeScale);
				myTransform.position = new Vector3(myTransform.position.x, hitInfo.point.y, myTransform.position.z);
			}
		}


		// Rotate this enemy if it runs into a wall
		rayLength = 5.0f;
		// A ray cast down 3 units ahead detects walls and water before the creature reaches them.
		rayPos = myTransform.position + myTransform.TransformDirection(0, 0.5f, 3.0f);

		ray = new Ray(rayPos, -myTransform.up);

		if(Physics.Raycast(ray, out hitInfo, rayLength, rayLayerMask)) {

			// Check if we hit a wall
			if(hitInfo.collider.tag == "Wall" || hitInfo.collider.tag == "Water") {
				// Turns 2° per frame for as long as the probe hits the wall.
				myTransform.Rotate(0, 2.0f, 0);     // Have the enemies spin to help them turn around

                // Make sure to push this enemy if its an aggressive enemy
				if (hitInfo.collider.tag == "Wall" && myAgressiveBehavior.enabled) {
					
					myRigidbody.AddForce(0,5 , 0);
					
				}
			
			}
		}
	}
}
