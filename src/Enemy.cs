/*
 * Shared enemy tuning: spawn timing and area, left-right movement speeds and durations, and the
 * vertical bounds that remove obstacles. Turn speeds can be overridden by wave parameters.
 */
using UnityEngine;

[System.Serializable]
public class Enemy {
	
	public static float Z = -1;
	public static float speed = 70;		
	public static float enemyTurnLeftRightSpeed = 15;	
    public static float truckTurnLeftRightSpeed = 15;	
	public static bool canSpawn = true;	
	public static float start_y = 90;

	public static bool force_spawn_petrol_car_flag = true;
	
	public static float start_lr_move_distance_y_2 = 60;	
	public static float start_lr_move_distance_y_3 = 40;
	public static float start_lr_move_distance_y_4 = 32;
	public static float start_lr_move_distance_y_5 = 65;
	public static float start_lr_move_distance_y_7 = 60;
	
	public static float time_min_delay = 0.3f;
	public static float time_max_delay = 1.2f;
	
	public static float range_min_x = -14.5f;
	public static float range_max_x = 14.5f;
	public static float range_min_y = 20;
	public static float range_max_y = 70;
	
	/// <summary>
	/// ObstacleController destroys an object whose y is at or below -100 or at or above 120.
	/// </summary>
	public static Vector3 MIN_POS = new Vector3(0, -100, 0);
	public static Vector3 MAX_POS = new Vector3(0, 120, 0);
	
	public static float enemy_range_min_move_time = 0.5f;
	public static float enemy_range_max_move_time = 0.9f;
	
	public static float truck_range_min_move_time = 0.9f;
	public static float truck_range_max_move_time = 1.3f;
	
	/// <summary>
	/// Returns the "enemy_turn_left_right_speed" entry from WaveParams.wave_params when it is
	/// present, otherwise the static default of 15.
	/// </summary>
	public static float getEnemyTurnLeftRightSpeed() {
		if (WaveParams.wave_params.ContainsKey("enemy_turn_left_right_speed")) {
			return (float)WaveParams.wave_params["enemy_turn_left_right_speed"];
		}
		return enemyTurnLeftRightSpeed;
	}
	
    /// <summary>
    /// The truck turn speed has the same override logic, under the key
    /// "truck_turn_left_right_speed".
    /// </summary>
    public static float getTruckTurnLeftRightSpeed() {
		if (WaveParams.wave_params.ContainsKey("truck_turn_left_right_speed")) {
			return (float)WaveParams.wave_params["truck_turn_left_right_speed"];
		}
		return truckTurnLeftRightSpeed;
	}
	
	/// <summary>
	/// This picks a random float between 0.5 and 0.9 inclusive, so each turn lasts a different
	/// time.
	/// </summary>
	public static float getEnemyTurnLeftRightTime() {
		return Random.Range(enemy_range_min_move_time, enemy_range_max_move_time);
	}
	
    /// <summary>
    /// Trucks use a longer window of 0.9 to 1.3, so their turns last longer than enemy cars'.
    /// </summary>
    public static float getTruckTurnLeftRightTime() {
		return Random.Range(truck_range_min_move_time, truck_range_max_move_time);
	}
}
