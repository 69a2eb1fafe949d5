using UnityEngine;



/// <summary>
/// Wandering behaviour: random speed changes, tilts and turns, each re-scheduling itself with
/// Invoke.
/// </summary>
public class EnemyIdleBehavior : MonoBehaviour {

	private Transform myTransform;			// utility transform
	private Rigidbody myRigidbody;

	// Used for the reset state function, saves where this enemy was last started
	public Vector3 initPosition;

	public Animation myAnimation;

	[SerializeField]
	private string[] idleAnimationNames;
	[SerializeField]
	private string walkAnimationName;
	[SerializeField]
	private string runAnimationName;

	private enum Speed {still, slow, normal, fast}
	private enum Tilt {up, down, even}

	private float moveSpeed = 0.04f;
	private Tilt tiltState = Tilt.even;

	private Speed swimSpeed = Speed.normal;

	// Fish movement parameters
	[SerializeField]
	private float normalSpeed = 1.0f;

	private float minTiltTime = 2;
	private float maxTiltTime = 7;
	private float minTurnTime = 10;
	private float maxTurnTime = 15;


	void Start()
	{
		myTransform = transform;
		myRigidbody = rigidbody;
		// Start runs only once, so later enables go through OnEnable, which checks myTransform to
		// skip the very first enable.
		Invoke("TiltFish", Random.Range(minTiltTime, maxTiltTime));
		Invoke ("TurnAround", Random.Range(minTurnTime, maxTurnTime));
		ChangeSpeed();
		
		// This repeat moves the creature a further frame step every 0.5 s. It is not tied to
		// Update.
		InvokeRepeating("ResetMoveSpeed", 0.5f, 0.5f);
		




	}

	void OnEnable() {
		
		
		// Sometimes the level has to have start called indepently of the transform,
		// installed this to prevent some errors
		
		if(myTransform != null){
			myTransform.eulerAngles = Vector3.zero;
			Invoke("TiltFish", Random.Range(minTiltTime, maxTiltTime));
			Invoke ("TurnAround", Random.Range(minTurnTime, maxTurnTime));
			ChangeSpeed();
			InvokeRepeating("ResetMoveSpeed", 0.5f, 0.5f);
		}


	}

	void OnDisable()
	{

		// Prevents fish from running away offscreen during the next round
		swimSpeed = Speed.still;


		// Every self-scheduled loop stops here. OnEnable has to restart them.
		CancelInvoke();
	}
	
	// Used to reactionary behavior clear the invokes 
	public void CancelAllInvokes() {
		swimSpeed = Speed.still;
		CancelInvoke();
	}

	public void Eaten()
	{
		// Stop making movements
		CancelInvoke("TiltFish");
		// ResetMoveSpeed keeps running, and LeanTween is cancelled only in DestroySelf.
		CancelInvoke("ChangeSpeed");
		CancelInvoke("TurnAround");

		Invoke("DestroySelf", 0.5f);
	}

	// Remove from simmanager to save some calcualtions
	private void DestroySelf()
	{
		LeanTween.cancel(gameObject);
		
		SimManager.instance.ReturnDinosaur(gameObject);
	}

	// Function for enemies to turn around before doing other things
	public void TurnAround() {

		
		// Actually used as a debounce for the enemies if they hit a wall while resetting or dieing
		if(swimSpeed != Speed.still){
			// Rotating y by 0.5 turns the creature half a revolution. The next turn is scheduled
			// even while it stands still.
			iTween.RotateBy(gameObject, iTween.Hash("y", 0.5f, "islocal", true, "time", 1f, "easetype", "linear") );
		}

		Invoke("TurnAround", Random.Range(minTurnTime, maxTurnTime));
	}

	void ChangeSpeed()
	{
		// 0–1 normal (20%), 2–5 slow (40%), 6–9 still (40%). Fast is never chosen.
		int randomSpeedNum = Random.Range(0, 10);
		
		// Using a number out of ten allows for more efficient setting of probabilitys
		if(randomSpeedNum < 2)
		{
			swimSpeed = Speed.normal;
		}
		else if(randomSpeedNum >= 2 && randomSpeedNum <= 5)
		{
			swimSpeed = Speed.slow;
		}
		else
		{
			swimSpeed = Speed.still;
		}
		
		if(swimSpeed == Speed.still)
		{
			StopMoving();
			myAnimation.CrossFade(idleAnimationNames[Random.Range(0, idleAnimationNames.Length)]);
		}
		else if (swimSpeed == Speed.slow)
		{
			myAnimation.CrossFade(walkAnimationName);
			// Eases moveSpeed to a third of normalSpeed over 1 s through SetMoveSpeed.
			LeanTween.value(gameObject, "SetMoveSpeed", moveSpeed, normalSpeed / 3.0f, 1f);
		}
		else if (swimSpeed == Speed.normal)
		{
			myAnimation.CrossFade(runAnimationName);
			LeanTween.value(gameObject, "SetMoveSpeed", moveSpeed, normalSpeed, 1f);
		}
		
		// In case it's added back in the future
		if (swimSpeed == Speed.fast){
			Invoke("ChangeSpeed", Random.Range(minTiltTime/3.0f, maxTiltTime/3.0f));
		}
		else{
			Invoke("ChangeSpeed", Random.Range(minTiltTime, maxTiltTime));
		}
		
	}



	private void TiltFish()
	{
			if(swimSpeed != Speed.still){
			// Tiltz the fish 
			if(Random.Range(0, 2) == 0)
			{
				iTween.RotateBy(gameObject, iTween.Hash("y", 0.1f, "islocal", true, "time", 1f, "easetype", "linear") );
			}
			else
			{
				iTween.RotateBy(gameObject, iTween.Hash("y", -0.1f, "islocal", true, "time", 1f, "easetype", "linear") );
			}
			}

		// Reschedules itself even while still, so tilting resumes once the creature moves again.
		Invoke("TiltFish", Random.Range(minTiltTime, maxTiltTime));
	}

	private void FlipFishTilt()
	{
		// Not used in code but im keeping it floating here 
		iTween.RotateBy(gameObject, iTween.Hash("y", 0.5f, "islocal", true, "time", 1f, "easetype", "linear") );
	}

	private void ResetMoveSpeed()
	{
		if(!myRigidbody.isKinematic){
			myTransform.Translate(0, 0, moveSpeed * Time.deltaTime);
		}
	}

	private void StopMoving()
	{
		// Stopped immediately so that it can be interrupted by the player and get up fast
		moveSpeed = 0.0f;
		swimSpeed = Speed.still;
	}
	
	private void SetMoveSpeed(float newVal)
	{
		moveSpeed = newVal;
	}
	void Update()
	{
		myTransform.Translate(0, 0, moveSpeed * Time.deltaTime);
	
	}
	
	// for resetting the state of this enemy 
	public void ResetState() {
		myTransform.position = initPosition;
	}
}
