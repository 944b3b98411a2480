/*
 * Scrolls two background sprites downward at a rate proportional to Car.speed, leapfrogging them
 * into an endless loop. The sprite is chosen by the current wave number.
 */
using UnityEngine;

public class MapBackgroundController : MonoBehaviour
{
	private float speed = 70;
	
	public GameObject topBackground;
	public GameObject bottomBackground;
	public Sprite[] roadBackgrounds;
	
	void Awake() {
		int wave = 1;
		if (WaveParams.wave_params.ContainsKey("wave")) {
			wave = (int) WaveParams.wave_params["wave"];
		}
		// Waves are 1-based, so wave 1 uses roadBackgrounds[0].
		topBackground.GetComponent<SpriteRenderer>().sprite = roadBackgrounds[wave - 1];
		bottomBackground.GetComponent<SpriteRenderer>().sprite = roadBackgrounds[wave - 1];
	}
	
	// Update is called once per frame
	void Update ()
	{
		// When the leading piece reaches y -6, the other piece is placed 136 units above it and
		// the two swap roles.
		if (topBackground.transform.localPosition.y <= -6) {
			bottomBackground.transform.localPosition = new Vector3(0, topBackground.transform.localPosition.y + 136, 0);
			GameObject temp = topBackground;
			topBackground = bottomBackground;
			bottomBackground = temp;
		}
		
		float k = -Time.deltaTime * MapBackground.MAX_SPEED * Car.speed / Car.MAX_SPEED;
		topBackground.transform.Translate(0, k * 2, 0);
		bottomBackground.transform.Translate(0, k * 2, 0);
	}
}
