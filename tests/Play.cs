using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Drives the game as the player does: its scene builders, its commands, frames of 1/30 s.
static class Play {
	public static StringWriter output;

	// A fresh run of the player at scene, with the stages up to savedStage open and no saved progress.
	public static void Start(int scene, int savedStage = 1) {
		Settings.CONTROL_TYPE = Settings.TILT;
		Settings.AUTO_RUN = Settings.SOUND = Settings.BACKGROUND_SOUND = true;
		Settings.DIRECTION = 1;
		Car.reset();
		Car.canMove = Car.impact = Car.changingState = false;
		Score.reset();
		Score.score = 0;
		Road.reset();
		Road.statusCanUpdate = Enemy.canSpawn = Enemy.force_spawn_petrol_car_flag = true;
		WaveParams.wave_params.Clear();
		Time.timeScale = 1;
		Engine.quit = false;
		Input.acceleration = Vector3.zero;
		Input.touchCount = 0;
		UnityEngine.Random.seed = 7;
		Console.SetOut(output = new StringWriter());
		PlayerPrefs.path = Path.GetTempFileName();
		Settings.currentStage = savedStage;
		Scenes.register();
		Engine.Load(scene);
	}

	// Picks the stage on the map and waits out the cut-in and countdown.
	public static void Drive(int stage) {
		Start(Settings.MAP_SCENE, stage);
		Run("click stage" + stage);
		Until(() => Car.canMove, 10);
	}

	public static void Run(params string[] commands) {
		foreach (var command in commands) {
			Player.run(command);
		}
	}

	public static void Until(Func<bool> done, float seconds = 30) {
		for (float t = 0; !done(); t += Player.FRAME) {
			Assert.True(t < seconds, "timed out");
			Engine.Step(Player.FRAME);
		}
	}

	public static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	public static T Find<T>() where T : Component {
		return Engine.sceneObjects.Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	public static string Text(string name) {
		return Find(name).GetComponent<TextMesh>().text;
	}

	public static string Sprite(string name) {
		return Find(name).GetComponent<SpriteRenderer>().sprite.name;
	}

	public static List<GameObject> Traffic() {
		return Engine.sceneObjects.Where(o => o.GetComponent<CarEnemyController>() != null || o.GetComponent<ObstacleController>() != null).ToList();
	}

	// Puts a copy of one of the traffic prefabs dy above the car, then runs a frame.
	public static GameObject Hit(Func<EnemyController, GameObject> prefab, float dy) {
		var original = prefab(Find<EnemyController>());
		var copy = (GameObject)UnityEngine.Object.Instantiate(original, Find("car").transform.position + new Vector3(0, dy, 0), original.transform.rotation);
		Engine.Step(Player.FRAME);
		return copy;
	}

	// Loses the last heart to a car with score points, and waits for the game-over dialog.
	public static void CrashOut(int score) {
		Score.score = score;
		Car.health = 1;
		Hit(e => e.enemy1Prefab, 10);
		Run("wait 1.1");
	}

	// Runs the action and checks that it printed the line.
	public static void Output(Action action, string line) {
		int start = output.ToString().Length;
		action();
		Assert.Contains(line, output.ToString().Substring(start));
	}
}
