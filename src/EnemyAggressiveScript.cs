using UnityEngine;



/// <summary>
/// Fighting behaviour for one creature. Only one of this, the idle and the evasive script is meant
/// to be enabled at a time; OnEnable switches the other two off.
/// </summary>
public class EnemyAggressiveScript : MonoBehaviour {
	
	public Animation myAnimation;														// Animation object for playing the animations in code

	private Transform playerTransform; 													// Used for position and rotation comparisons with the players gameobject transform
	

	private Transform myTransform;
	private Rigidbody myRigidbody;

	private bool canDoAction; 														//flag for if the enemy is able to do a new action

	public bool dead;																//Flag for if the enemy has been killed

	public string enemyName;														// Name of this enemy

	// Stats
	//  Enemy Growth is added when this object is enabled in UpdateStatsForLevel()
	[SerializeField]
	private int maxHealth;															// Max health this enemy can have
	private int curHealth;															// Current health of this enemy

	[SerializeField]
	private int myExperience = 150;													// XP value this enemy provides
	

	private int curAttackDamage;													// How powerfully this enemy can attack

	[SerializeField]
	private float attackDistance = 3.0f;											// radius of the sphere this enemy checks to see if the player is close enough to be attacked

	[SerializeField]
	private int attackDamage = 5;													// How powerful this enemy can attack

	[SerializeField]
	private float movementSpeed = 10.0f;											// How fast this enemy moves in 3d space

	// Enemy Animations
	[SerializeField]
	private string idleAnimationName;											//idle animation name

	[SerializeField]
	private string walkForwardAnimationName;										//walking animation name

	[SerializeField]
	private string walkBackwardAnimationName;										//walking animation name

	[SerializeField]
	private string hitAnimationName;												//damage animation name

	[SerializeField]
	private string[] attackAnimationNames;											//attack animation name

	[SerializeField]
	private string deathAnimationName;												//death animation name

	// Enemy sounds
	[SerializeField]
	private AudioClip deathSound;
	[SerializeField]
	private AudioClip attackSound;

	//Random public variables
	public bool lockedOn;															// flag set when this enemy is considering a move or focusing on a spot

	// Initial values of the enemy, set when this enemy is enabled to be able to apply growth amounts when the player levels up
	private int initHealth;
	private int initAttack;
	private int initExperience;
	

	[SerializeField]
	private Transform myDamageTextPosition;											//transform of the object that will hold the damage text

	private HUDText myDamageText;													// text object that will be instantiated when the enemy is first damages

	private UIFollowTarget myDamageTextFollowScript;								//script that controls the position of this enemies damage text


	
	[SerializeField]
	private ParticleSystem myStunnedParticleEffect;									// particle system activated when this enemy is stunned

	
	// Used if player is able to make a weapon that has a chance to instantly kill/capture animals
	public bool oneHitWonder;														//Flag if this enemy can possibly be instantly killed
	public bool canInstaKill = true;												//Flag if this enemy can be instantly killed this round

	[SerializeField]																
	private bool isDogCatcher;

	private int curPlayerLevel = 1;													// Current player level, used for calculated level ups with enemies

	// States of this enemy
	public enum FightState {punching, blocking, moving, still, beaten };			// States this enemy can be in during the fight
	public FightState curFightState = FightState.still;

	
	public enum Directions { forward, backward, left, right, still}					// The direction this enemy can move in
	private Directions enemyMovementState = Directions.still;

	public enum Distance {tooclose, close, medium, far};							// How close this enemy is to the player
	private Distance playerDistance = Distance.far;

	
	private bool firstApproach = true;												// Flag this enemies first move on the player, will always attack on first move to let the player know it's attacking them
	private bool stunned;															// Flag if this enemy is stunned

	private Vector3 initBoxColSize = Vector3.zero;
	private Vector3 initBoxColPos = Vector3.zero;	

	private PlayerController curPlayerScript;										// Script in charge of the player, used here to deal damage to the player 

	/// <summary>
	/// Awake runs once, before myTransform is set, so the base stats are captured a single time.
	/// UpdateStatsForLevel always scales from them, so growth never compounds across levels.
	/// </summary>
	void Awake() {
		// If this enemy has not been initialized yet,
		//  save the original stats to be able to apply the player's growth
		if(myTransform == null)
		{
			curHealth = maxHealth;
			
			initHealth = maxHealth;
			initAttack = attackDamage;
			initExperience = myExperience;
		}
		
		// Initialize some variables
		myTransform = transform;
		myRigidbody = rigidbody;


		// Since having the walk backwards animation play normally in animation
		//  would conflict with the standard walk forward animation
		//  I forced is to play backwards.

		myAnimation[walkBackwardAnimationName].speed = -1.2f;


		// If this enemy is a dog catcher, speed up its first attack
		if(isDogCatcher)
		{
			// Only the first entry is sped up, so attackAnimationNames must hold at least one name
			// for a dog catcher.
			myAnimation[attackAnimationNames[0]].speed = 4.0f;
		}

	} 
	
	void OnEnable() {
		// Used when enabling this enemy for play, resets its values


		curHealth = maxHealth;

		dead = false;
		lockedOn = false;
		firstApproach = true;
		canDoAction = true;

		stunned = false;

		curFightState = FightState.moving;


		// Cache the players spot
		playerTransform = SimManager.instance.curPlayer.transform;

		// Assumes SimManager already holds the current player when this enemy is enabled.
		GetComponent<SmoothLookAt>().target = playerTransform;

		
		GetComponent<SmoothLookAt>().enabled = true;		// Enable the script to have this enemy look at the player and also to have this enemy flip to look at the player
		
		// Reactions are checked every 0.3 s rather than every frame. OnDisable and Killed cancel
		// this repeat, and it restarts on each enable.
		InvokeRepeating("UpdateReactions", 0.3f, 0.3f);		// Start back your 0.3 second update checks on the player for reactions (used instead of update since it causes performance drops)
		
		
		// Disable other parent scripts just to be sure
		GetComponent<EnemyEvasiveBehavior>().enabled = false;
		GetComponent<EnemyIdleBehavior>().enabled = false;
	}

	void OnDisable() {
		// Turn off any damage display text this enemy may still be trying to show
		if(myDamageText != null) {

			myDamageTextFollowScript.enabled = false;
			myDamageTextFollowScript.target = null;
			
			myDamageTextFollowScript = null;
			myDamageText = null;
		}
		
		// Cancel Invokes just to rest
		CancelInvoke("UpdateReactions");
	}

	/// <summary>
	/// Only takes effect after Awake has run, since myTransform is non-null only then. Example at
	/// level 5: health x2.0, attack x1.4, experience x1.04, all rounded up.
	/// </summary>
	public void UpdateStatsForLevel(int playerLevel) {
		// Grow this enemies stats for every player level
		
		if(myTransform != null){
			maxHealth = Mathf.CeilToInt(initHealth * (1 + (playerLevel-1)/4.0f));
			// Uses attackDamage rather than initAttack. Until this runs, curAttackDamage stays 0,
			// so attacks and poison deal no damage.
			curAttackDamage = Mathf.CeilToInt(attackDamage * (1 + (playerLevel-1)/10.0f));
			myExperience = Mathf.CeilToInt(initExperience * (1 + (playerLevel-1)/100.0f));
			
			dead = false;
			
			audio.Play();
			
			curPlayerLevel = playerLevel;
		}
		
	}

	void Update() {

		// I used update since faster response times are better, however this is just used to
		// check if animations have completed so the computer doesn't have to try and cross fade non playing animations
		// ALthough I think Unity's animations are really optimized anyway
		if(!myAnimation.isPlaying && !dead && !stunned)
		{
			canDoAction = true;
			
			
			myAnimation.CrossFade(idleAnimationName, 1);
		}
		
	}

	void FixedUpdate() {
		// Use fixed update for any actual movement in this script, since moving in update can interrupt Unity's collision checks


		// Don't move while in the stunned state
		if(!stunned){


			// Setup the current velocity/movement vector for this enemy
			Vector3 moveSpeeds = Vector3.zero;
			
			// The left and right directions have no case and leave the enemy unmoved.
			switch (enemyMovementState){
				case Directions.forward:
					moveSpeeds = new Vector3(0, myRigidbody.velocity.y, movementSpeed); // Keep the original Y velocity to be able to walk up and down hills
					// moveSpeeds is passed along, but WalkForward and WalkBackward move by
					// Translate and ignore it.
					WalkForward(moveSpeeds);
					break;
					
				case Directions.backward:
					moveSpeeds = new Vector3(0, myRigidbody.velocity.y, -movementSpeed);
					WalkBackward(moveSpeeds);
					break;
					
				case Directions.still:
					myRigidbody.velocity = new Vector3(0, myRigidbody.velocity.y, 0); // If enemy is standing still, we still want to keep the Y velocity to be able to fall down hills
					break;
			}
		}
		
	}

	public void ReturnToIdle() {
		// Called after this enemy loses track of the player for a while, reset this enemy until player breaches perimeter again

		if(!dead) {
			lockedOn = false;
			
			// This cancels every invoke, including the UpdateReactions repeat, so the enemy stops
			// reacting until it is enabled again.
			CancelInvoke();			// Remove any upcoming invokes that may interrupt this resetting process, particularly from if hte player is still nearby
			
			SimManager.instance.LoseTarget();		// makes sure the player doesn't see a enemy healthbar dissappear for no reason
			
			firstApproach = true;
			
			// Go back to idle state and turn off this aggressive script
			GetComponent<EnemyIdleBehavior>().enabled = true;
			// Disabling this script runs OnDisable, which releases the damage text.
			GetComponent<EnemyAggressiveScript>().enabled = false;
			
			GetComponent<SmoothLookAt>().enabled = false;
		}
		
	}

	// Have this enemy turn towards its base, also gives this enemy a chance to hang out nearby
	public void ReturnToBase(Transform lookTarget) {
		
		if(!dead) {
			// While lockedOn, UpdateReactions does nothing, so only the ReturnToIdle invoke below (or
			// a later OnEnable) ends this state.
			lockedOn = true;			// Don't react to the player while this is active
			
			playerDistance = Distance.far;		// Place the player far so that this enemy only turns towards the base
			
			GetComponent<SmoothLookAt>().target = lookTarget;		// Start looking at the base
			
			CancelInvoke("ReturnToIdle");							// Cancel any other invokes of not finding the player, since you want the settling behavior
			
			Invoke("ReturnToIdle", 4.0f);							// Go back to idle after this enemy settles
		}
		
	}
	
	public void UpdateReactions() {
		// Invoked repeatedly from OnEnable(), has this enemy react to player depending on its distrance		
		

		if(!dead && !lockedOn && !stunned){
			
			// Check where the player is in comparison to this enemy

			float playerDist = Vector3.Distance(playerTransform.position, myTransform.position);
			// Bands measured from attackDistance (default 3): over 33 returns to idle at once,
			// over 13 is far, over 5 is medium, over 3 is close, and 3 or less is too close.

			
			if(playerDist > attackDistance + 30.0f) {
				// if the player isn't anywhere nearby, then immediately start fading out

				CancelInvoke("ReturnToIdle");		// Cancel any pending fade out
				ReturnToIdle();
			}
			else if (playerDist > attackDistance + 10.0f) { 
				
				// If the player is far
				// Give play a chance to move before starting to return
				if(playerDistance != Distance.far)
				{
					CancelInvoke("ReturnToIdle"); 	// Cancel any fade out if there is one
					Invoke("ReturnToIdle", 10.0f); 	// Start fade out in 10 seconds
				}

				playerDistance = Distance.far;

				
			}
			else if (playerDist > attackDistance+2.0f) {
				
				// if the player is almost in range, but not in range yet
				playerDistance = Distance.medium;
				
				CancelInvoke("ReturnToIdle"); // Cancel any fade out
			}
			else if (playerDist > attackDistance) {
				
				// if the player is in range of this enemy
				playerDistance = Distance.close;
				CancelInvoke("ReturnToIdle"); // Cancel any fade out
			}
			else if (playerDist <= attackDistance) {
				
				// if the player is too close in distance for this enemy (actual attack distance)
				playerDistance = Distance.tooclose;
				CancelInvoke("ReturnToIdle"); 	// Cancel any fade out
			}
			
			// React to how the player is viewed
			ReactToPlayer();
		}
	}

	private void ReactToPlayer() {
		// The logic of deciding if to attack, move, idle or move to the player

		// If player is too far away, move to them
		if(playerDistance == Distance.far) {
			curFightState = FightState.moving;
			enemyMovementState = Directions.forward;
			
			
		}
		else if(playerDistance == Distance.medium) {		// Player is a medium distance away, mind game them or attack at times
			

			// The first approach always keeps closing in, so the opening move is a telegraphed
			// attack in the close band.
			if(!firstApproach){
			
	            // Calc enemy reaction
	            float rand = Random.Range(0.0f, 1.0f);
				
				
	            // 90% move forward and 10% hold still. The idle branch ignores canDoAction and can
	            // cut into an attack animation.
	            if (rand <= 0.9) // Move Forward
	            {
	                if (canDoAction)
	                {
	                    enemyMovementState = Directions.forward;
	                    curFightState = FightState.moving;
						
						PauseAction();			// Pause any new decisions of this enemy, gives this enemy a chance to move while close to the player
						Invoke("AllowAction", 1.0f);
	                }
					
	            }
	            else // Hold and idle
	            {
	                PlayIdle();
					curFightState = FightState.still;			// Give the player a chance to attack or run
					enemyMovementState = Directions.still;
	            }
			
			}
			else {
	            // On the first approach, keep moving in towards the player
				enemyMovementState = Directions.forward;
				curFightState = FightState.moving;
			}
		}
		else if (playerDistance == Distance.close) {
			// if player is close to this enemy

			if(!firstApproach){
			
			
				enemyMovementState = Directions.still;
				
	            // Calc enemy reaction
	            float rand = Random.Range(0.0f, 1.0f);
				
	            // Rolls: 0–0.7 attack, 0.7–0.9 move (90% forward, 10% back), and the rest idle.
	            if (rand <= 0.7f) // Attack
	            {

	                if (canDoAction)
	                {
	                    Attack();
						curFightState = FightState.punching;

	                }

	            }
	            else if (rand <= 0.9f) // Move
	            {

	                if (canDoAction)
	                {
	                    float randDir = Random.Range(0.0f, 1.0f);
						
						
	                    if (randDir <= 0.9f)
	                    {
	                        enemyMovementState = Directions.forward;
	                    }
	                    else
	                    {
	                        enemyMovementState = Directions.backward;
	                    }

	                    curFightState = FightState.moving;


						PauseAction();
						Invoke("AllowAction", 1.0f);
	                }
	            }
				else
				{
	                if (canDoAction)
	                {
					
	                    PlayIdle();
	                    curFightState = FightState.still;



					}
				}
			}
			else {
				Attack ();
				curFightState = FightState.punching;
				// Only an attack from the close band ends the first approach. An attack from the
				// too-close band leaves firstApproach set.
				firstApproach = false;
			}
			
		} 
		else if (playerDistance == Distance.tooclose) {
			// If player is too close for you to attack, attack on the next chance
			

			if(canDoAction)
			{
				Attack ();
				curFightState = FightState.punching;
			}
		}
	}

	
	public void StunEnemy() {
		// Stun this enemy to make attacks more rewarding

		if(!dead) {	
			PauseAction();
			stunned = true;
			
			curFightState = FightState.still;
			
			// Velocity is cleared because FixedUpdate skips movement while stunned.
			rigidbody.velocity = Vector3.zero;
			
			// Start the particle effect
			myStunnedParticleEffect.Play();
			
			// Stop this enemies animations
			myAnimation.Stop();
			
			// Call a function to stop this enemies stun
			Invoke("UnstunEnemy", 1.0f);
		}
	}
	
	private void UnstunEnemy() {
		// Allow this enemy to react again
		AllowAction();
		stunned = false;
	}
	
	private void Attack() {
		// React to player with a movement attack

		
		myAnimation.Stop();

		audio.PlayOneShot(attackSound);
		myAnimation.CrossFade(attackAnimationNames[Random.Range(0,attackAnimationNames.Length)], 0.2f);

		// Check to see if this enemies attack will hit, invoked since it will take a bit for the enemy to actually attack
		Invoke("AttackHitCheck", 0.5f);

		// Give enemies a chance to play their attack animation and for the player to react before this enemy can do something else
		Invoke("AllowAction", 1.0f);
		// Pauses for 1 s. Update can release the pause sooner if the clip ends first.
		PauseAction();

		enemyMovementState = Directions.still;
	}


	private void AttackHitCheck() {

		// Cache the players script if this is the first attack
		if(curPlayerScript == null) {
			curPlayerScript = playerTransform.GetComponent<PlayerController>();
		}


		// If the player is close enough from the attack, hurt the player
		if(playerDistance != Distance.far) {

			curPlayerScript.HurtPlayer(curAttackDamage, isDogCatcher);
			
		}
	}

	// Allows this enemy to make other decisions
	//  Used after having this enemy go through result animations from the players action
	private void AllowAction() {
		canDoAction = true;
	}

	// Prevents this enemy from doing anything else
	private void PauseAction() {
		canDoAction = false;
	}
		
	// Move forwards
	private void WalkForward(Vector3 moveSpeeds) {
		myAnimation.CrossFade(walkForwardAnimationName, 0.2f);
		// Currently uses its transform to move, switching to moving by forcing it's velocity caused unexpected flipping

		if(tag == "Fish") {
			myTransform.Translate(0, 0, movementSpeed * Time.deltaTime);

			myTransform.position = new Vector3(myTransform.position.x, -2.0f, myTransform.position.z); // Fixed this enemy to a initial sea level

		}
		else{
			myTransform.Translate(0, 0, movementSpeed * Time.deltaTime);
			
		}

	}

	// Move backeards, used to keep space between this enemy and the player
	private void WalkBackward(Vector3 moveSpeeds) {
		myAnimation.CrossFade(walkBackwardAnimationName, 0.2f);
		// Currently uses its transform to move, switching to moving by forcing it's velocity caused unexpected flipping

		if(tag == "Fish") {
			myTransform.Translate(0, 0, -movementSpeed * Time.deltaTime);

			myTransform.position = new Vector3(myTransform.position.x, -2.0f, myTransform.position.z); // Fixed this enemy to a initial sea level	
		}
		else{
			myTransform.Translate(0, 0, -movementSpeed * Time.deltaTime);
			
		}
	}
	
	// Play idle animation if enemy is still
	private void PlayIdle() {
		if(curFightState != FightState.still && !dead){
			myAnimation.CrossFade(idleAnimationName, 0.2f);
		}
	}
	
	
	// Function for when this enemy is bitten by the player
	public bool Bitten(int dmgTaken,  bool forceCrit = false, bool isInstaKill = false ) {
		
		// Hurt and check to see if you killed this enemy or not
		if (!dead) {
			
			// First cancel any return to idle since the player re-encountered this enemy during reset
			CancelInvoke("ReturnToIdle");

			// If this is the first time the player has encountered this enemy
			//  turn on this script and shut off others to make sure this enemy reacts
			if(!enabled) {
				// Shut down the enemy to initialize it
				
				EnemyIdleBehavior myIdle = GetComponent<EnemyIdleBehavior>();
				myIdle.enabled = false;
				myIdle.CancelAllInvokes();
				
				// Only plays if the enemy is not dead, which is always true here because of the
				// outer check.
				GetComponent<EnemyBehaviorController>().PlayAgitatedSound();
				
				GetComponent<EnemyAggressiveScript>().enabled = true;
			}
			
			
			if(myDamageText == null){
				// Get a new damage text if this enemy doesn't have one
				GetDamageText();
			}
			
			
			bool isCrit = false;
			
			// Crit this enemy every now and then or when told
			if(Random.Range(0, 10) == 0 || forceCrit) {
				// Critical bite
				isCrit = true;
				dmgTaken *= 3;

			}

			// Niche case... instakills enemies
			if(isInstaKill) {
				isCrit = true;
				// This overrides any crit multiplier. Damage equals the remaining health, which is
				// enough to kill.
				dmgTaken = curHealth;
			}
			
			
			// Visualize the damage this enemy took
			if(myDamageText != null){
				if(isCrit){
					myDamageText.Add (dmgTaken, Color.yellow, 0.5f);
				}
				else{
					myDamageText.Add (dmgTaken, Color.white, 0.5f);
				}
			}
			
			// Apply the damage
			curHealth -= dmgTaken;
			
			if (curHealth > 0) {		// If the enemy still has health
				myAnimation.Stop();
				myAnimation.Play(hitAnimationName);				
			}
			else{		// This enemy is dead
				Killed ();
			}
			
			return true;
		}
		
		// This enemy is already dead
		else{
			return false;
		}
	}
	
	
	private void DamagedByPoison() {
		// Do damage if its being poisoned

		// 1 native poison damage, but only set to 1 for balance
		int dmgTaken = 1 * (curAttackDamage / attackDamage);
		
		
		// Get the damage text if this enemy is new
		if(myDamageText == null){
			GetDamageText();
		}
		
		// Apply it to the text
		if(myDamageText != null){
			myDamageText.Add (dmgTaken, Color.white, .5f);
		}
		
		// Damage this enemy and update the target info
		curHealth -= dmgTaken;
		SimManager.instance.UpdateTargetFromEnemy(gameObject, enemyName, GetCurHealthPercentage());
		
		// There is no dead check, so poison ticking on an already dead enemy calls Killed again.
		if(curHealth <= 0){
			Killed();		// This enemy is now dead, start dead actions
		}
		
		
	}
	
	
	private void GetDamageText() {
		// Gets a new damage text from the simmanager and links it to this enemy
		//  Gets called if this is the first time being damaged
		
		myDamageText = SimManager.instance.GetFreeDamageText();
		
		if(myDamageText != null){
			myDamageTextFollowScript = myDamageText.GetComponent<UIFollowTarget>();
			
			myDamageTextFollowScript.target = myDamageTextPosition;
			myDamageTextFollowScript.enabled = true;
		}
		
		
	}
	
	public void Killed() {
		// Actions when this enemy has been killed

		audio.Stop();
		audio.PlayOneShot(deathSound);
		
		// Set this enemies state
		curFightState = FightState.moving;
		enemyMovementState = Directions.forward;
		
		
		// Make sure this enemy doesn't register hits or turn its back to the player
		collider.enabled = false;
		GetComponent<SmoothLookAt>().enabled = false;
		
		
		GetComponent<EnemyEvasiveBehavior>().enabled = false;		// Stop this enemies evasive behavior from checking to move for a while


		// Cancel a few invokes from going off it shouldn't and then set some variables
		CancelInvoke("UpdateReactions");		// cancel any pending reactions from final hit
		CancelInvoke("UnstunEnemy");			// cancel any unsutns from the final hit was after a stun
		CancelInvoke("AttackHitCheck");			// cancel any attack checks, so that the enemy doesn't accidently hurt the player after dieing
		
		
		
		// Keep only the y rotation, then turn around to face away from the player
		myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
		// After flattening pitch and roll, the enemy faces away. It then walks forward as the walk
		// state and clip are set, out of the player's view.
		myTransform.Rotate(0, 180, 0);
		
		
		dead = true;
		canDoAction = false;
		
		stunned = false;
		
		//Tell the sim manager this enemy is dead to get how much exp it's worth
		SimManager.instance.KilledEnemy(myExperience, gameObject, enemyName);
		
		
		// Timeline: target lost at 0.2 s, sinking starts at 10 s, and the enemy returns to the
		// pool at 13 s.
		Invoke("LoseTarget", 0.2f);		// Take away this enemies target healthbar
		
		myAnimation.Play(walkForwardAnimationName);  			// Play a animation while this enemy calculates how to disappear

		// Start a timer to have this enemy disappear after its stopped being cared about
		Invoke("Dissappear", 10.0f);
		
		
		
		// Turn off the text f he first bite that brought this enemy down
		if(myDamageText != null){

			myDamageTextFollowScript.enabled = false;
			myDamageTextFollowScript.target = null;
			
			myDamageTextFollowScript = null;
			myDamageText = null;
		}
		
		
		if(curPlayerScript) {
			curPlayerScript.UnlockFromEnemy(myTransform.gameObject, true);
		}
	}
	
	private void LoseTarget() {
		SimManager.instance.LoseTarget();
		
		if(curPlayerScript) {
			curPlayerScript.UnlockFromEnemy(myTransform.gameObject, false);
		}
	}
	
	private void Dissappear() {
		// Dissappear this enemy to clean up the gameplay space a bit
		LeanTween.moveY(gameObject, myTransform.position.y - 2.0f, 2.0f);

		Invoke ("ReturnToPool", 3.0f);
	}
	
	
	private void ReturnToPool() {
		SimManager.instance.ReturnDinosaur(gameObject);
	}
	
	public int GetCurHealth(){
		return curHealth;
	}
	
	public void SetCurHealth(int newHealth) {
		curHealth = newHealth;
	}
	
	public float GetCurHealthPercentage() {
		// Returns NaN or infinity if maxHealth is 0. It can also be negative after overkill.
		return (float)curHealth / maxHealth;
	}
}
