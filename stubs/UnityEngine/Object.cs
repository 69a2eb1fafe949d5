// Stand-in for the game engine (UnityEngine), which cannot run here: objects, components, their
// life cycle and the frame loop, with only the members that the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	// Marks a private field that the scene sets
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}

	public class Object {
		public string name;

		// Nothing is destroyed here, so an object is false only when null
		public static implicit operator bool(Object obj) {
			return obj != null;
		}
	}

	public class GameObject : Object {
		internal static readonly List<GameObject> all = new List<GameObject>();

		private readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		// Awake (once) and OnEnable on activation, OnDisable on deactivation
		public void SetActive(bool value) {
			if(activeSelf != value) {
				activeSelf = value;
				foreach(Component component in components.ToArray()) {
					component.Activated(value);
				}
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if(activeSelf) {
				component.Activated(true);
			}
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		// Calls the method on every script of this object, private and disabled ones too
		public void SendMessage(string methodName, object value = null) {
			foreach(MonoBehaviour script in GetScripts()) {
				script.Call(methodName, value);
			}
		}

		internal MonoBehaviour[] GetScripts() {
			return components.OfType<MonoBehaviour>().ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		// The old shortcuts to the object's own components
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal virtual void Activated(bool active) {}
	}

	public class Behaviour : Component {
		private bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if(isEnabled != value) {
					isEnabled = value;
					if(gameObject.activeSelf) {
						Switched(value);
					}
				}
			}
		}

		internal virtual void Switched(bool on) {}
	}

	public class MonoBehaviour : Behaviour {
		private class Pending {
			public MonoBehaviour target;
			public string methodName;
			public float due, repeatRate;
		}

		// Invokes of every script: they run on while a script is disabled, until cancelled
		private static readonly List<Pending> pending = new List<Pending>();

		private bool awoken;
		private bool started;

		public void Invoke(string methodName, float time) {
			InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			pending.Add(new Pending { target = this, methodName = methodName, due = Time.time + time, repeatRate = repeatRate });
		}

		public void CancelInvoke() {
			pending.RemoveAll(invoke => invoke.target == this);
		}

		public void CancelInvoke(string methodName) {
			pending.RemoveAll(invoke => invoke.target == this && invoke.methodName == methodName);
		}

		internal override void Activated(bool active) {
			if(active && !awoken) {
				awoken = true;
				Call("Awake");
			}
			if(enabled) {
				Switched(active);
			}
		}

		internal override void Switched(bool on) {
			Call(on ? "OnEnable" : "OnDisable");
		}

		// Calls a method of the script by name, private ones too, with the value if it takes one
		internal void Call(string methodName, object value = null) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null) {
				object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		// Start once before the first step, then the step, while enabled on an active object
		internal void Step(string methodName) {
			if(!started && enabled && gameObject.activeSelf) {
				started = true;
				Call("Start");
			}
			if(started && enabled && gameObject.activeSelf && methodName != "Start") {
				Call(methodName);
			}
		}

		internal static void RunDueInvokes() {
			foreach(Pending invoke in pending.Where(invoke => invoke.due <= Time.time).OrderBy(invoke => invoke.due).ToArray()) {
				if(pending.Contains(invoke)) {		// not cancelled by an earlier one
					if(invoke.repeatRate > 0) {
						invoke.due += invoke.repeatRate;
					}
					else {
						pending.Remove(invoke);
					}
					invoke.target.Call(invoke.methodName);
				}
			}
		}

		internal static void ClearInvokes() {
			pending.Clear();
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1.0f;
	}

	// The engine's own part: a new scene, and its frame loop
	public static class Engine {

		public static void NewScene() {
			GameObject.all.Clear();
			MonoBehaviour.ClearInvokes();
			Time.time = 0;
		}

		// Advances one frame: Start where due, FixedUpdate, Update, then the due invokes.
		// Animation and sound times follow Time.time.
		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach(string step in new[] { "Start", "FixedUpdate", "Update" }) {
				foreach(GameObject gameObject in GameObject.all.ToArray()) {
					foreach(MonoBehaviour script in gameObject.GetScripts()) {
						script.Step(step);
					}
				}
			}
			MonoBehaviour.RunDueInvokes();
		}
	}
}
