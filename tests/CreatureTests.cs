/*
 * Drives creature behaviour through a scene built fresh for each test and checks wandering,
 * reacting, fleeing, fighting, damage, death and the return to the pool. Each test builds its
 * creatures, lets the scene settle for two seconds with Scene.Run, then steps it with Scene.Run or
 * one Engine.Frame at a time and compares positions, headings, enabled components, playing clips
 * and the player's and manager's numbers. Fields that tests must control, such as chanceToReact,
 * are set by name through Scene.Set.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using BehaveType = EnemyBehaviorController.BehaveType;

// The engine stand-in's state is static: one scene at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]


// One test a job, on the example's scene, then the rules the jobs rest on

public class CreatureTests {

	/// <summary>
	/// Built anew in the constructor, so every test starts from a fresh scene.
	/// </summary>
	private readonly Scene scene;

	public CreatureTests() {
		// The seed is set before the scene is built, so every random choice made by building or
		// running it repeats from run to run.
		Random.InitState(3);
		scene = new Scene();
	}

	// A creature at x, built with the scene: the scene starts when it first runs
	private GameObject Creature(BehaveType behaviour = BehaveType.Aggressive, float x = 0) {
		return scene.Creature("Raptor", behaviour, new Vector3(x, 0, 0));
	}

	/// <summary>
	/// Puts the player `distance` units behind the creature along -z, at the creature's height.
	/// </summary>
	private void PlacePlayer(GameObject creature, float distance) {
		scene.player.transform.position = creature.transform.position + new Vector3(0, 0, -distance);
	}

	// Heading change from one angle to another, -180 to 180
	private static float Turned(float from, float to) {
		// C#'s % keeps the sign of the dividend, so 540 is added before the second %. From 350 to
		// 10: -340 % 360 = -340, plus 540 is 200, % 360 is 200, minus 180 gives 20. From 10 to 350
		// the same steps give -20.
		return ((to - from) % 360 + 540) % 360 - 180;
	}

	[Fact]
	public void WanderChangesSpeedMovesTiltsAndTurnsOnItsTimers() {
		GameObject creature = Creature();
		Scene.Run(2);
		Transform body = creature.transform;
		Animation animation = creature.GetComponent<Animation>();
		HashSet<string> clipsAtSpeed = new HashSet<string>();
		HashSet<double> turnRates = new HashSet<double>();
		// Each frame's speed and turn are measured across a single Engine.Frame, so both come out
		// per second.
		for(int frame = 0; frame < 3000; frame++) {
			Vector3 position = body.position;
			float heading = body.eulerAngles.y;
			Engine.Frame(Scene.FrameTime);
			float speed = Vector3.Distance(position, body.position) / Scene.FrameTime;
			foreach(string clip in new[] { "idle", "graze", "walk", "run" }) {
				if(animation.IsPlaying(clip)) {
					// The key is the clip name with the speed to two decimals, such as "walk
					// 0.33", so a clip is tied to the speed it moved at.
					clipsAtSpeed.Add(clip + speed.ToString(" 0.00"));
				}
			}
			turnRates.Add(System.Math.Round(System.Math.Abs(Turned(heading, body.eulerAngles.y)) / Scene.FrameTime));
		}
		Assert.Contains("walk 0.33", clipsAtSpeed);
		Assert.Contains("run 1.00", clipsAtSpeed);
		Assert.True(clipsAtSpeed.Contains("idle 0.00") || clipsAtSpeed.Contains("graze 0.00"));
		Assert.Contains(36, turnRates);		// a tenth of a turn a second: tilts
		Assert.Contains(180, turnRates);	// half a turn a second: turns

		// Disabling the idle behaviour must stop all movement, and enabling it again must reset
		// the heading to 0.
		EnemyIdleBehavior idle = creature.GetComponent<EnemyIdleBehavior>();
		idle.enabled = false;
		Vector3 stopped = body.position;
		Scene.Run(20);
		Assert.Equal(stopped, body.position);
		idle.enabled = true;
		Assert.Equal(0, body.eulerAngles.y);
		Scene.Run(20);
		Assert.NotEqual(stopped, body.position);
		// The creature was built at the origin, so ResetState is expected to move it back there.
		idle.ResetState();
		Assert.Equal(Vector3.zero, body.position);
	}

	[Fact]
	public void PerimeterBreachSwitchesToFightingOrFleeingByChance() {
		GameObject fighter = Creature();
		GameObject fleer = Creature(BehaveType.Evasive, 10);
		Scene.Run(2);
		Collider player = scene.player.GetComponent<Collider>();
		EnemyBehaviorController controller = fighter.GetComponent<EnemyBehaviorController>();

		// With a chance of 0 a breach must not start a fight; with 1 it always does.
		Scene.Set(controller, "chanceToReact", 0.0f);
		controller.PerimeterBreach(player);
		Assert.False(fighter.GetComponent<EnemyAggressiveScript>().enabled);

		Scene.Set(controller, "chanceToReact", 1.0f);
		controller.PerimeterBreach(player);
		Assert.True(fighter.GetComponent<EnemyAggressiveScript>().enabled);
		Assert.False(fighter.GetComponent<EnemyIdleBehavior>().enabled);
		// Reacting is expected to start the creature's sound as well.
		Assert.True(fighter.GetComponent<AudioSource>().isPlaying);

		Scene.Set(fleer.GetComponent<EnemyBehaviorController>(), "chanceToReact", 1.0f);
		fleer.GetComponent<EnemyBehaviorController>().PerimeterBreach(player);
		Assert.True(fleer.GetComponent<EnemyEvasiveBehavior>().enabled);
		Assert.False(fleer.GetComponent<EnemyIdleBehavior>().enabled);
	}

	[Fact]
	public void ReactSkipsTheChanceAndADeadCreatureDoesNotReact() {
		GameObject creature = Creature();
		GameObject dead = Creature(BehaveType.Aggressive, 10);
		Scene.Run(2);
		EnemyBehaviorController controller = creature.GetComponent<EnemyBehaviorController>();
		Scene.Set(controller, "chanceToReact", 0.0f);
		// React starts a fight even when chanceToReact is 0, unlike PerimeterBreach.
		controller.PlayAgitatedSound();
		Assert.True(creature.GetComponent<AudioSource>().isPlaying);
		controller.React();
		Assert.True(creature.GetComponent<EnemyAggressiveScript>().enabled);

		EnemyAggressiveScript fight = dead.GetComponent<EnemyAggressiveScript>();
		// With one health left, a single poison hit kills; neither the breach nor React may then
		// re-enable the fight.
		fight.SetCurHealth(1);
		dead.SendMessage("DamagedByPoison");
		Scene.Set(dead.GetComponent<EnemyBehaviorController>(), "chanceToReact", 1.0f);
		dead.GetComponent<EnemyBehaviorController>().PerimeterBreach(scene.player.GetComponent<Collider>());
		dead.GetComponent<EnemyBehaviorController>().React();
		Assert.True(fight.dead);
		Assert.False(fight.enabled);
	}

	[Fact]
	public void WallsAndWaterTurnTheCreature() {
		GameObject wandering = Creature(BehaveType.Aggressive, -50);
		GameObject fighting = Creature(BehaveType.Aggressive, 50);
		Scene.Run(2);
		fighting.GetComponent<EnemyBehaviorController>().React();
		scene.player.transform.position = fighting.transform.position + fighting.transform.forward * 10;
		foreach(GameObject creature in new[] { wandering, fighting }) {
			// Each wall is 3.5 ahead of its creature and lowered by 0.45.
			scene.Box("Wall", creature.transform.position + creature.transform.forward * 3.5f - new Vector3(0, 0.45f, 0), new Vector3(3, 1, 3));
		}
		float heading = wandering.transform.eulerAngles.y;
		Engine.Frame(Scene.FrameTime);
		// In one frame the wandering creature turns by 2 degrees and gains no upward speed, while
		// the fighting one gets an upward velocity of 5.
		Assert.Equal(2, Turned(heading, wandering.transform.eulerAngles.y), 2);
		Assert.Equal(0, wandering.GetComponent<Rigidbody>().velocity.y);
		Assert.Equal(5, fighting.GetComponent<Rigidbody>().velocity.y);

		fighting.transform.position = new Vector3(50, 0, -50);
		wandering.transform.position = new Vector3(-50, 0, -50);
		PlacePlayer(fighting, 10);
		Random.InitState(1);	// the speed it returns to is a moving one
		// A zero-sized box named EnemyWall serves only as the collider handed to PerimeterBreach.
		// It must end the fight, bring back the idle behaviour and turn the creature to a heading
		// of 180 within 1.1 s.
		fighting.GetComponent<EnemyBehaviorController>().PerimeterBreach(scene.Box("EnemyWall", new Vector3(0, 0, 500), Vector3.zero).GetComponent<Collider>());
		Assert.False(fighting.GetComponent<EnemyAggressiveScript>().enabled);
		Assert.True(fighting.GetComponent<EnemyIdleBehavior>().enabled);
		Scene.Run(1.1f);
		Assert.Equal(180, fighting.transform.eulerAngles.y, 1);

		heading = wandering.transform.eulerAngles.y;
		// A breach by Water turns a wandering creature about half a turn from where it was
		// heading.
		wandering.GetComponent<EnemyBehaviorController>().PerimeterBreach(scene.Box("Water", new Vector3(0, 0, 500), Vector3.zero).GetComponent<Collider>());
		Scene.Run(1.1f);
		Assert.Equal(180, System.Math.Abs(Turned(heading, wandering.transform.eulerAngles.y)), 1);
	}

	[Fact]
	public void CreatureIsSetOnTheGroundUpToOneBelowAndTiltedToIt() {
		GameObject low = scene.Creature("Low", BehaveType.Aggressive, new Vector3(0, 0.9f, 0));
		GameObject high = scene.Creature("High", BehaveType.Aggressive, new Vector3(10, 1.2f, 0));
		low.transform.rotation = Quaternion.Euler(20, 0, 10);
		// After one frame the creature at 0.9 is set down to 0 and the one at 1.2 stays where it
		// was.
		Engine.Frame(Scene.FrameTime);
		Assert.Equal(0, low.transform.position.y, 3);
		Assert.Equal(1.2f, high.transform.position.y, 3);
		Scene.Run(2);
		// After two seconds the tilt set by Euler(20, 0, 10) is gone and the creature stands
		// upright.
		Assert.True(low.transform.up.y > 0.999f);
	}

	[Fact]
	public void EnablingPicksOneOfItsMaterialsAtRandom() {
		GameObject creature = Creature();
		Renderer look = creature.GetComponent<Renderer>();
		HashSet<Material> picked = new HashSet<Material>();
		// Ten disable and enable cycles are expected to show exactly two different materials, none
		// of them null.
		for(int i = 0; i < 10; i++) {
			creature.SetActive(false);
			creature.SetActive(true);
			picked.Add(look.material);
		}
		Assert.Equal(2, picked.Count);
		Assert.DoesNotContain(null, picked);

		// With a single material, enabling leaves the renderer's material null.
		Scene.Set(creature.GetComponent<EnemyBehaviorController>(), "myMaterials", new[] { new Material() });
		look.material = null;
		creature.SetActive(false);
		creature.SetActive(true);
		Assert.Null(look.material);
	}

	[Fact]
	public void FleeingRunsForwardThenReturnsToIdleAfterTenSeconds() {
		GameObject creature = Creature(BehaveType.Evasive);
		Scene.Run(2);
		EnemyEvasiveBehavior flee = creature.GetComponent<EnemyEvasiveBehavior>();
		float heading = creature.transform.eulerAngles.y;
		creature.GetComponent<EnemyBehaviorController>().React();
		// The flight starts within 30 degrees of the heading the creature had.
		Assert.InRange(Turned(heading, creature.transform.eulerAngles.y), -30, 30);
		Vector3 start = creature.transform.position;
		Scene.Run(1);
		// It runs 5 units in the first second.
		Assert.Equal(5, Vector3.Distance(start, creature.transform.position), 2);
		Assert.True(creature.GetComponent<Animation>().IsPlaying("run"));
		// Ten seconds after React the flight ends: it is still on at 9.9 s and off by 10.1 s.
		Scene.Run(8.9f);
		Assert.True(flee.enabled);
		Scene.Run(0.2f);
		Assert.False(flee.enabled);
		Assert.True(creature.GetComponent<EnemyIdleBehavior>().enabled);

		flee.Spooked();
		Scene.Run(5);
		heading = creature.transform.eulerAngles.y;
		// A second Spooked five seconds in turns the creature by at most 90 degrees and restarts
		// the ten-second count, so it lasts until 14.9 s and ends by 15.1 s.
		flee.Spooked();
		Assert.InRange(Turned(heading, creature.transform.eulerAngles.y), -90, 90);
		Scene.Run(9.9f);
		Assert.True(flee.enabled);
		Scene.Run(0.2f);
		Assert.False(flee.enabled);
	}

	[Fact]
	public void FightingCreatureFacesClosesInAndAttacksOnItsFirstApproach() {
		GameObject creature = Creature();
		Scene.Run(2);
		PlacePlayer(creature, 8);
		creature.GetComponent<EnemyBehaviorController>().React();
		Animation animation = creature.GetComponent<Animation>();
		float attacked = -1;
		// The loop stops on the first damage to the player or at 10 s of game time.
		while(scene.player.health == 100 && Time.time < 10) {
			Engine.Frame(Scene.FrameTime);
			if(attacked < 0 && animation.IsPlaying("bite")) {
				attacked = Time.time;
			}
		}
		Assert.Equal(95, scene.player.health);
		// The hit lands about half a second after the bite clip starts.
		Assert.Equal(0.5f, Time.time - attacked, 1);
		Vector3 toPlayer = scene.player.transform.position - creature.transform.position;
		Assert.InRange(Vector3.Distance(toPlayer, Vector3.zero), 0, 5);
		// The creature's forward direction is compared with the unit vector toward the player.
		Assert.True(Vector3.Distance(creature.transform.forward, toPlayer * (1 / Vector3.Distance(toPlayer, Vector3.zero))) < 0.2f);

		// After the first approach, with the player kept in reach, it holds or backs off at random
		HashSet<string> moves = new HashSet<string>();
		// The player is put back 4 away every frame so that it stays in reach.
		for(int frame = 0; frame < 10000; frame++) {
			PlacePlayer(creature, 4);
			Engine.Frame(Scene.FrameTime);
			moves.Add(creature.GetComponent<EnemyAggressiveScript>().curFightState.ToString());
			if(animation.IsPlaying("walkBack")) {
				moves.Add("back");
			}
		}
		// Superset checks that every fight state or move seen is one of these three; it does not
		// require all three to appear.
		Assert.Superset(new HashSet<string> { "still", "back", "punching" }, moves);
	}

	[Fact]
	public void FightEndsWhenThePlayerIsFarOrAtTheBase() {
		GameObject creature = Creature();
		Scene.Run(2);
		EnemyBehaviorController controller = creature.GetComponent<EnemyBehaviorController>();
		EnemyAggressiveScript fight = creature.GetComponent<EnemyAggressiveScript>();

		// Over 13 away: back to idle 10 s after the player was first seen there
		PlacePlayer(creature, 4);
		controller.React();
		Scene.Run(0.4f);
		// The player is held 20 away: the fight is still on after these frames and ends within the
		// next 0.3 s.
		for(int frame = 0; frame < 505; frame++) {
			PlacePlayer(creature, 20);
			Engine.Frame(Scene.FrameTime);
		}
		Assert.True(fight.enabled);
		Scene.Run(0.3f);
		Assert.False(fight.enabled);
		Assert.True(creature.GetComponent<EnemyIdleBehavior>().enabled);

		// Over 33 away: at once
		controller.React();
		// At 40 away the fight ends within 0.32 s and the controller reports itself inactive.
		PlacePlayer(creature, 40);
		Scene.Run(0.32f);
		Assert.False(fight.enabled);
		Assert.False(controller.CheckIsActive());

		// Turned to the base, then idle after 4 s
		controller.React();
		PlacePlayer(creature, 4);
		// The base is 50 away along -x, so facing it means forward.x is near -1.
		Transform home = new GameObject("Base").transform;
		home.position = creature.transform.position + new Vector3(-50, 0, 0);
		controller.ReturnToBase(home);
		// After ReturnToBase the controller stays active until 3.9 s and is inactive by 4.1 s.
		Scene.Run(3.9f);
		Assert.True(controller.CheckIsActive());
		Assert.True(creature.transform.forward.x < -0.9f);
		Scene.Run(0.2f);
		Assert.False(controller.CheckIsActive());

		// Killed while turned to the base, then taken from the pool: it fights again
		controller.React();
		controller.ReturnToBase(home);
		// A 100-damage bite kills the creature; after 14 s it is activated again and must damage
		// the player within a second.
		fight.Bitten(100);
		Scene.Run(14);
		creature.SetActive(true);
		PlacePlayer(creature, 4);
		int health = scene.player.health;
		Scene.Run(1);
		Assert.True(scene.player.health < health);
	}

	[Fact]
	public void GrowthAtLevelFive() {
		// The level is set before the creature is built. The creature then has 40 health instead
		// of 20, bites for 7 instead of 5, and gives 156 experience instead of 150.
		scene.player.level = 5;
		GameObject creature = Creature();
		Scene.Run(2);
		EnemyAggressiveScript fight = creature.GetComponent<EnemyAggressiveScript>();
		PlacePlayer(creature, 4);
		creature.GetComponent<EnemyBehaviorController>().React();
		Assert.Equal(40, fight.GetCurHealth());
		Scene.Run(1);
		Assert.Equal(93, scene.player.health);
		fight.Bitten(1, false, true);
		Assert.Equal(156, scene.manager.experience);
	}

	[Fact]
	public void StunStopsItWithItsParticlesForOneSecond() {
		GameObject creature = Creature();
		Scene.Run(2);
		PlacePlayer(creature, 10);
		creature.GetComponent<EnemyBehaviorController>().React();
		Scene.Run(0.4f);
		// While stunned the creature's particles play and it holds still until at least 0.98 s,
		// then moves again by 1.08 s.
		creature.GetComponent<EnemyAggressiveScript>().StunEnemy();
		Vector3 stunnedAt = creature.transform.position;
		Assert.True(creature.GetComponent<ParticleSystem>().isPlaying);
		Scene.Run(0.98f);
		Assert.Equal(stunnedAt, creature.transform.position);
		Scene.Run(0.1f);
		Assert.NotEqual(stunnedAt, creature.transform.position);
	}

	[Fact]
	public void BiteTakesTheDamageShowsItOverTheCreatureAndPlaysTheHitClip() {
		GameObject creature = Creature();
		Scene.Run(2);
		EnemyAggressiveScript fight = creature.GetComponent<EnemyAggressiveScript>();
		// Bitten returns true for a live creature; 4 damage from 20 leaves 16.
		Assert.True(fight.Bitten(4));
		Assert.Equal(16, fight.GetCurHealth());
		Assert.True(fight.enabled);
		Assert.True(creature.GetComponent<Animation>().IsPlaying("hit"));
		HUDText text = scene.damageTexts[0];
		Assert.Equal(4, text.entries[0].value);
		Assert.Equal(Color.white, text.entries[0].color);
		Scene.Run(0.2f);
		// 0.2 s later the damage text sits at the creature's position, and its entries are gone by
		// 0.6 s.
		Assert.Equal(creature.transform.position, text.transform.position);
		Scene.Run(0.4f);
		Assert.Empty(text.entries);
	}

	[Fact]
	public void CritsTripleInstaKillsTakeAllAndTheDeadAndTheTextPoolRefuse() {
		GameObject[] creatures = { Creature(), Creature(BehaveType.Aggressive, 10), Creature(BehaveType.Aggressive, 20) };
		Scene.Run(2);
		EnemyAggressiveScript fight = creatures[0].GetComponent<EnemyAggressiveScript>();
		// A critical bite triples the damage: 4 becomes 12, health drops from 20 to 8, and the
		// text is yellow.
		fight.Bitten(4, true);
		Assert.Equal(8, fight.GetCurHealth());
		Assert.Equal(12, scene.damageTexts[0].entries[0].value);
		Assert.Equal(Color.yellow, scene.damageTexts[0].entries[0].color);

		creatures[1].GetComponent<EnemyAggressiveScript>().Bitten(1);
		// The third bite still returns true, but neither damage text gains an entry for it, since
		// both texts are already in use.
		Assert.True(creatures[2].GetComponent<EnemyAggressiveScript>().Bitten(1));
		Assert.Single(scene.damageTexts[1].entries);
		Assert.Single(scene.damageTexts[0].entries);

		// An insta-kill removes the remaining 8 health; a later Bitten on the dead creature
		// returns false.
		fight.Bitten(1, false, true);
		Assert.Equal(0, fight.GetCurHealth());
		Assert.True(fight.dead);
		Assert.False(fight.Bitten(4));
	}

	[Fact]
	public void DeathGivesExperienceWalksOffSinksAndReturnsToThePool() {
		GameObject creature = Creature();
		Scene.Run(2);
		EnemyAggressiveScript fight = creature.GetComponent<EnemyAggressiveScript>();
		PlacePlayer(creature, 4);
		scene.player.lockedOnEnemy = creature;
		creature.GetComponent<EnemyBehaviorController>().React();
		Scene.Run(1);
		creature.SendMessage("DamagedByPoison");
		float heading = creature.transform.eulerAngles.y;
		fight.Bitten(100);
		// Dying turns the creature half a turn and gives 150 experience. It clears the player's
		// lock but keeps the manager's target until 0.22 s later.
		Assert.Equal(180, System.Math.Abs(Turned(heading, creature.transform.eulerAngles.y)), 0);
		Assert.Equal(150, scene.manager.experience);
		Assert.Null(scene.player.lockedOnEnemy);
		Assert.Same(creature, scene.manager.targetEnemy);
		Scene.Run(0.22f);
		Assert.Null(scene.manager.targetEnemy);
		Vector3 position = creature.transform.position;
		Scene.Run(1.5f);
		Assert.True(creature.GetComponent<AudioSource>().isPlaying);
		// It walks about 15 units in the next 1.5 s, then sinks below -0.5.
		Assert.Equal(15, Vector3.Distance(position, creature.transform.position), 0);
		Scene.Run(9);
		Assert.True(creature.transform.position.y < -0.5f);
		Scene.Run(2);
		// It is still active 12.72 s after death and inactive by 13.12 s.
		Assert.True(creature.activeSelf);
		Scene.Run(0.4f);
		Assert.False(creature.activeSelf);
	}

	[Fact]
	public void PoisonTakesOneShowsItUpdatesTheTargetAndKills() {
		GameObject creature = Creature();
		Scene.Run(2);
		EnemyAggressiveScript fight = creature.GetComponent<EnemyAggressiveScript>();
		creature.SendMessage("DamagedByPoison");
		// Poison takes one health, so 19 of 20 shows as 0.95 in the manager.
		Assert.Equal(19, fight.GetCurHealth());
		Assert.Equal(1, scene.damageTexts[0].entries[0].value);
		Assert.Equal("Raptor", scene.manager.targetName);
		Assert.Equal(0.95f, scene.manager.targetHealthPercentage);
		fight.SetCurHealth(1);
		creature.SendMessage("DamagedByPoison");
		Assert.True(fight.dead);
		Assert.Equal(150, scene.manager.experience);
	}

	[Fact]
	public void EatenReturnsToThePoolHalfASecondLater() {
		GameObject creature = Creature();
		Scene.Run(2);
		// The creature stays active at 0.46 s after Eaten and is gone by 0.52 s.
		creature.GetComponent<EnemyIdleBehavior>().Eaten();
		Scene.Run(0.46f);
		Assert.True(creature.activeSelf);
		Scene.Run(0.06f);
		Assert.False(creature.activeSelf);
	}
}
