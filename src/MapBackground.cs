/*
 * Holds the map background's current scroll speed and its cap of 70.
 */
using UnityEngine;

[System.Serializable]
public class MapBackground {
	
	public static float MAX_SPEED = 70;
	public static float speed;
}
