// Replaces iTween, the tweening library that the game shipped with: only RotateBy and Hash. Its
// turns run on the LeanTween replacement's tweens, which LeanTween.cancel leaves alone.
using System;
using System.Collections;
using UnityEngine;

public static class iTween {

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for(int i = 0; i < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	// Turns the object by "x", "y" and "z" whole turns in its local space, linearly over "time"
	public static void RotateBy(GameObject target, Hashtable args) {
		Vector3 turn = new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), Convert.ToSingle(args["z"])) * 360;
		float turned = 0;
		LeanTween.Add(target, 0, 1, args["time"] == null ? 1 : Convert.ToSingle(args["time"]), part => {
			target.transform.Rotate(turn * (part - turned));
			turned = part;
		}, false);
	}
}
