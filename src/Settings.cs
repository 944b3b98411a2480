/*
 * Global options and scene indices read across screens, with helpers that play audio only when the
 * matching option is on.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Settings {
	public static int MENU_SCENE = 0;
	public static int MAP_SCENE = 1;
	public static int GAME_SCENE = 2;
	public static int SETTINGS_SCENE = 3;
	
    public static int TILT = 0, SWIPE = 1, TOUCH = 2;
    public static int CONTROL_TYPE = TILT;        
    
    public static int currentStage = 1;
    public static bool DEBUG = true;
    public static bool AUTO_RUN = true;
    public static bool SOUND = true;
    public static bool BACKGROUND_SOUND = true;
    /// <summary>
    /// A value of 1 is the normal direction and -1 is reversed, which the settings screen shows as
    /// checked.
    /// </summary>
    public static int DIRECTION = 1;
	
	
	public static int playAgainClickCount = 0;
	
	/// <summary>
	/// Sound effects play only while SOUND is on, and background music only while BACKGROUND_SOUND
	/// is on.
	/// </summary>
	public static void playSound(AudioSource au) {
		if (SOUND) {
			au.Play();
		}
	}
	
	public static void playBackground(AudioSource au) {
		if (BACKGROUND_SOUND) {
			au.Play();
		}

	}
}
