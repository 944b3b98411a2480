// Stands in for Unity's UnityEngine.Object, GameObject, Component, Transform and MonoBehaviour, which
// can't be had here: only the members that the game's scripts and the player call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 660, 661
namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		// Copies the object with its children and components; a script's field that points inside the
		// original's hierarchy points at the copy's part. The copy gets Awake at once.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			var copy = copyObject((GameObject)original, null, map);
			foreach (var behaviour in map.Values.OfType<MonoBehaviour>()) {
				for (var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
					foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
							| System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
						Object target;
						if (field.GetValue(behaviour) is Object value && map.TryGetValue(value, out target)) {
							field.SetValue(behaviour, target);
						}
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.awake(copy);
			return copy;
		}

		static GameObject copyObject(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(parent is null ? original.name + "(Clone)" : original.name);
			copy.tag = original.tag;
			copy.active = original.active;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			copy.transform.localScale = original.transform.localScale;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (var part in original.components.Where(c => !(c is Transform))) {
				var clone = (Component)part.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour) {
					behaviour.awoken = behaviour.started = false;
				}
				copy.components.Add(clone);
				map[part] = clone;
			}
			foreach (var child in original.transform.children) {
				copyObject(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		// The object goes at the end of the frame, or after t seconds of game time.
		public static void Destroy(Object obj) {
			Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t) {
			if (obj != null) {
				Engine.dying[(GameObject)obj] = t;
			}
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Collider2D collider2D {
			get { return GetComponent<Collider2D>(); }
		}

		// An object first made active gets Awake then, and Start before its first Update.
		public void SetActive(bool value) {
			active = value;
			Engine.awake(this);
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : Component {
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.awake(this);
			return component;
		}

		// The first live, active object of that name, as in Unity.
		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Collider2D collider2D {
			get { return GetComponent<Collider2D>(); }
		}

		public Rigidbody2D rigidbody2D {
			get { return GetComponent<Rigidbody2D>(); }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component {
			return gameObject.GetComponents<T>();
		}
	}

	// A parent moves its children; here it neither rotates nor scales them.
	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Setting the parent keeps the local position.
		public Transform parent {
			get { return parentTransform; }
			set {
				if (!(parentTransform is null)) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (!(value is null)) {
					value.children.Add(this);
				}
			}
		}

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation {
			get { return Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, localEulerAngles.z); }
			set { localEulerAngles = value.eulerAngles; }
		}

		// Moves along the object's own axes, as Unity's default Space.Self does.
		public void Translate(Vector3 translation) {
			localPosition += rotation * translation;
		}

		public void Translate(float x, float y, float z) {
			Translate(new Vector3(x, y, z));
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		// Runs the routine to its first yield now, then on after Update each frame.
		public void StartCoroutine(IEnumerator routine) {
			Engine.startCoroutine(this, routine);
		}
	}

	// Counts game time, so it stands still while Time.timeScale is 0.
	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
