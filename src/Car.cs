/*
 * Holds the car's shared runtime state and tuning as statics read by the scrolling objects and
 * other game code. The max speed can be overridden by wave parameters.
 */
using UnityEngine;

[System.Serializable]
public class Car {
	
	public static bool gameOver = false;	
	public static bool changingState = false;
	
	public static float speed = 0;
	public static bool impact = false;
	public static float upSpeedRate = 40;
	public static float downSpeedRate = 60;
	public static float stopSpeedRate = 100;
	public static bool canMove = false;
	public static int health = 3;
	public static float petrol = 100;
	public static float petrolReduceRate = 2.5f;
	
	public static float IMPACT_TIME = 0.7f;	
	public static float MAX_SPEED =  120;
	public static float MAX_LEFT_RIGHT_SPEED =  170;
	public static int HEALTH = 3;
	public static float MAX_PETROL = 100;
	public static Vector3 CONST_POSITION = new Vector3(0, -25, 0);
	
	/// <summary>
	/// Returns the "car_max_speed" entry from WaveParams.wave_params when it is present, otherwise
	/// 120.
	/// </summary>
	public static float getMaxSpeed() {
		if (WaveParams.wave_params.ContainsKey("car_max_speed")) {
			return (float)WaveParams.wave_params["car_max_speed"];
		}
		return MAX_SPEED;
	}
	
	/// <summary>
	/// Restores speed, health, petrol and gameOver for a new run, leaving canMove, impact and
	/// changingState as they are.
	/// </summary>
	public static void reset() {		
		speed = 0;
		health = HEALTH; 
		petrol = MAX_PETROL;
		gameOver = false;
	}
}
