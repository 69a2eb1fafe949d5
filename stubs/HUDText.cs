// Replaces HUDText, the floating-text script that the game shipped with: Add holds an entry for
// its time, and the entries held are what would show.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour {

	public class Entry {
		public int value;
		public Color color;
		public float endTime;
	}

	public readonly List<Entry> entries = new List<Entry>();

	public void Add(int value, Color color, float stayDuration) {
		entries.Add(new Entry { value = value, color = color, endTime = Time.time + stayDuration });
	}

	void Update() {
		entries.RemoveAll(entry => entry.endTime <= Time.time);
	}
}
