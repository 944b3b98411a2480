/*
 * Runs the main menu: press/release button handling, sound and music toggles kept in Settings, and
 * navigation to the map and settings scenes or RateUtils actions. Start records each button's rest
 * position, picks up the click and music sources, syncs the music and button sprites with
 * Settings, and loads the saved stage. Mouse down nudges the touched object and remembers it.
 * Release restores all positions and acts only if the same object is under the touch. Escape quits
 * the application.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
	public GameObject startButton;
	public GameObject rateButton;
	public GameObject otherGameButton;
	public GameObject soundButton;
	public GameObject settingsButton;
	public GameObject musicButton;
	public GameObject wingUpIcon;
	public GameObject mathWorkoutIcon;
	public GameObject threeIcon;

	public Sprite soundOn;
	public Sprite soundOff;
	
	public Sprite musicOn;
	public Sprite musicOff;
	
	private Vector3 startPos;
	private Vector3 ratePos;
	private Vector3 otherPos;
	private Vector3 soundPos;
	private Vector3 settingsPos;
	private Vector3 musicPos;
	/// <summary>
	/// Unlike the other rest positions these are public, but Start overwrites them with the icons'
	/// scene positions.
	/// </summary>
	public Vector3 wingUpPos;
	public Vector3 mathWorkoutPos;
	public Vector3 threePos;
	
	private GameObject selectedObj;
	 
	 private AudioSource buttonClick;
	 private AudioSource bgmusic;
	
	// Use this for initialization
	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		startPos = startButton.transform.localPosition;
		ratePos = rateButton.transform.localPosition;
		otherPos = otherGameButton.transform.localPosition;
		soundPos = soundButton.transform.localPosition;
		settingsPos = settingsButton.transform.localPosition;
		musicPos = musicButton.transform.localPosition;
		wingUpPos = wingUpIcon.transform.localPosition;
		mathWorkoutPos = mathWorkoutIcon.transform.localPosition;
		threePos = threeIcon.transform.localPosition;
		
		// Component order matters: the first AudioSource is the click and the second is the
		// background music.
		AudioSource[] audios = GetComponents<AudioSource>();
		buttonClick = audios[0];
		bgmusic = audios[1];
		
		updateSoundMusic();
		updateMusicButton();
		updateSoundButton();
		
		// Loads the saved stage before the map scene can read Settings.currentStage.
		Score.setCurrentStageFromPlayerPrefs();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
			return;
		}
		
		if (Input.GetMouseButtonDown(0)) {
			// Cleared first so a press on empty space drops any earlier selection, and a release
			// over a button then does nothing.
			selectedObj = null;
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mouseWorldPos, Vector2.zero);
			
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					GameObject obj = hit.collider.gameObject;
					selectedObj = obj;
					// The three smaller icons get half the pressed offset of the regular buttons.
					if (obj == wingUpIcon || obj == mathWorkoutIcon || obj == threeIcon) {
						obj.transform.Translate(0.15F, -0.15F, 0);
					} else {
						obj.transform.Translate(0.3F, -0.3F, 0);
					}
					return;
				}
			}
		} else if (Input.GetMouseButtonUp(0)) {
			startButton.transform.localPosition = startPos;
			rateButton.transform.localPosition = ratePos;
			otherGameButton.transform.localPosition = otherPos;
			soundButton.transform.localPosition = soundPos;
			settingsButton.transform.localPosition = settingsPos;
			musicButton.transform.localPosition = musicPos;
			wingUpIcon.transform.localPosition = wingUpPos;
			mathWorkoutIcon.transform.localPosition = mathWorkoutPos;
			threeIcon.transform.localPosition = threePos;
			
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mouseWorldPos, Vector2.zero);
			
			// Only the first hit on release is passed on.
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					onButtonClick(hit.collider.gameObject);
					return;
				}
			}
		}
	}
	
	private void onButtonClick(GameObject button) {
		// A click counts only when press and release are on the same object.
		if (button == startButton && selectedObj == startButton) {
			onPlayClick();
		} else if (button == rateButton && selectedObj == rateButton) {
			onRateClick();
		} else if (button == otherGameButton && selectedObj == otherGameButton) {
			onOtherGameClick();
		} else if (button == soundButton && selectedObj == soundButton) {
			onSoundClick();
		} else if (button == settingsButton && selectedObj == settingsButton) {
			onSettingsClick();
		} else if (button == musicButton && selectedObj == musicButton) {
			onMusicClick();
		} else if (button == mathWorkoutIcon && selectedObj == mathWorkoutIcon) {
			onMathWorkoutClick();
		} else if (button == wingUpIcon && selectedObj == wingUpIcon) {
			onWingUpClick();
		} else if (button == threeIcon && selectedObj == threeIcon) {
			onThreeClick();
		}
	}
	
	private void onPlayClick() {
		Settings.playSound(buttonClick);
		Application.LoadLevel(Settings.MAP_SCENE);
	}
	
	private void onRateClick() {
		Settings.playSound(buttonClick);
		RateUtils.Rate();
	}
	
	private void onOtherGameClick() {
		Settings.playSound(buttonClick);
		RateUtils.OtherGames();
	}
	
	private void onSoundClick() {
		Settings.playSound(buttonClick);
		Settings.SOUND = !Settings.SOUND;
		updateSoundButton();
	}
	
	private void onSettingsClick() {
		Settings.playSound(buttonClick);
		Application.LoadLevel(Settings.SETTINGS_SCENE);
	}
	
	private void onMusicClick() {
		Settings.playSound(buttonClick);
		// The sprite and playback both follow the flipped flag, so the button image and the music
		// stay in step.
		Settings.BACKGROUND_SOUND = !Settings.BACKGROUND_SOUND; 
		updateMusicButton();
		updateSoundMusic();
	}
	
	private void onMathWorkoutClick() {
		Settings.playSound(buttonClick);
		RateUtils.gotoMathWorkout();
	}
	
	private void onWingUpClick() {
		Settings.playSound(buttonClick);
		RateUtils.gotoWingUp();
	}
	
	private void onThreeClick() {
		Settings.playSound(buttonClick);
		RateUtils.gotoThree();
	}
	
	private void updateSoundButton() {
		Sprite sprite = Settings.SOUND ? soundOn : soundOff;
		soundButton.GetComponent<SpriteRenderer>().sprite = sprite;
	}
	
	private void updateMusicButton() {
		Sprite sprite = Settings.BACKGROUND_SOUND ? musicOn : musicOff;
		musicButton.GetComponent<SpriteRenderer>().sprite = sprite;
	}
	
	private void updateSoundMusic() {
		if (Settings.BACKGROUND_SOUND) {
			// Play and Stop are called only when the state differs, so a redundant call never
			// restarts the track.
			if (!bgmusic.isPlaying) {
				bgmusic.Play();
			}
		} else {
			if (bgmusic.isPlaying) {
				bgmusic.Stop();
			}
		}
	}
}
