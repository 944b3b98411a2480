// Stands in for Unity's Input, Camera, Screen, Time, Application, Handheld, PlayerPrefs, Physics2D and
// the Android plug-in bridge, which can't be had here. The host sets the input; what a phone would do
// (open a store link, quit, vibrate, call the ad plug-in) is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// Set by the host; the down and up flags and the key last one frame.
	public static class Input {
		public static bool mouseButtonDown, mouseButtonUp, mouseButtonHeld;
		public static KeyCode keyDown;
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static int touchCount;
		public static Touch touch;

		public static bool GetKeyDown(KeyCode key) {
			return key == keyDown;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseButtonDown;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseButtonUp;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && mouseButtonHeld;
		}

		public static Touch GetTouch(int index) {
			return touch;
		}
	}

	// The orthographic camera over the game's world: 200 high, centred on 0.
	public class Camera {
		public static Camera main = new Camera();
		const float HALF_HEIGHT = 100;

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float k = 2 * HALF_HEIGHT / Screen.height;
			return new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, 0);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			float k = Screen.height / (2 * HALF_HEIGHT);
			return new Vector3(position.x * k + Screen.width / 2f, position.y * k + Screen.height / 2f, 0);
		}
	}

	public static class Screen {
		public static int width = 600, height = 1000;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		// The scene goes and scene index is built at the end of the frame.
		public static void LoadLevel(int index) {
			Engine.pendingLevel = index;
		}

		public static void OpenURL(string url) {
			Console.WriteLine("open url " + url);
		}

		public static void Quit() {
			Console.WriteLine("quit");
			Engine.quit = true;
		}
	}

	public static class Handheld {
		public static void Vibrate() {
			Console.WriteLine("vibrate");
		}
	}

	// Kept in the plain file that path names, written at each change.
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		public static string path {
			get { return file; }
			set {
				file = value;
				values = File.Exists(value) ? File.ReadAllLines(value).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
		}

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static int GetInt(string key) {
			return HasKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : 0;
		}

		public static float GetFloat(string key) {
			return HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : 0;
		}

		public static void SetInt(string key, int value) {
			set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			set(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		static void set(string key, string value) {
			values[key] = value;
			if (file != null) {
				File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
			}
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		// Only the point test the scripts make (direction zero): every enabled collider of a live,
		// active object that holds the point.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) {
			return Engine.colliders().Where(c => c.contains(origin)).Select(c => new RaycastHit2D { collider = c }).ToArray();
		}
	}

	// Stands in for the ad plug-in: prints each call and answers that no interstitial is loaded.
	public class AndroidJavaObject {
		public AndroidJavaObject(string className, params object[] args) {
			Console.WriteLine("ad plug-in: " + className);
		}

		public void Call(string methodName, params object[] args) {
			Console.WriteLine("ad plug-in: " + methodName);
		}

		public T Call<T>(string methodName, params object[] args) {
			Console.WriteLine("ad plug-in: " + methodName + " -> " + default(T));
			return default(T);
		}
	}
}
