using UnityEngine;


// File manages what the enemies share: the player, the enemies pool, the damage texts,
// the target healthbar's data and the experience gained

public class SimManager : MonoBehaviour {

	public static SimManager instance;

	public PlayerController curPlayer;

	[SerializeField]
	private GameObject[] enemies;					// Enemies of the level, indexed by each one's enemyIndex

	[SerializeField]
	private HUDText[] damageTexts;					// Damage texts the enemies share, free while their follow script is off

	public int experience;							// Experience gained from kills

	// Data shown by the target healthbar
	public GameObject targetEnemy;
	public string targetName;
	public float targetHealthPercentage;

	void Awake() {
		instance = this;
	}

	void Start() {
		// Grow every enemy to the player's level
		foreach(GameObject enemy in enemies) {
			enemy.GetComponent<EnemyAggressiveScript>().UpdateStatsForLevel(curPlayer.level);
		}
	}

	// Returns a damage text no enemy is using, or null if all are in use
	public HUDText GetFreeDamageText() {
		foreach(HUDText damageText in damageTexts) {
			if(!damageText.GetComponent<UIFollowTarget>().enabled) {
				return damageText;
			}
		}

		return null;
	}

	public void UpdateTargetFromEnemy(GameObject enemy, string enemyName, float healthPercentage) {
		targetEnemy = enemy;
		targetName = enemyName;
		targetHealthPercentage = healthPercentage;
	}

	public void LoseTarget() {
		targetEnemy = null;
		targetName = null;
		targetHealthPercentage = 0;
	}

	public void KilledEnemy(int exp, GameObject enemy, string enemyName) {
		experience += exp;
	}

	// Put this enemy back into the pool
	public void ReturnDinosaur(GameObject creature) {
		creature.SetActive(false);
	}
}
