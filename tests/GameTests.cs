/*
 * Plays the game end to end, one scene or feature per test: each test begins with Play.Start or
 * Play.Drive, which reset the shared statics, seed Random, capture console output and load a
 * scene, then sends player commands through Play.Run, advances 1/30 s frames with Play.Until or
 * Engine.Step, and asserts on scene objects, statics and printed lines. Phone actions such as
 * opening a store link, vibrating or asking the ad plug-in show up only as printed text, so they
 * are checked through Play.output. Settings a test changes are set after Start, which would reset
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing the game does, driven through the player's scenes and commands.
public class GameTests {
	/// <summary>
	/// Tint the game gives to a selected setting's text and to the chosen control button.
	/// </summary>
	static Color CYAN = new Color(0, 1, 1);

	[Fact]
	public void Menu() {
		Play.Start(Settings.MENU_SCENE);
		// Saves stage 4 and then sets the static to 1, so the assert after reloading the menu
		// passes only if loading the menu reads the saved stage back.
		Settings.currentStage = 4;
		Score.setCurrentStage();
		Settings.currentStage = 1;
		Engine.Load(Settings.MENU_SCENE);
		Assert.Equal(4, Settings.currentStage);
		// The second AudioSource on the menu controller is the one that plays the background
		// music.
		var music = Play.Find<MenuController>().GetComponents<AudioSource>()[1];
		Assert.True(music.isPlaying);
		// Both toggles go off: the sound flag turns false, the music stops, and each button swaps
		// to its off sprite.
		Play.Run("click soundButton", "click musicButton");
		Assert.False(Settings.SOUND);
		Assert.Equal("soundOff", Play.Sprite("soundButton"));
		Assert.False(music.isPlaying);
		Assert.Equal("musicOff", Play.Sprite("musicButton"));
		Play.Run("click musicButton");
		Assert.True(music.isPlaying);
		Play.Run("click rateButton", "click otherGameButton", "click wingUpIcon", "click mathWorkoutIcon", "click threeIcon");
		var urls = new[] { RateUtils.RateUrl, RateUtils.OtherGamesUrl, RateUtils.WingUpUrl, RateUtils.MathWorkoutUrl, RateUtils.ThreeUrl };
		// Every link button prints its URL; the trailing newline makes each check match the end of
		// a printed line, not a prefix of a longer URL.
		foreach (var url in urls) {
			Assert.Contains("open url " + url + "\n", Play.output.ToString());
		}
		// One click naming two buttons leaves the menu loaded, while the clicks below show that
		// either button alone changes the scene.
		Play.Run("click startButton settingsButton");
		Assert.Equal(Settings.MENU_SCENE, Application.loadedLevel);
		Play.Run("click settingsButton");
		Assert.Equal(Settings.SETTINGS_SCENE, Application.loadedLevel);
		// Reloads the menu because the previous click left the settings scene loaded.
		Engine.Load(Settings.MENU_SCENE);
		Play.Run("click startButton");
		Assert.Equal(Settings.MAP_SCENE, Application.loadedLevel);
		Engine.Load(Settings.MENU_SCENE);
		// Back on the menu quits, which the Application stub records in Engine.quit.
		Play.Run("back");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SettingsToggleAndReturn() {
		// Play.Start turned sound, music and auto-run on and direction to 1, so every box starts
		// checked except upside-down.
		Play.Start(Settings.SETTINGS_SCENE);
		Assert.Equal("checkedBox", Play.Sprite("soundCheckbox"));
		Assert.Equal("uncheckedBox", Play.Sprite("upsidedownCheckbox"));
		// Clicking each label flips its option: three go off and upside-down turns on, which sets
		// DIRECTION to -1.
		Play.Run("click sound", "click bgmusic", "click auto", "click upsidedown");
		Assert.False(Settings.SOUND || Settings.BACKGROUND_SOUND || Settings.AUTO_RUN);
		Assert.Equal(-1, Settings.DIRECTION);
		Assert.Equal("uncheckedBox", Play.Sprite("autoCheckbox"));
		Assert.Equal(Color.white, Play.Find("autoText").GetComponent<TextMesh>().color);
		Assert.Equal("checkedBox", Play.Sprite("upsidedownCheckbox"));
		Assert.Equal(CYAN, Play.Find("upsidedownText").GetComponent<TextMesh>().color);
		Play.Run("click okButton");
		Assert.Equal(Settings.MENU_SCENE, Application.loadedLevel);
		Engine.Load(Settings.SETTINGS_SCENE);
		// Back leaves settings for the menu just as the OK button does.
		Play.Run("back");
		Assert.Equal(Settings.MENU_SCENE, Application.loadedLevel);
	}

	[Fact]
	public void MapOpensStagesUpToTheSavedOneAndPicksControls() {
		// savedStage 3 opens stages 1 to 3: their colliders are on, while stage 4's is off and
		// tinted.
		Play.Start(Settings.MAP_SCENE, 3);
		Assert.True(Play.Find("stage3").collider2D.enabled);
		Assert.False(Play.Find("stage4").collider2D.enabled);
		Assert.NotEqual(Color.white, Play.Find("stage4").GetComponent<SpriteRenderer>().color);
		// The point test only hits enabled colliders, so clicking the locked stage 4 does nothing
		// and the map stays loaded.
		Play.Run("click stage4");
		Assert.Equal(Settings.MAP_SCENE, Application.loadedLevel);
		// The chosen control is tinted cyan and the others go back to white.
		Play.Run("click touch");
		Assert.Equal(Settings.TOUCH, Settings.CONTROL_TYPE);
		Assert.Equal(CYAN, Play.Find("touch").GetComponent<SpriteRenderer>().color);
		Assert.Equal(Color.white, Play.Find("tilt").GetComponent<SpriteRenderer>().color);
		Play.Run("click swipe");
		Assert.Equal(Settings.SWIPE, Settings.CONTROL_TYPE);
		Play.Run("click tilt");
		Assert.Equal(Settings.TILT, Settings.CONTROL_TYPE);
		// Picking an open stage loads the game scene with that stage's wave parameters.
		Play.Run("click stage2");
		Assert.Equal(Settings.GAME_SCENE, Application.loadedLevel);
		Assert.Equal(2, (int)WaveParams.wave_params["wave"]);
		Engine.Load(Settings.MAP_SCENE);
		Play.Run("back");
		Assert.Equal(Settings.MENU_SCENE, Application.loadedLevel);
	}

	[Fact]
	public void StageStartsWithCutinAndCountdown() {
		Play.Start(Settings.MAP_SCENE, 3);
		Play.Run("click stage3");
		Assert.Equal("stage 3", Play.Text("stageText"));
		var seen = new List<string>();
		// Each frame checks that the car is held still and records the cut-in and countdown texts,
		// adding one only when it differs from the last, so a label shown over many frames counts
		// once.
		Play.Until(() => {
			Assert.Equal(0, Car.speed);
			foreach (var label in new[] { Play.Find("cutin(Clone)"), Play.Find("countDown(Clone)") }.Where(o => o != null)) {
				string text = label.GetComponent<TextMesh>().text;
				if (seen.LastOrDefault() != text) {
					seen.Add(text);
				}
			}
			return Car.canMove;
		}, 10);
		Assert.Equal(new[] { "stage 3", "3", "2", "1", "go!" }, seen);
		// With auto-run on, the car picks up speed within half a second of go!.
		Play.Run("wait 0.5");
		Assert.True(Car.speed > 0);
	}

	[Fact]
	public void DrivingSpeedsUpAndScrollsTheRoad() {
		// Stage 2 run with the car's collider off, so passing traffic can't end the drive.
		Play.Drive(2);
		Play.Find("car").collider2D.enabled = false;
		var tile = Play.Find("roadTile(Clone)");
		float tileY = tile.transform.position.y, backgroundY = Play.Find("topBackground").transform.position.y;
		Play.Run("wait 4");
		Assert.Equal(125, Car.speed);
		Assert.Equal("125kmh", Play.Text("speedText"));
		// The needle turns by -speed/125 of MAX_ANGLE, so at 125 it sits at -MAX_ANGLE; engine
		// pitch rises with speed as 1.5 * speed / MAX_SPEED + 1.5.
		Assert.Equal(-125 / 125f * SpeedIndicator.MAX_ANGLE, Play.Find("speedIndicator").transform.localEulerAngles.z);
		var engine = Play.Find<MainController>().GetComponents<AudioSource>()[0];
		Assert.True(engine.isPlaying);
		Assert.Equal(1.5f * 125 / Car.MAX_SPEED + 1.5f, engine.pitch);
		// The first road tile has either scrolled more than 100 units down or been removed.
		Assert.True(tile == null || tile.transform.position.y < tileY - 100);
		Assert.Equal("roadBackground2", Play.Sprite("topBackground"));
		Assert.NotEqual(backgroundY, Play.Find("topBackground").transform.position.y);
		Assert.Equal("4.0", Play.Text("scoreText"));
		bool left = false, right = false;
		// The |= latches each side once seen, and the single & evaluates both sides every frame,
		// so both flags keep updating until left and right tiles have each appeared, within 20 s.
		Play.Until(() => (left |= Play.Find("roadLeftTile(Clone)") != null) & (right |= Play.Find("roadRightTile(Clone)") != null), 20);

		Play.Start(Settings.MAP_SCENE);
		// Set after Start, which turns auto-run on; with it off the car stays at 0 and the road
		// does not scroll.
		Settings.AUTO_RUN = false;
		Play.Run("click stage1");
		Play.Until(() => Car.canMove, 10);
		tileY = Play.Find("roadTile(Clone)").transform.position.y;
		Play.Run("wait 1");
		Assert.Equal(0, Car.speed);
		Assert.Equal(tileY, Play.Find("roadTile(Clone)").transform.position.y);
	}

	[Fact]
	public void SteeringByTiltTouchAndSwipe() {
		Play.Drive(1);
		// Traffic is off so that only the controls move the car.
		Enemy.canSpawn = false;
		var car = Play.Find("car").transform;
		// Three seconds of speed-up, then a 0.2 tilt for half a second moves the car 5 to 20 to
		// the right.
		Play.Run("wait 3", "tilt 0.2", "wait 0.5");
		float x = car.position.x;
		Assert.InRange(x, 5, 20);
		// With direction flipped the same tilt steers left, so another half second brings the car
		// back to within 1 of the centre.
		Settings.DIRECTION = -1;
		Play.Run("wait 0.5", "tilt 0");
		Assert.InRange(car.position.x, -1, 1);
		Settings.CONTROL_TYPE = Settings.TOUCH;
		// A touch held on the left for 0.3 s moves the car more than 3 left, and one on the right
		// more than 3 back.
		Play.Run("touch left", "wait 0.3", "touch off", "wait 0.1");
		x = car.position.x;
		Assert.True(x < -3);
		Play.Run("touch right", "wait 0.3", "touch off", "wait 0.1");
		Assert.True(car.position.x > x + 3);
		Settings.CONTROL_TYPE = Settings.SWIPE;
		x = car.position.x;
		Play.Run("swipe 50", "wait 0.1");
		Assert.True(car.position.x > x);
		x = car.position.x;
		Play.Run("swipe -50", "wait 0.1");
		Assert.True(car.position.x < x);
		// None of these moves cost a heart, unlike the full tilt in the crash test.
		Assert.Equal(3, Car.health);
	}

	[Fact]
	public void TrafficComesInTheWavesMixAndScoresWhenPassed() {
		Play.Drive(6);
		Play.Find("car").collider2D.enabled = false;
		// Points by enemy type; passing a type 2 and a type 5, for example, adds 15 + 20 = 35.
		var points = new Dictionary<int, int> { { 1, 10 }, { 2, 15 }, { 3, 15 }, { 4, 20 }, { 5, 20 }, { 6, 15 }, { 7, 20 } };
		var passed = new HashSet<CarEnemyController>();
		var firstX = new Dictionary<CarEnemyController, float>();
		var sideways = new Dictionary<CarEnemyController, float>();
		var kinds = new HashSet<string>();
		int expected = 0;
		// 600 frames of 1/30 s cover 20 s of play.
		for (int frame = 0; frame < 600; frame++) {
			foreach (var o in Play.Traffic()) {
				kinds.Add(o.name);
				var enemy = o.GetComponent<CarEnemyController>();
				if (enemy == null) {
					continue;
				}
				if (!firstX.ContainsKey(enemy)) {
					firstX[enemy] = o.transform.position.x;
				}
				// An enemy counts once, on the first frame its local y reaches the car's fixed y,
				// and its sideways travel since it was first seen is recorded then.
				if (enemy.transform.localPosition.y <= Car.CONST_POSITION.y && passed.Add(enemy)) {
					expected += points[enemy.type];
					sideways[enemy] = Mathf.Abs(o.transform.position.x - firstX[enemy]);
				}
			}
			Engine.Step(Player.FRAME);
			Assert.Equal(expected, Score.score);
		}
		Assert.True(passed.Select(e => e.type).Distinct().Count() >= 6);
		Assert.Contains("obstacle(Clone)", kinds);
		foreach (var enemy in passed) {
			// Types 1 and 6 keep to their lane; every other passed type has changed x.
			Assert.Equal(enemy.type == 1 || enemy.type == 6, sideways[enemy] == 0);
		}
		Assert.True(expected > 0);
		Assert.True(Play.Find("statusCar").transform.localPosition.y > Road.STATUS_START_POS.y);
	}

	[Fact]
	public void PetrolDrainsRefillsAndRunsOut() {
		Play.Drive(1);
		Enemy.canSpawn = false;
		var bar = Play.Find("pBar");
		Play.Run("wait 1");
		// One second drains the tank to between 97 and 98, and the bar's x scale is petrol /
		// MAX_PETROL of MAX_SCALE.
		Assert.InRange(Car.petrol, 97, 98);
		Assert.Equal(Car.petrol * PBar.MAX_SCALE / Car.MAX_PETROL, bar.transform.localScale.x, 3);
		Assert.NotEqual(1, bar.GetComponent<SpriteRenderer>().color.r);
		// At 20 the bar turns red; above that its red channel is below 1.
		Car.petrol = 20;
		Play.Run("wait 0.1");
		Assert.Equal(1, bar.GetComponent<SpriteRenderer>().color.r);
		// A petrol car placed 5 above the car is picked up: petrol goes from 20 to 69-70, the
		// pickup sound plays, and the petrol car is gone the next frame.
		var petrolCar = Play.Hit(e => e.petrolPrefab, 5);
		Assert.InRange(Car.petrol, 69, 70);
		Assert.True(Play.Find("car").GetComponents<AudioSource>()[1].isPlaying);
		Play.Run("wait 0.1");
		Assert.True(petrolCar == null);
		Car.petrol = 10;
		Enemy.canSpawn = true;
		// With spawning back on and petrol at 10, the next traffic to appear must be a petrol car.
		var before = Play.Traffic();
		Play.Until(() => Play.Traffic().Except(before).Any(), 3);
		Assert.Equal("petrol(Clone)", Play.Traffic().Except(before).Single().name);
		Enemy.canSpawn = false;
		// Almost empty: the game ends within 3 s and stops the car, and the dialog shows after 1.1
		// s.
		Car.petrol = 0.01f;
		Play.Until(() => Car.gameOver, 3);
		Assert.False(Car.canMove);
		Play.Run("wait 1.1");
		Assert.True(Play.Find("gameOverDialog").activeSelf);
	}

	[Fact]
	public void CrashesCostHeartsAndTheLastEndsTheGame() {
		Play.Drive(1);
		Enemy.canSpawn = false;
		var car = Play.Find("car");
		Play.Run("wait 3");
		// An obstacle at the car's own position sets the impact flag but costs no heart, and its
		// collider is turned off.
		var obstacle = Play.Hit(e => e.obstaclePrefab, 0);
		Assert.True(Car.impact);
		Assert.Equal(3, Car.health);
		Assert.False(obstacle.collider2D.enabled);
		Play.Run("wait 0.8");
		// A car 10 behind is blown up and removed without costing a heart.
		var behind = Play.Hit(e => e.enemy1Prefab, -10);
		Play.Run("wait 0.1");
		Assert.True(behind == null);
		Assert.NotNull(Play.Find("explosionEnemy(Clone)"));
		Assert.False(Car.impact);
		Assert.Equal(3, Car.health);
		// A car 10 ahead costs a heart and vibrates: the heart goes, its background stays, the car
		// tilts 45 degrees, slows to at least 10 below the traffic's speed and plays its crash
		// sound.
		Play.Output(() => Play.Hit(e => e.enemy2Prefab, 10), "vibrate");
		Assert.Equal(2, Car.health);
		Assert.False(Play.Find("heart1") != null);
		Assert.NotNull(Play.Find("heart1_background"));
		Assert.Equal(45, Mathf.Abs(car.transform.localEulerAngles.z));
		Assert.True(Car.speed <= Enemy.speed - 10);
		Assert.True(car.GetComponents<AudioSource>()[0].isPlaying);
		Play.Run("wait 0.8");
		Assert.Equal(0, car.transform.localEulerAngles.z);
		// A truck takes both remaining hearts and ends the game, destroying the car so that it
		// compares equal to null.
		Play.Output(() => Play.Hit(e => e.truck1Prefab, 15), "vibrate");
		Assert.Equal(0, Car.health);
		Assert.True(Car.gameOver && !Car.canMove);
		Assert.NotNull(Play.Find("explosion(Clone)"));
		Assert.True(car == null);

		Play.Drive(1);
		Enemy.canSpawn = false;
		car = Play.Find("car");
		// Full tilt with no traffic costs a heart within 5 s; the collider stays solid until 0.8 s
		// later, then turns back into a trigger.
		Play.Run("tilt 1");
		Play.Until(() => Car.health == 2, 5);
		Assert.False(car.collider2D.isTrigger);
		Play.Run("tilt 0", "wait 0.8");
		Assert.True(car.collider2D.isTrigger);
	}

	[Fact]
	public void GameOverShowsTheScoreAndPlaysAgainOrGoesToTheMap() {
		Play.Drive(2);
		Enemy.canSpawn = false;
		// Game over at 40 asks the ad plug-in whether an interstitial is loaded.
		Play.Output(() => Play.CrashOut(40), "ad plug-in: isInterstitialLoaded");
		Assert.True(Play.Find("gameOverDialog").activeSelf);
		Assert.Equal("40", Play.Text("dialogScore"));
		Assert.Equal("200", Play.Text("dialogBest"));
		Assert.NotNull(Play.Find("newIcon"));
		// Play again restarts stage 2 with three hearts.
		Play.Run("click playagainButton");
		Assert.Equal(Settings.GAME_SCENE, Application.loadedLevel);
		Assert.Equal(3, Car.health);
		Assert.Equal("stage 2", Play.Text("stageText"));
		Play.Until(() => Car.canMove, 10);
		Enemy.canSpawn = false;
		Play.CrashOut(0);
		Play.Run("click menuButton");
		Assert.Equal(Settings.MAP_SCENE, Application.loadedLevel);
	}

	[Fact]
	public void PauseAndTheExitDialog() {
		Play.Drive(1);
		// Pausing sets the time scale to 0 and swaps the pause button for play.
		Play.Run("wait 1", "click pauseButton");
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(Play.Find("playButton"));
		Assert.Null(Play.Find("pauseButton"));
		float speed = Car.speed, time = Score.time;
		// A second while paused changes neither speed nor score time, and the engine sound is
		// stopped.
		Play.Run("wait 1");
		Assert.Equal(speed, Car.speed);
		Assert.Equal(time, Score.time);
		Assert.False(Play.Find<MainController>().GetComponents<AudioSource>()[0].isPlaying);
		Play.Run("click playButton");
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Play.Find("pauseButton"));
		// Back while driving opens the exit dialog and pauses; No closes it, Yes goes to the map
		// and restores time scale 1.
		Play.Run("back");
		Assert.Equal("Exit Game?", Play.Text("message"));
		Assert.Equal(0, Time.timeScale);
		Play.Run("click noButton");
		Assert.Null(Play.Find("exitDialog"));
		Play.Run("back", "click yesButton");
		Assert.Equal(Settings.MAP_SCENE, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);

		Play.Drive(1);
		// After game over, back goes straight to the map.
		Play.CrashOut(0);
		Play.Run("back");
		Assert.Equal(Settings.MAP_SCENE, Application.loadedLevel);
	}

	[Fact]
	public void ReachingTheTargetClearsTheStage() {
		Play.Drive(1);
		Play.Find("car").collider2D.enabled = false;
		// Starting at 95 lets the stage's finish score be reached inside the 20 s limit.
		Score.score = 95;
		bool cutin = false;
		// The complete cut-in is latched as soon as it shows, since it may be gone by the time the
		// map loads.
		Play.Until(() => (cutin |= Play.Find("completeCutin(Clone)") != null) && Application.loadedLevel == Settings.MAP_SCENE, 20);
		// Clearing stage 1 saves stage 2, so the map opens stage 2 but not 3.
		Assert.Equal(2, Settings.currentStage);
		Assert.Equal(2, Score.getCurrentStage());
		Assert.True(Play.Find("stage2").collider2D.enabled);
		Assert.False(Play.Find("stage3").collider2D.enabled);
	}
}
