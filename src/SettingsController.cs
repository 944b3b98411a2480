/*
 * Runs the settings screen, which toggles the shared sound, music, auto-run and reversed-direction
 * flags in Settings. A press shows feedback: the touched checkbox or OK button shifts and its
 * background appears. On release, everything is restored and the click is acted on only if the
 * release lands on the same object as the press. The checkbox sprite and label colour are
 * refreshed from Settings on start and after each toggle.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour {
	
	public GameObject okButton;
    public GameObject sound;
    public GameObject auto;
    public GameObject upsidedown;
	public GameObject bgmusic;
	
	public GameObject soundCheckbox;
	public GameObject soundText;
	
	public GameObject autoCheckbox;
	public GameObject autoText;
	
	public GameObject upsidedownCheckbox;
	public GameObject upsidedownText;
	
	public GameObject bgmusicCheckbox;
	public GameObject bgmusicText;
	
	public GameObject soundBg;
	public GameObject autoBg;
	public GameObject upsidedownBg;
	public GameObject bgmusicBg;
	
	public Sprite checkedBox;
	public Sprite uncheckedBox;
	
	/// <summary>
	/// These are the rest positions captured in Start, which the mouse-up branch restores after the
	/// press offset.
	/// </summary>
	Vector3 okPos;
	
	Vector3 soundCbPos;
	Vector3 autoCbPos;
	Vector3 upsidedownCbPos;
	Vector3 bgmusicCbPos;
	
	/// <summary>
	/// This is the object under the last press, compared in onClick so that a drag from one control
	/// to another does nothing.
	/// </summary>
	GameObject selectedObj;
	
	AudioSource buttonClick;
	AudioSource checkboxClick;
	
	static Color UNSELECT_COLOR =  Color.white;
	/// <summary>
	/// Cyan marks an enabled option, and white marks a disabled one.
	/// </summary>
	static Color SELECT_COLOR =  new Color (0, 1, 1);

	void Start () {
		okPos = okButton.transform.localPosition;
		soundCbPos = soundCheckbox.transform.localPosition;
		autoCbPos = autoCheckbox.transform.localPosition;
		upsidedownCbPos = upsidedownCheckbox.transform.localPosition;
		bgmusicCbPos = bgmusicCheckbox.transform.localPosition;
		
		// This relies on at least two AudioSource components on this object, in this order: button
		// click first, then checkbox click.
		AudioSource[] audios = GetComponents<AudioSource>(); 
		buttonClick = audios[0];
		checkboxClick = audios[1];
		
		// These calls sync the checkboxes with values that may have been changed before this scene
		// loaded.
		updateAutoText();
		updateSoundText();
		updateUpsidedownText();
		updateBgmusicText();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			onBackKeyPress ();
			
		} else if (Input.GetMouseButtonDown(0)) {
			selectedObj = null;
			// A raycast with a zero direction acts as a point test, returning every 2D collider
			// under the touch.
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(wp, Vector2.zero);
				
			
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {					
					selectedObj = hit.collider.gameObject;
					
					if (hit.collider.gameObject == okButton) {
						// A press nudges the control by (0.5, -0.5) as a pushed-in look, which is
						// undone on release.
						hit.collider.gameObject.transform.Translate(0.5f, -0.5f, 0);
						
					} else if (hit.collider.gameObject == sound) {
						soundCheckbox.transform.Translate(0.5f, -0.5f, 0);
						soundBg.SetActive(true);
						
					} else if (hit.collider.gameObject == auto) {
						autoCheckbox.transform.Translate(0.5f, -0.5f, 0);
						autoBg.SetActive(true);
						
					} else if (hit.collider.gameObject == upsidedown) {
						upsidedownCheckbox.transform.Translate(0.5f, -0.5f, 0);
						upsidedownBg.SetActive(true);
						
					} else if (hit.collider.gameObject == bgmusic) {
						bgmusicCheckbox.transform.Translate(0.5f, -0.5f, 0);
						bgmusicBg.SetActive(true);
					}
					// Only the first hit with a collider is handled, so overlapping colliders
					// never trigger more than once.
					break;
				}
			}
			
		} else if (Input.GetMouseButtonUp(0)) {
			// Every pressed visual is reset regardless of which control was pressed, so nothing
			// stays shifted.
			okButton.transform.localPosition = okPos;
			soundCheckbox.transform.localPosition = soundCbPos;
			autoCheckbox.transform.localPosition = autoCbPos;
			upsidedownCheckbox.transform.localPosition = upsidedownCbPos;
			bgmusicCheckbox.transform.localPosition = bgmusicCbPos;
			
			soundBg.SetActive(false);
			autoBg.SetActive(false);
			upsidedownBg.SetActive(false);
			bgmusicBg.SetActive(false);
			
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(wp, Vector2.zero);
			
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					// The released-on object goes to onClick, which acts only if it matches
					// selectedObj.
					onClick(hit.collider.gameObject);
					break;					
				}
			}
		}
	}

	void onBackKeyPress() {
		Application.LoadLevel(Settings.MENU_SCENE);
	}

	void onClick(GameObject bt) { 
		// Both checks must match, so the button released on has to be the one originally pressed.
		if (bt == okButton && selectedObj == okButton) {
			Settings.playSound(buttonClick);
			Application.LoadLevel(Settings.MENU_SCENE);
			
		} else if (bt == sound && selectedObj == sound) {
			Settings.playSound(checkboxClick);
			Settings.SOUND = !Settings.SOUND;
			updateSoundText();
			
		} else if (bt == bgmusic && selectedObj == bgmusic) {
			Settings.playSound(checkboxClick);
			Settings.BACKGROUND_SOUND = !Settings.BACKGROUND_SOUND;
			updateBgmusicText();
			
		} else if (bt == auto && selectedObj == auto) {
			Settings.playSound(checkboxClick);
			Settings.AUTO_RUN = !Settings.AUTO_RUN;
			updateAutoText();
			
		} else if (bt == upsidedown && selectedObj == upsidedown) {
			Settings.playSound(checkboxClick);
			// DIRECTION flips between 1 and -1, and -1 shows as checked in updateUpsidedownText.
			Settings.DIRECTION = Settings.DIRECTION == 1 ? -1 : 1;
			updateUpsidedownText();
		}
	}
	
	void updateSoundText() {
		if (Settings.SOUND) {
			soundText.GetComponent<TextMesh>().color = SELECT_COLOR; 
			soundCheckbox.GetComponent<SpriteRenderer>().sprite = checkedBox;
		} else {
			soundText.GetComponent<TextMesh>().color = UNSELECT_COLOR; 
			soundCheckbox.GetComponent<SpriteRenderer>().sprite = uncheckedBox;
		}
	}
	
	void updateAutoText() {
		if (Settings.AUTO_RUN) {
			autoText.GetComponent<TextMesh>().color = SELECT_COLOR; 
			autoCheckbox.GetComponent<SpriteRenderer>().sprite = checkedBox;
		} else {
			autoText.GetComponent<TextMesh>().color = UNSELECT_COLOR; 
			autoCheckbox.GetComponent<SpriteRenderer>().sprite = uncheckedBox;
		}
	}
	
	void updateUpsidedownText() {
		if (Settings.DIRECTION == -1) {
			upsidedownText.GetComponent<TextMesh>().color = SELECT_COLOR; 
			upsidedownCheckbox.GetComponent<SpriteRenderer>().sprite = checkedBox;
		} else {
			upsidedownText.GetComponent<TextMesh>().color = UNSELECT_COLOR; 
			upsidedownCheckbox.GetComponent<SpriteRenderer>().sprite = uncheckedBox;
		}
	}
	
	void updateBgmusicText() {
		if (Settings.BACKGROUND_SOUND) {
			bgmusicText.GetComponent<TextMesh>().color = SELECT_COLOR; 
			bgmusicCheckbox.GetComponent<SpriteRenderer>().sprite = checkedBox;
		} else {
			bgmusicText.GetComponent<TextMesh>().color = UNSELECT_COLOR; 
			bgmusicCheckbox.GetComponent<SpriteRenderer>().sprite = uncheckedBox;
		}
	}
}
