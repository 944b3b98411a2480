/*
 * Counts 3, 2, 1, "go!" at one-second steps, playing sound1 for the numbers and sound2 for "go!".
 * It enables car movement one step after "go!" and then destroys itself.
 */
using UnityEngine;

public class CountDownController : MonoBehaviour {

    private int startNumber = 3;
    private float countDownTime;
    private float countDownStepTime = 1;
    private AudioSource sound1;
    private AudioSource sound2;

	// Use this for initialization
	void Start () {
        var sounds = GetComponents<AudioSource>();
        sound1 = sounds[0];
        sound2 = sounds[1];
        Settings.playSound(sound1);
	}
	
	// Update is called once per frame
	void Update () {
        if (startNumber <= -1)
        {
            Car.canMove = true;
            Destroy(this.gameObject);
            return;
        }
        if (countDownTime >= countDownStepTime)
        {
            countDownTime = 0;
            startNumber--;
            // At 0 "go!" appears with its sound. At -1 the text is set again without sound, and
            // the next frame starts play.
            if (startNumber <= 0)
            {
                gameObject.GetComponent<TextMesh>().text = "go!";
                if (startNumber == 0)
                {
                    Settings.playSound(sound2);
                }
            }
            else
            {
                gameObject.GetComponent<TextMesh>().text = "" + startNumber;    
                Settings.playSound(sound1);
            }
        }
        else
        {
            countDownTime += Time.deltaTime;
        }
	}
}
