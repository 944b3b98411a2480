/*
 * Tracks score and time for a run and saves the high score and current stage in PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class Score {
	
	public static int MAX_REPLAY_STAGE = 2;
	public static int score = 0;
	public static float time = 0;	
	public static int stageScore = 0;
	public static int replayStageTimes = MAX_REPLAY_STAGE;
	static string key = "com.minigame.roadfighter.highscore";
	static string key_stage = "com.minigame.roadfighter.current_stage";
	
	/// <summary>
	/// The replay allowance refills to MAX_REPLAY_STAGE, which is 2, while stageScore is left
	/// untouched.
	/// </summary>
	public static void reset() {		
		score = 0;
		time = 0;
		replayStageTimes = MAX_REPLAY_STAGE;
	}
	
	public static bool setHighScore() {
		float h = getHighScore();
		if (score > h) {
			PlayerPrefs.SetFloat(key, score);	
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// PlayerPrefs.GetFloat returns 0 when the key has never been written.
	/// </summary>
	public static float getHighScore() {
		return PlayerPrefs.GetFloat(key);
	}
	
	public static void setCurrentStage() {
		PlayerPrefs.SetInt(key_stage, Settings.currentStage);		
	}
	
	/// <summary>
	/// Returns 0 when no stage has been saved yet.
	/// </summary>
	public static int getCurrentStage() {
		if (PlayerPrefs.HasKey(key_stage)) {
			return PlayerPrefs.GetInt(key_stage);
		}
		return 0;
	}
	
	/// <summary>
	/// Values of 0 or less are raised to 1, so a first launch starts at stage 1.
	/// </summary>
	public static void setCurrentStageFromPlayerPrefs() {
		Settings.currentStage = getCurrentStage();
		if (Settings.currentStage <= 0) {
			Settings.currentStage = 1;
		}
	}
}
