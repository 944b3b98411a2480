/*
 * Slides the stage banner right at Cutin.speed, pauses it once at x 0 for delayTime, and lets it
 * run on to Cutin.FINISH_POSITION.x. Then a stage-complete banner loads the map scene, and any
 * other banner spawns the countdown.
 */
using UnityEngine;

public class CutinController : MonoBehaviour {

    private float _time;
    private float delayTime= 1f;
    private bool isDelay;
    public GameObject countDown;

    public bool isCompleteCutin;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.localPosition.x >= Cutin.FINISH_POSITION.x)
        {
            onFinishCutin();
            Destroy(this.gameObject);
            return;
        }

        if (isDelay)
        {
            if (_time >= delayTime)
            {
                isDelay = false;
            }
            else
            {
                _time += Time.deltaTime;
            }
        }
        else
        {
            transform.Translate(new Vector3(Time.deltaTime * Cutin.speed, 0, 0));
            // _time stays at delayTime after the first pause, so the snap to x 0 and the pause
            // happen only once.
            if (transform.localPosition.x >= 0 && _time < delayTime)
            {
                transform.localPosition = new Vector3(0, 0, Cutin.START_POSITION.z);
                isDelay = true;
            }
        }

	}

    private void onFinishCutin()
    {
        if (isCompleteCutin)
        {
            Application.LoadLevel(Settings.MAP_SCENE);
        }
        else
        {
            Instantiate(countDown,
                new Vector3(0, 0, 0),
                countDown.transform.rotation);
        }
    }
}
