/*
 * Runs the race scene: it spawns road tiles ahead of the player, handles the pause, exit and
 * game-over buttons, and drives the shared static Car.speed, the engine sound and the speed gauge.
 * Each Update runs in a fixed order: back key, game-over check, tile spawning, button press or
 * release, then speed. A button press nudges the button and records it in selectedObj. A click
 * fires only when the release lands on that same object. While a press is held, Update returns
 * before any speed change. Every scene change first calls reset(), which clears the static Car,
 * Road and Score state.
 */
using UnityEngine;
using System.Collections;

public class MainController : MonoBehaviour
{
	public GameObject roadPrefab;
	public GameObject roadLeftPrefab;
	public GameObject roadRightPrefab;
	public GameObject speedIndicator;
	public GameObject speedText;
	public GameObject pauseButton;
	public GameObject playButton;
	public GameObject yesButton;
	public GameObject noButton;
	public GameObject exitDialog;
	public GameObject playagainButton;
	public GameObject menuButton;
	public GameObject gameOverDialog;
	public GameObject pauseLayer;
	public GameObject message;
	
	private static Color DEACTIVE_BUTTON_COLOR = new Color(78.0f / 255.0f, 78.0f / 255.0f, 78.0f / 255.0f, 107.0f / 255.0f);
	
	/// <summary>
	/// Vertical spacing between consecutive road tiles, in world units.
	/// </summary>
	private static float DELTA = 39;
	private static Vector3 START_POS = new Vector3(0, 100, 0);
	
	/// <summary>
	/// Topmost spawned tile. Update watches its height to decide when the next tile is needed above
	/// it.
	/// </summary>
	private GameObject latestTile;
	
	private bool isPause;
	private Vector3 playPos;
	private Vector3 pausePos;
	private Vector3 yesPos;
	private Vector3 noPos;
	private Vector3 playagainPos;
	private Vector3 menuPos;
	
	private GameObject selectedObj;
	
	public GameObject dialogScore;
	public GameObject dialogBest;
	public GameObject newIcon;
	public GameObject retainReplayIcon;
	public GameObject retainReplayText;
	
	private bool showedDialog;
	private AudioSource engineSound;
	private AudioSource buttonClick;
	private float soundTime;
	
	/// <summary>
	/// Shape of the next tile: 1 is straight, 2 is a right turn (Road.x grows), 3 is a left turn
	/// (Road.x shrinks).
	/// </summary>
	private int type = 1;
	
	private AndroidJavaObject jo;
	
	void Awake() {
		// Lays seven straight tiles downward from START_POS at y = 100, 61, 22, -17, -56, -95 and
		// -134. The first one, at y 100, becomes latestTile.
		for (int i = 0; i < 7; i++) {
			Vector3 pos = new Vector3(0, START_POS.y - i * DELTA, 0);
			GameObject latest = (GameObject) Instantiate(roadPrefab, pos, roadPrefab.transform.rotation);
			if (i == 0) {
				latestTile = latest;
			}
		}
		
		showedDialog = false;
		
		// Any exception from creating the Java object is swallowed, leaving jo null. The later
		// call on it is wrapped in its own try.
		try {
			jo = new AndroidJavaObject("car.racing.roadfighter.PlayAds");
		} catch {
		}
	}
	
	// Use this for initialization
	void Start ()
	{	
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		playPos = playButton.transform.localPosition;
		pausePos = pauseButton.transform.localPosition;
		yesPos = yesButton.transform.localPosition;
		noPos = noButton.transform.localPosition;
		playagainPos = playagainButton.transform.localPosition;
		menuPos = menuButton.transform.localPosition;
		
		message.GetComponent<TextMesh>().text = "Exit Game?";
		
		// Relies on component order: the first AudioSource is the engine loop and the second is
		// the click. At least two must be attached.
		AudioSource[] audios = GetComponents<AudioSource>();
		
		engineSound = audios[0];
		buttonClick = audios[1];
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			onBackKeyPress();
			return;
		}
	
		if (Car.gameOver) {
			showGameOverDialog();
		}
		
		if (latestTile != null) {
			float y = latestTile.transform.position.y;
			// Once the top tile drops to y 68 or lower, a new one is placed DELTA above it,
			// shifted down by this frame's travel. For example, y 67, speed 100 and deltaTime 0.02
			// give 39 + 67 - 2 = 104.
			if (y <= 68) {
				// change type
				randomType();
				
				if (type == 1) {
					Vector3 pos = new Vector3(Road.x, DELTA + y - Car.speed * Time.deltaTime, 0);
					latestTile = (GameObject) Instantiate(roadPrefab, pos, roadPrefab.transform.rotation);
				} else if (type == 2) {
					// A turn moves Road.x by LEFT_RIGHT_DELTA both before and after spawning. The
					// turn tile sits halfway along the shift, and the tiles after it line up with
					// the full shift.
					Road.x += Road.LEFT_RIGHT_DELTA;
					Vector3 pos = new Vector3(Road.x, DELTA + y - Car.speed * Time.deltaTime, 0);
					latestTile = (GameObject) Instantiate(roadRightPrefab, pos, roadRightPrefab.transform.rotation);
					
					Road.x += Road.LEFT_RIGHT_DELTA;
				} else if (type >= 3) {
					Road.x -= Road.LEFT_RIGHT_DELTA;
					Vector3 pos = new Vector3(Road.x, DELTA + y - Car.speed * Time.deltaTime, 0);
					latestTile = (GameObject) Instantiate(roadLeftPrefab, pos, roadLeftPrefab.transform.rotation);
				
					Road.x -= Road.LEFT_RIGHT_DELTA;
				}
			}
		}
		
		if (Input.GetMouseButtonDown(0)) {
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mouseWorldPos, Vector2.zero);
			
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					// Dialog buttons are checked in a separate first pass, so they win over
					// play/pause when both lie under the touch point.
					if (hit.collider.gameObject == yesButton || 
						hit.collider.gameObject == noButton || hit.collider.gameObject == playagainButton || hit.collider.gameObject == menuButton) {
						hit.collider.gameObject.transform.Translate(0.3F, -0.3F, 0);
						selectedObj = hit.collider.gameObject;
						return;
					}
				}
			}
			
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					if (hit.collider.gameObject == playButton ||
						hit.collider.gameObject == pauseButton) {
						hit.collider.gameObject.transform.Translate(0.3F, -0.3F, 0);
						selectedObj = hit.collider.gameObject;
						return;
					}
				}
			}
		} else if (Input.GetMouseButtonUp(0)) {
			// Restores every button's rest position captured in Start, undoing the pressed offset
			// from mouse down.
			pauseButton.transform.localPosition = pausePos;
			playButton.transform.localPosition = playPos;
			yesButton.transform.localPosition = yesPos;
			noButton.transform.localPosition = noPos;
			playagainButton.transform.localPosition = playagainPos;
			menuButton.transform.localPosition = menuPos;
			
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mouseWorldPos, Vector2.zero);
			
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					onButtonClick(hit.collider.gameObject);
				}
			}
			
			// The play button is handled here rather than in onButtonClick. Like the others, it
			// resumes only if it was also the pressed object.
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null && hit.collider.gameObject == playButton
					&& selectedObj == playButton) {
					Settings.playSound(buttonClick);
					isPause = false;
					updatePlayPauseButton();
				}
			}
		
			selectedObj = null;
		}
		
		if (selectedObj != null) {
			return;
		}
		
		// While the car cannot move, speed is held at 0 and the engine is silenced. The gauge and
		// throttle logic below are skipped.
		if (!Car.canMove) {
			Car.speed = 0;
			if (engineSound.isPlaying) {
				stopEngineSound();
			}
			return;
		} else {
			if (!engineSound.isPlaying) {
				playEngineSound();
			}
		}
		
		// Pitch rises linearly from 1.5 at rest to 3.0 at Car.MAX_SPEED.
		engineSound.pitch = 1.5f * Car.speed / Car.MAX_SPEED + 1.5f;
		// Every 2 seconds of accumulated frame time, the engine clip's playback position is
		// rewound to 0.1 s.
		if (soundTime >= 2) {
			engineSound.time = 0.1f;
			soundTime = 0;
		} else {
			soundTime += Time.deltaTime;
		}
		
		// After an impact, the car only decelerates, whatever the input. A speed that went below
		// zero is set to 0 on a later frame.
		if (Car.impact) {
			if (Car.speed > 0) {
				Car.speed -= Time.deltaTime * Car.downSpeedRate;
			} else if (Car.speed < 0) {
				Car.speed = 0;
			}
			
			updateSpeedIndicator();
			return;
		}
		
		// In auto-run the car accelerates at upSpeedRate up to Car.getMaxSpeed(). Otherwise it
		// accelerates only while the screen is held and coasts down at downSpeedRate when
		// released. A speed above the cap snaps back to it.
		if (Settings.AUTO_RUN) {
			if (Car.speed < Car.getMaxSpeed()) {
				Car.speed += Time.deltaTime * Car.upSpeedRate;
			} else if (Car.speed > Car.getMaxSpeed()) {
				Car.speed = Car.getMaxSpeed();
			}
			updateSpeedIndicator();
		} else {
			if (Input.GetMouseButton(0)) {
				if (Car.speed < Car.getMaxSpeed()) {
					Car.speed += Time.deltaTime * Car.upSpeedRate;
				} else if (Car.speed > Car.getMaxSpeed()) {
					Car.speed = Car.getMaxSpeed();
				}
				updateSpeedIndicator();
			} else {
				if (Car.speed > 0) {
					Car.speed -= Time.deltaTime * Car.downSpeedRate;
				} else if (Car.speed < 0) {
					Car.speed = 0;
				}
				updateSpeedIndicator();
			}
		}
	}
	
	private void randomType() {
		// A turn is always followed by one straight tile, so two turns are never adjacent.
		if (type == 2 || type == 3) {
			type = 1;
			return;
		}
		
		// The wave's "road_change_direction_prob" entry, when present, overrides the default Road
		// probability.
		float prob = Road.changeDirectionProbability;
		if (WaveParams.wave_params.ContainsKey("road_change_direction_prob")) {
			prob = (float) WaveParams.wave_params["road_change_direction_prob"];
		}
		
		float value = Random.value;
		if (value <= prob) {
			// Turns always head back toward x = 0. At exactly 0, a coin flip picks the side.
			if (Road.x < 0) {
				type = 2;
			} else if (Road.x > 0) {
				type = 3;
			} else {
				float random = Random.value;
				if (random > 0.5f) {
					type = 2;
				} else {
					type = 3;
				}
			}
		} else {
			type = 1;
		}
		
	}
	
	private void updateSpeedIndicator() {
		// The "0" format rounds to a whole number, so 87.6 shows as "88kmh".
		speedText.GetComponent<TextMesh>().text = "" + Car.speed.ToString("0") + "kmh";
		
		float maxSpeed = Car.getMaxSpeed();
		// The needle rotates clockwise in proportion to speed and reaches -MAX_ANGLE at the
		// current max speed.
		speedIndicator.transform.localEulerAngles = new Vector3(0, 0, -Car.speed / maxSpeed * SpeedIndicator.MAX_ANGLE);
	}
	
	private void updatePlayPauseButton() {
		if (isPause) {
			pauseButton.SetActive(false);
			pauseLayer.SetActive(true);
			// A timeScale of 0 zeroes Time.deltaTime, which freezes tile movement and speed
			// changes. It also stalls scaled-time waits such as the game-over dialog delay.
			Time.timeScale = 0;
			if (engineSound.isPlaying) {
				engineSound.Stop();
			}
		} else {
			pauseButton.SetActive(true);
			pauseLayer.SetActive(false);
			Time.timeScale = 1;
			if (!engineSound.isPlaying) {
				Settings.playSound(engineSound);
			}
		}
	}
	
	private void onButtonClick(GameObject button) {
		// Each action requires the release hit and the pressed object to match, so dragging off a
		// button cancels it.
		if (button == yesButton && selectedObj == yesButton) {
			onYesDialogClick();
		} else if (button == noButton && selectedObj == noButton) {
			onNoDialogClick();
		} else if (button == playagainButton && selectedObj == playagainButton) {
			onPlayAgainClick();
		} else if (button == menuButton && selectedObj == menuButton) {
			onMenuClick();
		} else if (button == pauseButton && selectedObj == pauseButton) {
			Settings.playSound(buttonClick);
			isPause = !isPause;
			updatePlayPauseButton();
		}
	}
	
	private void onYesDialogClick() {
		Settings.playSound(buttonClick);
		reset();
		Application.LoadLevel(Settings.MAP_SCENE);
		// Restores normal time because the exit dialog paused the game. Otherwise the next scene
		// would start frozen.
		Time.timeScale = 1;
	}
	
	private void onNoDialogClick() {
		Settings.playSound(buttonClick);
		exitDialog.SetActive(false);
	}
	
	private void onBackKeyPress() {
		if (Car.gameOver) {
			reset();
			Application.LoadLevel(Settings.MAP_SCENE);
		} else {
			// Toggles the dialog but pauses in both cases. Closing it with the back key leaves the
			// game paused until play is tapped.
			exitDialog.SetActive(!exitDialog.activeSelf);
			isPause = true;
			updatePlayPauseButton();
		}
	}
	
	private void onPlayAgainClick() {
		Settings.playAgainClickCount++;
		
		Settings.playSound(buttonClick);
		reset();
		Application.LoadLevel(Settings.GAME_SCENE);
	}
	
	private void onMenuClick() {
		Settings.playSound(buttonClick);
		reset();
		Application.LoadLevel(Settings.MAP_SCENE);
	}
	
	private void updateGameOverDialog() {
		// The "best" field shows the wave's finish score, defaulting to 1000. Score.setHighScore's
		// return value only controls the "new" icon.
		int targetScore = 1000;
		if (WaveParams.wave_params.ContainsKey("wave_finish_score")) {
			targetScore = (int) WaveParams.wave_params["wave_finish_score"];
		}
		
		dialogScore.GetComponent<TextMesh>().text = "" + Score.score;
		
		bool newScore = Score.setHighScore();
		dialogBest.GetComponent<TextMesh>().text = "" + targetScore;
		
		newIcon.SetActive(newScore);
		
		// display ads
		if (Settings.playAgainClickCount >= 0) {
			Settings.playAgainClickCount = 0;
			
			// Shows an interstitial only if the Java side reports one loaded. Any exception,
			// including a null jo, is ignored.
			try {
				if (jo.Call<bool>("isInterstitialLoaded")) {
					jo.Call("displayInterstitial");
				}
			} catch {
			}
		}
	}
	
	private void showGameOverDialog() {
		// Update calls this every frame while Car.gameOver holds. The flag limits it to one run
		// per scene load.
		if (showedDialog) {
			return;
		}
		
		showedDialog = true;
		
		pauseButton.SetActive(false);
		
		updateGameOverDialog();
		StartCoroutine(showGameOverDialogSchedule());
	}
	
	IEnumerator showGameOverDialogSchedule() {
        // Waits one second of scaled time before revealing the dialog.
        yield return new WaitForSeconds(1);
        if (!gameOverDialog.activeSelf) {
			gameOverDialog.SetActive(true);
		}
    }
	
	/// <summary>
	/// Clears the static car, road and score state so the next scene starts fresh. resetStage
	/// leaves the score intact.
	/// </summary>
	private void reset() {
		Car.reset();
		Road.reset();
		Score.reset();
	}
	
	private void resetStage() {
		Car.reset();
		Road.reset();
	}
	
	private void playEngineSound() {
		// The engine does not restart while paused, even if Car.canMove is true.
		if (!isPause) {
			Settings.playSound(engineSound);
		}
	}
	
	private void stopEngineSound() {
		engineSound.Stop();
	}
}
