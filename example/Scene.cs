using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


// Builds the scene in code, as the game's scene and its prefabs would: each object is built
// inactive, its serialized fields are set, then it is activated. The example and the tests use it.

public class Scene {

	public const int GroundLayer = 8;				// The one layer in the creatures' ray mask
	public const float FrameTime = 0.02f;

	public readonly SimManager manager;
	public readonly PlayerController player;
	public readonly HUDText[] damageTexts = new HUDText[2];

	private readonly List<GameObject> enemies = new List<GameObject>();

	public Scene() {
		Engine.NewScene();

		GameObject managerObject = new GameObject("SimManager");
		managerObject.SetActive(false);
		manager = managerObject.AddComponent<SimManager>();

		GameObject playerObject = new GameObject("Player");
		playerObject.tag = "Player";
		playerObject.transform.position = new Vector3(0, 0, -40);
		playerObject.AddComponent<Collider>().size = new Vector3(1, 2, 1);
		player = playerObject.AddComponent<PlayerController>();

		for(int i = 0; i < damageTexts.Length; i++) {
			GameObject text = new GameObject("DamageText" + i);
			text.SetActive(false);
			damageTexts[i] = text.AddComponent<HUDText>();
			text.AddComponent<UIFollowTarget>().enabled = false;
			text.SetActive(true);
		}

		manager.curPlayer = player;
		Set(manager, "damageTexts", damageTexts);
		Set(manager, "enemies", enemies.ToArray());
		managerObject.SetActive(true);

		Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
		Box("Water", new Vector3(0, -0.45f, 60), new Vector3(200, 1, 10));	// a strip just above the ground
	}

	// A creature as its prefab holds it: every part the four scripts use, with the aggressive and
	// evasive behaviours off
	public GameObject Creature(string name, EnemyBehaviorController.BehaveType behaviour, Vector3 position) {
		GameObject creature = new GameObject(name);
		creature.SetActive(false);
		creature.transform.position = position;
		creature.AddComponent<Rigidbody>();
		creature.AddComponent<Collider>().size = new Vector3(1, 1, 2);
		creature.AddComponent<AudioSource>().clip = Clip("breath", 1.0f);
		Renderer look = creature.AddComponent<Renderer>();
		Animation animation = creature.AddComponent<Animation>();
		foreach(string clip in new[] { "idle", "graze", "walk", "run", "walkBack", "hit", "bite" }) {
			animation.AddClip(clip, 1.5f);
		}
		ParticleSystem stars = creature.AddComponent<ParticleSystem>();
		creature.AddComponent<SmoothLookAt>().enabled = false;

		EnemyIdleBehavior idle = creature.AddComponent<EnemyIdleBehavior>();
		idle.myAnimation = animation;
		idle.initPosition = position;
		Set(idle, "idleAnimationNames", new[] { "idle", "graze" });
		Set(idle, "walkAnimationName", "walk");
		Set(idle, "runAnimationName", "run");

		EnemyAggressiveScript fight = creature.AddComponent<EnemyAggressiveScript>();
		fight.enabled = false;
		fight.myAnimation = animation;
		fight.enemyName = name;
		Set(fight, "maxHealth", 20);
		Set(fight, "idleAnimationName", "idle");
		Set(fight, "walkForwardAnimationName", "walk");
		Set(fight, "walkBackwardAnimationName", "walkBack");
		Set(fight, "hitAnimationName", "hit");
		Set(fight, "attackAnimationNames", new[] { "bite" });
		Set(fight, "deathSound", Clip("death", 2.0f));
		Set(fight, "attackSound", Clip("snap", 0.4f));
		Set(fight, "myDamageTextPosition", creature.transform);
		Set(fight, "myStunnedParticleEffect", stars);

		EnemyEvasiveBehavior flee = creature.AddComponent<EnemyEvasiveBehavior>();
		flee.enabled = false;
		flee.myAnimation = animation;
		Set(flee, "runClipName", "run");

		EnemyBehaviorController controller = creature.AddComponent<EnemyBehaviorController>();
		controller.enemyIndex = enemies.Count;
		Set(controller, "myRenderer", look);
		Set(controller, "myBehavior", behaviour);
		Set(controller, "myIdleBehavior", idle);
		Set(controller, "myAgressiveBehavior", fight);
		Set(controller, "myEvasiveBehavior", flee);
		Set(controller, "aggrivatedSounds", new[] { Clip("growl", 0.5f) });
		Set(controller, "rayLayerMask", (LayerMask)(1 << GroundLayer));
		Set(controller, "myMaterials", new[] { new Material { name = "plain" }, new Material { name = "striped" } });

		enemies.Add(creature);
		Set(manager, "enemies", enemies.ToArray());
		creature.SetActive(true);
		return creature;
	}

	// A box on the ground layer, tagged "Ground", "Water", "Wall" or "EnemyWall"
	public GameObject Box(string tag, Vector3 centre, Vector3 size) {
		GameObject box = new GameObject(tag);
		box.tag = tag;
		box.layer = GroundLayer;
		box.transform.position = centre;
		box.AddComponent<Collider>().size = size;
		return box;
	}

	// Runs the frame loop for this many seconds of game time
	public static void Run(float seconds) {
		for(int frame = (int)System.Math.Round(seconds / FrameTime); frame > 0; frame--) {
			Engine.Frame(FrameTime);
		}
	}

	// Sets a serialized field, as loading the scene does
	public static void Set(object script, string field, object value) {
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
	}

	private static AudioClip Clip(string name, float length) {
		return new AudioClip { name = name, length = length };
	}
}
