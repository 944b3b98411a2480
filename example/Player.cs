/*
 * Does the engine's part: builds the scene that Application.LoadLevel asks for, starting at the menu,
 * and steps frames of 1/30 s on the commands typed on standard input (see README.md). Progress is
 * kept in playerprefs.txt in the working folder.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns each line of standard input into Input fields and Engine.Step calls; Input keeps its
/// fields between commands, so a tilt or a held touch lasts until another command changes it.
/// </summary>
public static class Player {
	public const float FRAME = 1f / 30;

	/// <summary>
	/// The prefs path is set and the builders registered before the first Load, which runs the
	/// menu's builder at once; the loop ends on Engine.quit, at end of input, or on a line that is
	/// "quit" once trimmed.
	/// </summary>
	public static void Main() {
		PlayerPrefs.path = "playerprefs.txt";
		Scenes.register();
		Engine.Load(Settings.MENU_SCENE);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			run(line);
		}
	}

	public static void run(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.Length == 0 ? "" : words[0]) {
				case "":
					break;
				case "click":
					// With one name the press and release land on the same object; with no name,
					// words[1] throws and the usage line is printed.
					click(words[1], words.Length > 2 ? words[2] : words[1]);
					break;
				case "back":
					// Step clears keyDown when it ends, so Escape is seen for this one frame only.
					Input.keyDown = KeyCode.Escape;
					Engine.Step(FRAME);
					break;
				case "tilt":
					Input.acceleration = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0, 0);
					break;
				case "touch":
					if (Array.IndexOf(new[] { "left", "right", "off" }, words[1]) < 0) {
						throw new FormatException();
					}
					Input.touchCount = words[1] == "off" ? 0 : 1;
					Input.touch = new Touch { position = new Vector2(Screen.width * (words[1] == "left" ? 0.25f : 0.75f), Screen.height / 2f), phase = TouchPhase.Stationary };
					break;
				case "swipe":
					Input.touchCount = 1;
					Input.touch = new Touch { deltaPosition = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), 0), phase = TouchPhase.Moved };
					Engine.Step(FRAME);
					Input.touchCount = 0;
					break;
				case "wait":
					// The frame count is seconds × 30, rounded: wait 1 gives 30 steps, and wait
					// 0.01 gives none; the loop stops early if a script sets Engine.quit.
					for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FRAME); i > 0 && !Engine.quit; i--) {
						Engine.Step(FRAME);
					}
					break;
				case "show":
					show();
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			Console.WriteLine("usage: click NAME [OTHER] | back | tilt X | touch left|right|off | swipe DX | wait SECONDS | show | quit");
		}
	}

	// Presses on one object and releases on the other, a frame each.
	static void click(string pressName, string releaseName) {
		var press = GameObject.Find(pressName);
		var release = GameObject.Find(releaseName);
		if (press == null || release == null) {
			Console.WriteLine("no " + (press == null ? pressName : releaseName) + " here");
			return;
		}
		// The press frame has mouseButtonDown and mouseButtonHeld set; Step clears mouseButtonDown
		// at its end, so only that frame sees the down.
		Input.mousePosition = Camera.main.WorldToScreenPoint(press.transform.position);
		Input.mouseButtonDown = Input.mouseButtonHeld = true;
		Engine.Step(FRAME);
		Input.mousePosition = Camera.main.WorldToScreenPoint(release.transform.position);
		Input.mouseButtonHeld = false;
		Input.mouseButtonUp = true;
		Engine.Step(FRAME);
	}

	/// <summary>
	/// Prints one line per active scene object in creation order: its name and world position, then
	/// only what differs from the default, e.g. " turned 90" or " scale 0.5", its text, its sprite
	/// name and the sounds playing.
	/// </summary>
	static void show() {
		foreach (var o in Engine.sceneObjects.Where(o => o.activeInHierarchy)) {
			var line = o.name + " " + o.transform.position;
			if (o.transform.localEulerAngles.z != 0) {
				line += " turned " + o.transform.localEulerAngles.z.ToString("0.#");
			}
			if (o.transform.localScale.x != 1) {
				line += " scale " + o.transform.localScale.x.ToString("0.0");
			}
			var text = o.GetComponent<TextMesh>();
			if (text != null) {
				line += " \"" + text.text + "\"" + colour(text.color);
			}
			var sprite = o.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null) {
				line += " sprite " + sprite.sprite.name + colour(sprite.color);
			}
			var sounds = o.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.name).ToArray();
			if (sounds.Length > 0) {
				line += " playing " + string.Join(", ", sounds);
			}
			Console.WriteLine(line);
		}
	}

	static string colour(Color color) {
		return color == Color.white ? "" : " " + color;
	}
}
