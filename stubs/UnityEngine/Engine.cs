// Not part of Unity: the host's side of this stand-in for the engine. The host registers a builder for
// each scene, loads one and steps frames; each frame runs Start and Update, coroutines, velocities,
// trigger enters, then destroys and a pending level load, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static Dictionary<GameObject, float> dying = new Dictionary<GameObject, float>();
		internal static int? pendingLevel;
		static bool loading;
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		class Routine {
			internal MonoBehaviour owner;
			internal IEnumerator steps;
			internal float wait;
		}

		// The live objects of the scene, in the order they were made.
		public static IEnumerable<GameObject> sceneObjects {
			get { return objects; }
		}

		// Takes an object the builder made, with its children, out of the scene: a prefab, which only
		// Instantiate copies into it.
		public static GameObject Prefab(GameObject prefab) {
			objects.Remove(prefab);
			foreach (var child in prefab.transform.children) {
				Prefab(child.gameObject);
			}
			return prefab;
		}

		// The scene's objects go, the builder makes the new ones and sets their fields, then every
		// active one gets Awake, then Start.
		public static void Load(int level) {
			foreach (var o in objects.ToList()) {
				destroy(o);
			}
			routines.Clear();
			dying.Clear();
			touching.Clear();
			pendingLevel = null;
			Application.loadedLevel = level;
			Console.WriteLine("load level " + level);
			loading = true;
			scenes[level]();
			loading = false;
			foreach (var o in objects.Where(o => o.transform.parent is null).ToList()) {
				awake(o);
			}
			start(objects.ToList());
		}

		public static void Step(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			var live = objects.ToList();
			start(live);
			foreach (var behaviour in behaviours(live)) {
				if (behaviour.started) {
					send(behaviour, "Update");
				}
			}
			foreach (var routine in routines.ToList()) {
				if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy) {
					routines.Remove(routine);
				} else if ((routine.wait -= Time.deltaTime) <= 0 && !advance(routine)) {
					routines.Remove(routine);
				}
			}
			foreach (var o in live.Where(alive)) {
				var body = o.GetComponent<Rigidbody2D>();
				if (body != null) {
					o.transform.position += (Vector3)body.velocity * Time.deltaTime;
				}
				foreach (var sound in o.GetComponents<AudioSource>().Where(s => s.isPlaying)) {
					sound.time += seconds;
					sound.isPlaying = sound.loop || sound.time < AudioSource.CLIP_LENGTH;
				}
			}
			triggers();
			foreach (var o in dying.Keys.ToList()) {
				if ((dying[o] -= Time.deltaTime) <= 0) {
					dying.Remove(o);
					destroy(o);
				}
			}
			if (pendingLevel.HasValue) {
				Load(pendingLevel.Value);
			}
			Input.mouseButtonDown = Input.mouseButtonUp = false;
			Input.keyDown = KeyCode.None;
		}

		static void start(List<GameObject> live) {
			foreach (var behaviour in behaviours(live)) {
				if (behaviour.awoken && !behaviour.started) {
					behaviour.started = true;
					send(behaviour, "Start");
				}
			}
		}

		static bool alive(GameObject o) {
			return !o.destroyed && o.activeInHierarchy;
		}

		static IEnumerable<MonoBehaviour> behaviours(List<GameObject> live) {
			return live.Where(alive).SelectMany(o => o.GetComponents<MonoBehaviour>());
		}

		internal static IEnumerable<Collider2D> colliders() {
			return objects.Where(alive).Select(o => o.collider2D).Where(c => c != null && c.enabled);
		}

		// Calls OnTriggerEnter2D on both objects when two colliders start to overlap and one is a trigger.
		static void triggers() {
			var now = new HashSet<(Collider2D, Collider2D)>();
			var all = colliders().ToList();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					var pair = (all[i], all[j]);
					if (!all[i].overlaps(all[j])) {
						continue;
					}
					now.Add(pair);
					if (!touching.Contains(pair) && (all[i].isTrigger || all[j].isTrigger)) {
						foreach (var behaviour in all[i].GetComponents<MonoBehaviour>()) {
							send(behaviour, "OnTriggerEnter2D", all[j]);
						}
						foreach (var behaviour in all[j].GetComponents<MonoBehaviour>()) {
							send(behaviour, "OnTriggerEnter2D", all[i]);
						}
					}
				}
			}
			touching = now;
		}

		internal static void awake(GameObject o) {
			if (loading || !o.activeInHierarchy || !objects.Contains(o)) {
				return;
			}
			foreach (var behaviour in o.GetComponents<MonoBehaviour>().Where(b => !b.awoken)) {
				behaviour.awoken = true;
				send(behaviour, "Awake");
			}
			foreach (var child in o.transform.children.ToList()) {
				awake(child.gameObject);
			}
		}

		static void destroy(GameObject o) {
			foreach (var child in o.transform.children.ToList()) {
				destroy(child.gameObject);
			}
			o.destroyed = true;
			foreach (var component in o.components) {
				component.destroyed = true;
			}
			o.transform.parent = null;
			objects.Remove(o);
		}

		internal static void startCoroutine(MonoBehaviour owner, IEnumerator steps) {
			var routine = new Routine { owner = owner, steps = steps };
			if (advance(routine)) {
				routines.Add(routine);
			}
		}

		static bool advance(Routine routine) {
			if (!routine.steps.MoveNext()) {
				return false;
			}
			var wait = routine.steps.Current as WaitForSeconds;
			routine.wait = wait == null ? 0 : wait.seconds;
			return true;
		}

		static void send(MonoBehaviour behaviour, string message, params object[] args) {
			var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return;
			}
			try {
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
