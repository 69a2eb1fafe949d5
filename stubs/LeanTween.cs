// Replaces LeanTween, the tweening library that the game shipped with: only the calls the scripts
// make. The tweens of an object run, linearly, in a LeanTween script that it is given.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour {

	private class Tween {
		public float from, to, time, elapsed;
		public Action<float> apply;
		public bool cancellable;
	}

	private readonly List<Tween> tweens = new List<Tween>();

	// Sends the value, from from to to over time seconds, to the object's method each frame
	public static void value(GameObject gameObject, string callOnUpdate, float from, float to, float time) {
		Add(gameObject, from, to, time, value => gameObject.SendMessage(callOnUpdate, value), true);
	}

	public static void moveY(GameObject gameObject, float to, float time) {
		Transform moved = gameObject.transform;
		Add(gameObject, moved.position.y, to, time, y => moved.position = new Vector3(moved.position.x, y, moved.position.z), true);
	}

	public static void cancel(GameObject gameObject) {
		LeanTween runner = gameObject.GetComponent<LeanTween>();
		if(runner != null) {
			runner.tweens.RemoveAll(tween => tween.cancellable);
		}
	}

	internal static void Add(GameObject gameObject, float from, float to, float time, Action<float> apply, bool cancellable) {
		LeanTween runner = gameObject.GetComponent<LeanTween>() ?? gameObject.AddComponent<LeanTween>();
		runner.tweens.Add(new Tween { from = from, to = to, time = time, apply = apply, cancellable = cancellable });
	}

	void Update() {
		foreach(Tween tween in tweens.ToArray()) {
			tween.elapsed = Math.Min(tween.elapsed + Time.deltaTime, tween.time);
			tween.apply(tween.from + (tween.to - tween.from) * tween.elapsed / tween.time);
			if(tween.elapsed >= tween.time) {
				tweens.Remove(tween);
			}
		}
	}
}
