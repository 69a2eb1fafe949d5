/*
 * Runs one fixed, seeded scenario through Scene and prints a timestamped log of what three
 * creatures do. The creatures first wander. The player then stands in the Deer's and then the
 * Raptor's perimeter until each creature's behaviour script switches on. After that the player
 * bites all three, poisons and bites the Raptor until it dies, eats the Boar, and watches the dead
 * Raptor. Report keeps lastSeen between calls, so each speed is measured from that creature's
 * previous report.
 */
using System.Collections.Generic;
using UnityEngine;


// The start: builds the scene, plays the player, and prints what the creatures do

public static class Program {

	private static Scene scene;
	/// <summary>
	/// Each creature's position and Time.time as of its last Report.
	/// </summary>
	private static readonly Dictionary<GameObject, (Vector3 position, float time)> lastSeen = new Dictionary<GameObject, (Vector3, float)>();

	public static void Main() {
		// With the seed fixed, every run makes the same random choices and prints the same log.
		Random.InitState(7);
		scene = new Scene();
		scene.player.level = 5;
		GameObject raptor = scene.Creature("Raptor", EnemyBehaviorController.BehaveType.Aggressive, new Vector3(0, 0, 0));
		GameObject deer = scene.Creature("Deer", EnemyBehaviorController.BehaveType.Evasive, new Vector3(15, 0, 0));
		GameObject boar = scene.Creature("Boar", EnemyBehaviorController.BehaveType.Aggressive, new Vector3(-15, 0, 0));
		GameObject[] creatures = { raptor, deer, boar };
		EnemyAggressiveScript raptorFight = raptor.GetComponent<EnemyAggressiveScript>();
		Transform player = scene.player.transform;
		Collider playerCollider = player.GetComponent<Collider>();

		Say("The creatures wander:");
		// Six two-second steps cover twelve seconds, so each speed after the first report is
		// distance over two seconds.
		for(int second = 0; second < 12; second += 2) {
			Scene.Run(2);
			foreach(GameObject creature in creatures) {
				Report(creature);
			}
		}

		Say("The player walks into the Deer's perimeter.");
		player.position = deer.transform.position + new Vector3(0, 0, -6);
		// The breach is repeated each half second of game time and the loop ends only once the
		// evasive script is enabled.
		while(!deer.GetComponent<EnemyEvasiveBehavior>().enabled) {
			Scene.Run(0.5f);
			deer.GetComponent<EnemyBehaviorController>().PerimeterBreach(playerCollider);
		}
		Say("The Deer flees.");
		for(int second = 0; second < 2; second++) {
			Scene.Run(1);
			Report(deer);
		}

		Say("The player walks into the Raptor's perimeter.");
		player.position = raptor.transform.position + new Vector3(0, 0, -8);
		while(!raptorFight.enabled) {
			Scene.Run(0.5f);
			raptor.GetComponent<EnemyBehaviorController>().PerimeterBreach(playerCollider);
		}
		Say("The Raptor fights, growling: " + raptor.GetComponent<AudioSource>().isPlaying);
		for(int step = 0; step < 8; step++) {
			Scene.Run(0.5f);
			// Eight half-second steps log four seconds of the fight.
			Say(string.Format("Raptor {0}, {1:F1} from the player; player health {2}", raptorFight.curFightState, Vector3.Distance(raptor.transform.position, player.position), scene.player.health));
		}

		Say("The player bites the Raptor, the Deer and the Boar.");
		// The player locks on to the Raptor so that the report after the kill can show whether the
		// lock was released.
		scene.player.lockedOnEnemy = raptor;
		foreach(GameObject creature in creatures) {
			Bite(creature, 4);
		}
		// SendMessage reaches every script on the Raptor, including disabled ones.
		raptor.SendMessage("DamagedByPoison");
		Say(string.Format("The venom hurts the Raptor: target {0} at {1:P0}", scene.manager.targetName, scene.manager.targetHealthPercentage));

		while(!raptorFight.dead) {
			Scene.Run(0.5f);
			Bite(raptor, 8);
		}
		Say(string.Format("The Raptor is dead; experience {0}; player locked on: {1}", scene.manager.experience, scene.player.lockedOnEnemy != null));

		Say("The player eats the Boar.");
		boar.GetComponent<EnemyIdleBehavior>().Eaten();
		Scene.Run(0.6f);
		Say("The Boar is in the pool: " + !boar.activeSelf);

		// Clearing lastSeen makes the Raptor's next report start at speed 0, instead of measuring
		// from before the fight.
		lastSeen.Clear();
		Scene.Run(0.2f);
		Say("Target after the kill: " + (scene.manager.targetName ?? "none"));
		for(int second = 0; second < 13; second++) {
			Scene.Run(1);
			Report(raptor);
		}
		Say("The Raptor is in the pool: " + !raptor.activeSelf + "; player health " + scene.player.health);
	}

	private static void Bite(GameObject creature, int damage) {
		EnemyAggressiveScript fight = creature.GetComponent<EnemyAggressiveScript>();
		bool taken = fight.Bitten(damage);
		// Finds the damage text whose follow script targets this creature; none matches when no
		// text is attached to it.
		HUDText shown = System.Array.Find(scene.damageTexts, text => text.GetComponent<UIFollowTarget>().target == creature.transform);
		Say(string.Format("{0} bitten: {1}; health {2}; damage text: {3}", creature.name, taken, fight.GetCurHealth(), shown == null ? "none" : shown.gameObject.name + " showing " + string.Join(", ", shown.entries.ConvertAll(entry => entry.value))));
	}

	// Where a creature is, how fast it moves and where it heads
	private static void Report(GameObject creature) {
		Vector3 position = creature.transform.position;
		(Vector3 position, float time) last;
		// The first sighting gives 0. Moving 3 units in the 2 seconds since the last report gives
		// 1.5.
		float speed = lastSeen.TryGetValue(creature, out last) ? Vector3.Distance(position, last.position) / (Time.time - last.time) : 0;
		lastSeen[creature] = (position, Time.time);
		// The last field adds ", in the pool" only for an inactive creature.
		Say(string.Format("{0,-6} at {1}, heading {2:F0}, speed {3:F2}{4}", creature.name, position, creature.transform.eulerAngles.y, speed, creature.activeSelf ? "" : ", in the pool"));
	}

	private static void Say(string text) {
		// Each line starts with the game time, one decimal, right-aligned in five characters.
		System.Console.WriteLine("{0,5:F1}s  {1}", Time.time, text);
	}
}
