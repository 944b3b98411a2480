/*
 * Holds the maximum angle, 168, for the speed indicator.
 */
using UnityEngine;

[System.Serializable]
public class SpeedIndicator {
	public static float MAX_ANGLE = 168;
}
