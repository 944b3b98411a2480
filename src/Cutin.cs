/*
 * Shared tuning for the cut-in: its speed, wait time, and start and end positions.
 */
using UnityEngine;

[System.Serializable]
public class Cutin {
	 
	public static float speed = 250;
	public static float waitTime = 0.5f;
	public static Vector3 START_POSITION = new Vector3(-95, 0, -3);
	public static Vector3 FINISH_POSITION = new Vector3(92, 0, -3);
}
