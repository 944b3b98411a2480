/*
 * Runs a stage. At start it reads the wave number and finish score from WaveParams, resets car and
 * road state, and shows the stage cut-in after Cutin.waitTime. Each frame it advances the
 * on-screen timer and moves the progress car. When the score reaches the target, it unlocks the
 * next stage, freezes play, and shows the completion cut-in.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

    public GameObject cutin;
    public GameObject completeCutin;
    public GameObject scoreText;
    public GameObject stageText;
    public GameObject completeCutinBg;
    public GameObject statusCar;
    
    private int stage;
    /// <summary>
    /// Without wave_finish_score the target is 1, so the first points scored finish the stage.
    /// </summary>
    private int maxScore = 1;

	// Use this for initialization
	void Start () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (WaveParams.wave_params.ContainsKey("wave_finish_score"))
        {
            maxScore = (int)WaveParams.wave_params["wave_finish_score"];
        }

        if (WaveParams.wave_params.ContainsKey("wave"))
        {
            stage = (int)WaveParams.wave_params["wave"];
        }
        
        initStage();
	}
	
	// Update is called once per frame
	void Update () {
        if (Car.canMove)
        {
            Score.time += Time.deltaTime;
            scoreText.GetComponent<TextMesh>().text = "" + Score.time.ToString("F1");
        }
        updateStatus();
        if (Score.score >= maxScore)
        {
            // Unlocks the next stage without lowering any stage already reached. A value above 10
            // wraps back to 1.
            Settings.currentStage = Mathf.Max(stage + 1, Settings.currentStage);
            if (Settings.currentStage > 10)
            {
                Settings.currentStage = 1;
            }
            changeStage();
            // Zeroing the score stops this block from running again on the next frame.
            Score.score = 0;
            Score.time = 0;
        }
	}

    IEnumerator instatiateCutin(int stage)
    {
        yield return new WaitForSeconds(Cutin.waitTime);
        var go = Instantiate(cutin,
            Cutin.START_POSITION,
            cutin.transform.rotation) as GameObject;
        
        go.GetComponent<TextMesh>().text = "stage " + stage;
    }

    IEnumerator instatiateFinishCutin()
    {
        yield return new WaitForSeconds(Cutin.waitTime);
        Instantiate(completeCutin,
            Cutin.START_POSITION,
            completeCutin.transform.rotation);
    }

    private void changeStage()
    {
        Car.canMove = false;
        Car.reset();
        Car.changingState = true;
        Road.statusCanUpdate = false;
        Score.setCurrentStage();
        completeCutinBg.SetActive(true);
        StartCoroutine(instatiateFinishCutin());
    }

    private void initStage()
    {
        Car.canMove = false;
        Car.changingState = false;
        Car.reset();
        Road.reset();
        Road.statusCanUpdate = true;
        stageText.GetComponent<TextMesh>().text = "stage " + stage;
        StartCoroutine(instatiateCutin(stage));
    }

    private void updateStatus()
    {
        if (!Road.statusCanUpdate)
        {
            return;
        }

        // Places the status car along the track in proportion to progress. With a finish score of
        // 200 and a score of 50, it sits a quarter of the way from STATUS_START_POS to
        // STATUS_FINISH_POS. Progress is capped at the finish.
        var totalDis = Road.STATUS_FINISH_POS.y - Road.STATUS_START_POS.y;

        var type = 0;
        if (WaveParams.wave_params.ContainsKey("wave"))
        {
            type = (int)WaveParams.wave_params["wave"];
        }

        var firstPoint = 0;
        var firstPointMax = 1;
        if (WaveParams.wave_params.ContainsKey("wave_finish_score"))
        {
            firstPointMax = (int)WaveParams.wave_params["wave_finish_score"];
        }

        var newCurrentPoint = Score.score - firstPoint;
        var newPointMax = firstPointMax - firstPoint;
        if (newCurrentPoint > newPointMax)
        {
            newCurrentPoint = newPointMax;
        }
	    var percent = (float)newCurrentPoint / newPointMax;

        var newY = percent * totalDis + Road.STATUS_START_POS.y;
        statusCar.transform.localPosition = new Vector3(Road.STATUS_START_POS.x, newY, Road.STATUS_START_POS.z);
    }
}
