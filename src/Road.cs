/*
 * Shared road state: the horizontal offset, its step size, the chance of changing direction, and
 * the status marker's start and end positions.
 */
using UnityEngine;

[System.Serializable]
public class Road {
	
	public static float x = 0;	
	public static float LEFT_RIGHT_DELTA = 3.2f;
	public static float changeDirectionProbability = 10;
	public static Vector3 STATUS_START_POS =  new Vector3(-37, -49, -1);
	public static Vector3 STATUS_FINISH_POS =  new Vector3(-37, 55, -1);		
	public static bool statusCanUpdate = true;	
	
	/// <summary>
	/// Only the horizontal offset x is cleared, so the other values keep their settings across
	/// runs.
	/// </summary>
	public static void reset() {
		x = 0;
	}
}
