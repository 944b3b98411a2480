/*
 * Builds the four scenes that Settings numbers, as Unity would load them: each object is named after
 * the field that holds it (the map's buttons after the stage or control they pick) and every field
 * that a script reads is set. Art is blank placeholder sprites.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Builders run while Engine.Load is loading, so AddComponent and SetActive skip Awake here; Load
/// sends Awake only after the builder has set every field. Engine.Prefab takes a template out of
/// the scene, and only Instantiate later puts copies of it back.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Must run before the first Engine.Load, which calls scenes[level] directly.
	/// </summary>
	public static void register() {
		Engine.scenes[Settings.MENU_SCENE] = menu;
		Engine.scenes[Settings.MAP_SCENE] = map;
		Engine.scenes[Settings.GAME_SCENE] = game;
		Engine.scenes[Settings.SETTINGS_SCENE] = settings;
	}

	static void menu() {
		var menu = make("menu", 0, 0).AddComponent<MenuController>();
		sound(menu.gameObject, "buttonClick");
		sound(menu.gameObject, "bgmusic", true);
		menu.startButton = button("startButton", 0, 50, 50, 14);
		menu.settingsButton = button("settingsButton", 0, 30, 50, 14);
		menu.rateButton = button("rateButton", 0, 10, 50, 14);
		menu.otherGameButton = button("otherGameButton", 0, -10, 50, 14);
		menu.soundButton = button("soundButton", -20, -35, 20, 14);
		menu.musicButton = button("musicButton", 20, -35, 20, 14);
		menu.wingUpIcon = button("wingUpIcon", -35, -70, 20, 20);
		menu.mathWorkoutIcon = button("mathWorkoutIcon", 0, -70, 20, 20);
		menu.threeIcon = button("threeIcon", 35, -70, 20, 20);
		menu.soundOn = art("soundOn");
		menu.soundOff = art("soundOff");
		menu.musicOn = art("musicOn");
		menu.musicOff = art("musicOff");
	}

	static void map() {
		var map = make("map", 0, 0).AddComponent<MapController>();
		sound(map.gameObject, "buttonClick");
		sound(map.gameObject, "controlTypeClick");
		map.buttons = new GameObject[13];
		map.clocks = new GameObject[10];
		map.tags = new GameObject[10];
		map.nums = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			// Stage buttons go in two columns, 28 apart per row: i = 0 is at (-25, 70), i = 1 at
			// (25, 70), i = 9 at (25, -42); indices 10 to 12 hold the three control buttons.
			var stage = map.buttons[i] = button("stage" + (i + 1), i % 2 == 0 ? -25 : 25, 70 - i / 2 * 28, 40, 20);
			// Clock, tag and number are children at local offsets, so they sit on their stage
			// button and hide with it.
			map.clocks[i] = sprite("clock" + (i + 1), -12, 0, stage.transform);
			map.tags[i] = sprite("tag" + (i + 1), 12, 0, stage.transform);
			map.nums[i] = text("num" + (i + 1), "" + (i + 1), 0, 0, stage.transform);
		}
		map.buttons[10] = button("tilt", -40, -80, 30, 14);
		map.buttons[11] = button("touch", 0, -80, 30, 14);
		map.buttons[12] = button("swipe", 40, -80, 30, 14);
		map.message = text("message", "", 0, 95);
	}

	static void settings() {
		var settings = make("settings", 0, 0).AddComponent<SettingsController>();
		sound(settings.gameObject, "buttonClick");
		sound(settings.gameObject, "checkboxClick");
		settings.sound = option("sound", "sound", 50, out settings.soundCheckbox, out settings.soundText, out settings.soundBg);
		settings.bgmusic = option("bgmusic", "music", 25, out settings.bgmusicCheckbox, out settings.bgmusicText, out settings.bgmusicBg);
		settings.auto = option("auto", "auto run", 0, out settings.autoCheckbox, out settings.autoText, out settings.autoBg);
		settings.upsidedown = option("upsidedown", "upside down", -25, out settings.upsidedownCheckbox, out settings.upsidedownText, out settings.upsidedownBg);
		settings.okButton = button("okButton", 0, -70, 30, 14);
		settings.checkedBox = art("checkedBox");
		settings.uncheckedBox = art("uncheckedBox");
	}

	/// <summary>
	/// Each row is a 100 by 20 button with its background (hidden), checkbox and label as children;
	/// the out parameters hand those children to the controller's fields. Scenes.text is written
	/// out because the parameter text hides the method.
	/// </summary>
	static GameObject option(string name, string label, float y, out GameObject checkbox, out GameObject text, out GameObject background) {
		var option = button(name, 0, y, 100, 20);
		background = hidden(sprite(name + "Bg", 0, 0, option.transform));
		checkbox = sprite(name + "Checkbox", -40, 0, option.transform);
		text = Scenes.text(name + "Text", label, 10, 0, option.transform);
		return option;
	}

	static void game() {
		var main = make("mainController", 0, 0).AddComponent<MainController>();
		sound(main.gameObject, "engineSound", true);
		sound(main.gameObject, "buttonClick");
		main.roadPrefab = roadTile("roadTile");
		main.roadLeftPrefab = roadTile("roadLeftTile");
		main.roadRightPrefab = roadTile("roadRightTile");
		main.speedIndicator = sprite("speedIndicator", 45, -85);
		main.speedText = text("speedText", "0kmh", 45, -95);
		main.pauseButton = button("pauseButton", 50, 90, 14, 14);
		main.pauseLayer = hidden(make("pauseLayer", 0, 0));
		// The play button and the dialogs' contents are parented to hidden objects, so they stay
		// inactive, and GameObject.Find can't reach them, until their parent is shown.
		main.playButton = button("playButton", 0, 30, 30, 20, main.pauseLayer.transform);
		main.exitDialog = hidden(sprite("exitDialog", 0, 0));
		main.message = text("message", "", 0, 10, main.exitDialog.transform);
		main.yesButton = button("yesButton", -20, -15, 24, 12, main.exitDialog.transform);
		main.noButton = button("noButton", 20, -15, 24, 12, main.exitDialog.transform);
		main.gameOverDialog = hidden(sprite("gameOverDialog", 0, 0));
		var dialog = main.gameOverDialog.transform;
		main.dialogScore = text("dialogScore", "", 0, 20, dialog);
		main.dialogBest = text("dialogBest", "", 0, 5, dialog);
		main.newIcon = hidden(sprite("newIcon", 30, 20, dialog));
		main.playagainButton = button("playagainButton", -20, -40, 30, 14, dialog);
		main.menuButton = button("menuButton", 20, -40, 30, 14, dialog);

		var game = make("gameController", 0, 0).AddComponent<GameController>();
		game.scoreText = text("scoreText", "0.0", -40, 95);
		game.stageText = text("stageText", "", 0, 95);
		game.statusCar = sprite("statusCar", Road.STATUS_START_POS.x, Road.STATUS_START_POS.y);
		game.completeCutinBg = hidden(sprite("completeCutinBg", 0, 0));
		var countDown = text("countDown", "3", 0, 0);
		countDown.AddComponent<CountDownController>();
		sound(countDown, "countSound");
		sound(countDown, "goSound");
		// countDown becomes a prefab here and the cutin keeps a field on it; since Instantiate
		// remaps only fields that point inside the copied object, a copied cutin still points at
		// the count-down prefab.
		game.cutin = cutin("cutin", "", false, Engine.Prefab(countDown));
		game.completeCutin = cutin("completeCutin", "stage complete", true, null);

		var background = make("mapBackground", 0, 0).AddComponent<MapBackgroundController>();
		background.topBackground = sprite("topBackground", 0, 0, background.transform);
		background.bottomBackground = sprite("bottomBackground", 0, 136, background.transform);
		background.roadBackgrounds = Enumerable.Range(1, 10).Select(i => art("roadBackground" + i)).ToArray();

		// The car's 8 by 14 box is the trigger, which Engine needs on one side of a pair before it
		// sends OnTriggerEnter2D; the Rigidbody2D makes Step move it by its velocity.
		var car = button("car", Car.CONST_POSITION.x, Car.CONST_POSITION.y, 8, 14).AddComponent<CarController>();
		car.collider2D.isTrigger = true;
		car.gameObject.AddComponent<Rigidbody2D>();
		sound(car.gameObject, "brakeSound");
		sound(car.gameObject, "petrolSound");
		car.explosion = sprite("explosion", 0, 0);
		car.explosion.AddComponent<ExplosionController>();
		sound(car.explosion, "explosionSound");
		// The return value is not kept: car.explosion already refers to this object, which stays
		// the template after leaving the scene.
		Engine.Prefab(car.explosion);
		car.explosionEnemy = Engine.Prefab(sprite("explosionEnemy", 0, 0));
		// The component is added after the object has left the scene; the template still carries
		// it, and copies get it.
		car.explosionEnemy.AddComponent<ExplosionController>().isEnemy = true;
		car.heart1 = sprite("heart1", -55, 85);
		car.heart2 = sprite("heart2", -45, 85);
		car.heart3 = sprite("heart3", -35, 85);
		car.heart1_background = hidden(sprite("heart1_background", -55, 85));
		car.heart2_background = hidden(sprite("heart2_background", -45, 85));
		car.heart3_background = hidden(sprite("heart3_background", -35, 85));
		car.pBar = sprite("pBar", -50, -92);
		// The bar starts at its full width; show reports the x scale whenever it is not 1.
		car.pBar.transform.localScale = new Vector3(PBar.MAX_SCALE, 1, 1);

		var enemies = make("enemyController", 0, 0).AddComponent<EnemyController>();
		// Types 1 to 5 are cars tagged Enemy, 7 is the two trucks with a longer 9 by 24 box, and 6
		// is the petrol can.
		enemies.enemy1Prefab = enemy("enemy1", 1, "Enemy", 8, 14);
		enemies.enemy2Prefab = enemy("enemy2", 2, "Enemy", 8, 14);
		enemies.enemy3Prefab = enemy("enemy3", 3, "Enemy", 8, 14);
		enemies.enemy4Prefab = enemy("enemy4", 4, "Enemy", 8, 14);
		enemies.enemy5Prefab = enemy("enemy5", 5, "Enemy", 8, 14);
		enemies.truck1Prefab = enemy("truck1", 7, "Truck", 9, 24);
		enemies.truck2Prefab = enemy("truck2", 7, "Truck", 9, 24);
		enemies.petrolPrefab = enemy("petrol", 6, "Petrol", 8, 14);
		enemies.obstaclePrefab = button("obstacle", 0, 0, 6, 6);
		enemies.obstaclePrefab.tag = "Obstacle";
		enemies.obstaclePrefab.AddComponent<ObstacleController>();
		Engine.Prefab(enemies.obstaclePrefab);

		// Runs last so it reaches every label still in the scene, hidden dialogs' text included;
		// the cutins and the count-down are prefabs by now and don't get it.
		foreach (var label in Engine.sceneObjects.Where(o => o.GetComponent<TextMesh>() != null).ToList()) {
			label.AddComponent<CustomTextLayer>();
		}
	}

	// A tile 39 high whose edges lie outside the enemies' spawn range around Road.x.
	static GameObject roadTile(string name) {
		// The 4-wide edges at ±25 are children tagged RoadCollider, and Prefab takes them out of
		// the scene along with the tile.
		var tile = sprite(name, 0, 0);
		tile.AddComponent<RoadTileController>();
		button("leftEdge", -25, 0, 4, 39, tile.transform).tag = "RoadCollider";
		button("rightEdge", 25, 0, 4, 39, tile.transform).tag = "RoadCollider";
		return Engine.Prefab(tile);
	}

	static GameObject enemy(string name, int type, string tag, float width, float height) {
		var enemy = button(name, 0, 0, width, height);
		enemy.tag = tag;
		var controller = enemy.AddComponent<CarEnemyController>();
		controller.type = type;
		// A light child goes on types 2, 3, 4, 5 and 7; enemy 1 and the petrol can (type 6) have
		// none.
		if (type >= 2 && type != 6) {
			controller.light = sprite("light", 0, 0, enemy.transform);
		}
		return Engine.Prefab(enemy);
	}

	static GameObject cutin(string name, string words, bool complete, GameObject countDown) {
		var cutin = text(name, words, 0, 0).AddComponent<CutinController>();
		cutin.isCompleteCutin = complete;
		cutin.countDown = countDown;
		return Engine.Prefab(cutin.gameObject);
	}

	/// <summary>
	/// new GameObject already adds the object to Engine.objects; x and y are offsets from the
	/// parent, since Transform adds the parent's position.
	/// </summary>
	static GameObject make(string name, float x, float y, Transform parent = null) {
		var o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	static GameObject sprite(string name, float x, float y, Transform parent = null) {
		var o = make(name, x, y, parent);
		o.AddComponent<SpriteRenderer>().sprite = art(name);
		return o;
	}

	static GameObject button(string name, float x, float y, float width, float height, Transform parent = null) {
		var o = sprite(name, x, y, parent);
		// The box is centred on the object and measures width by height; it is not a trigger
		// unless set so.
		o.AddComponent<Collider2D>().size = new Vector2(width, height);
		return o;
	}

	static GameObject text(string name, string value, float x, float y, Transform parent = null) {
		var o = make(name, x, y, parent);
		o.AddComponent<TextMesh>().text = value;
		// A sprite object's SpriteRenderer already counts as a Renderer, so only text objects get
		// a plain one here.
		o.AddComponent<Renderer>();
		return o;
	}

	static AudioSource sound(GameObject o, string name, bool loop = false) {
		var sound = o.AddComponent<AudioSource>();
		sound.name = name;
		// The name is what show lists while the sound plays; nothing plays until a script calls
		// Play, and a looping sound then plays until Stop.
		sound.loop = loop;
		return sound;
	}

	static GameObject hidden(GameObject o) {
		// A hidden object made while loading gets no Awake from Load, and neither do its children;
		// it gets one when a script first activates it.
		o.SetActive(false);
		return o;
	}

	static Sprite art(string name) {
		return new Sprite { name = name };
	}
}
