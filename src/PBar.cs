/*
 * Holds the maximum scale, 17, for the bar named PBar.
 */
using System;


[System.Serializable]
public class PBar {
	
	public static float MAX_SCALE = 17;
}
