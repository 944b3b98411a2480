/*
 * Runs the stage-select scene: ten stage buttons laid out from Settings.currentStage, plus
 * control-type buttons at indices 10 to 12. Earlier stages show tag and number, the current one
 * shows only its number, and later ones show a dimmed clock with their collider disabled so
 * touches never reach them. Picking a stage sets the wave and loads the game scene. Escape returns
 * to the menu.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
	private GameObject selectedObj;
	
	private static Color SELECTED_COLOR = new Color(0, 1, 1);
	private static Color DISABLE_COLOR = new Color(120.0f / 255.0f, 120.0f / 255.0f, 120.0f / 255.0f);
	
	public GameObject message;
	
	public GameObject[] buttons;
	public GameObject[] clocks;
	public GameObject[] tags;
	public GameObject[] nums;
	
	private AudioSource buttonClick;
	private AudioSource controlTypeClick;
	
	/// <summary>
	/// Rest positions of the buttons, captured in Start and restored on every release.
	/// </summary>
	private Vector3[] positions;
	
	void initUI() {
		updateControlTypeButtons();
		
		// Converts to a 0-based index. For example, Settings.currentStage 3 gives index 2: stages
		// 0 and 1 are done, 2 is current, and 3 to 9 are locked. Values outside 1 to 10 would
		// index past the arrays.
		int currentStage = Settings.currentStage - 1;
		
		for (int i = 0; i <= currentStage - 1; i++) {
			tags[i].SetActive(true);
			nums[i].SetActive(true);
			clocks[i].SetActive(false);
		}
		
		for (int i = currentStage + 1; i < 10; i++) {
			tags[i].SetActive(false);
			nums[i].SetActive(false);
			clocks[i].SetActive(true);
			
			clocks[i].GetComponent<SpriteRenderer>().color = DISABLE_COLOR;
			
			buttons[i].GetComponent<SpriteRenderer>().color = DISABLE_COLOR;
			buttons[i].collider2D.enabled = false;
		}
		
		tags[currentStage].SetActive(false);
		nums[currentStage].SetActive(true);
		clocks[currentStage].SetActive(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// initUI only changes colours and visibility, so the positions captured afterwards are
		// still the rest positions.
		initUI();
		
		positions = new Vector3[buttons.Length];
		
		for (int i = 0; i < buttons.Length; i++) {
			positions[i] = buttons[i].transform.localPosition;
		}
		
		AudioSource[] audios = GetComponents<AudioSource>();
		buttonClick = audios[0];
		controlTypeClick = audios[1];
		
		message.GetComponent<TextMesh>().text = "Exit Game?";
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			onBackKeyPress();
			return;
		}
	
		if (Input.GetMouseButtonDown(0)) {
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mouseWorldPos, Vector2.zero);
			
			// Only the first collider hit is nudged and recorded.
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					hit.collider.gameObject.transform.Translate(0.3F, -0.3F, 0);
					
					selectedObj = hit.collider.gameObject;
					return;
				}
			}
		} else if (Input.GetMouseButtonUp(0)) {
			for (int i = 0; i < buttons.Length; i++) {
				buttons[i].transform.localPosition = positions[i];
			}
			
			Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hits = Physics2D.RaycastAll(mouseWorldPos, Vector2.zero);
			
			// The first hit on release is acted on and the rest are ignored.
			foreach (RaycastHit2D hit in hits) {
				if (hit.collider != null) {
					onButtonClick(hit.collider.gameObject);
					return;
				}
			}
		}
	}
	
	private void updateControlTypeButtons() {
		// The active control type is tinted cyan and the other two are reset to white, so exactly
		// one is highlighted.
		if (Settings.CONTROL_TYPE == Settings.TILT) {
			buttons[10].GetComponent<SpriteRenderer>().color = SELECTED_COLOR;
			buttons[11].GetComponent<SpriteRenderer>().color = Color.white;
			buttons[12].GetComponent<SpriteRenderer>().color = Color.white;
		} else if (Settings.CONTROL_TYPE == Settings.TOUCH) {
			buttons[11].GetComponent<SpriteRenderer>().color = SELECTED_COLOR;
			buttons[10].GetComponent<SpriteRenderer>().color = Color.white;
			buttons[12].GetComponent<SpriteRenderer>().color = Color.white;
		} else if (Settings.CONTROL_TYPE == Settings.SWIPE) {
			buttons[12].GetComponent<SpriteRenderer>().color = SELECTED_COLOR;
			buttons[11].GetComponent<SpriteRenderer>().color = Color.white;
			buttons[10].GetComponent<SpriteRenderer>().color = Color.white;
		}
	}
	
	private void onButtonClick(GameObject button) {
		// Control-type buttons play their own sound and return early, before the generic click.
		if (button == buttons[10]) {
			Settings.playSound(controlTypeClick);
			Settings.CONTROL_TYPE = Settings.TILT;
			updateControlTypeButtons();
			return;
		} else if (button == buttons[11]) {
			Settings.playSound(controlTypeClick);
			Settings.CONTROL_TYPE = Settings.TOUCH;
			updateControlTypeButtons();
			return;
		} else if (button == buttons[12]) {
			Settings.playSound(controlTypeClick);
			Settings.CONTROL_TYPE = Settings.SWIPE;
			updateControlTypeButtons();
			return;
		}
		
		Settings.playSound(buttonClick);
		
		// Stage button i loads wave i + 1, so buttons[0] is wave 1.
		for (int i = 0; i < 10; i++) {
			if (buttons[i] == button) {
				WaveParams.changeWave(i + 1);
				Application.LoadLevel(Settings.GAME_SCENE);
			}
		}
	}
	
	private void onYesDialogClick() {
		reset();
		Application.LoadLevel(Settings.MENU_SCENE);
	}
	
	private void onNoDialogClick() {
	}
	
	private void onBackKeyPress() {
		Application.LoadLevel(Settings.MENU_SCENE);
	}
	
	private void reset() {
		Car.reset();
		Road.reset();
		Score.reset();
	}
}
