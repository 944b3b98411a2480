/*
 * The tuning of the stage being played, read by the scripts with ContainsKey and the indexer. It is
 * empty until a stage is picked on the map, so the scripts' own defaults apply; changeWave fills it
 * with the stage's entries: "wave" and "wave_finish_score" as int, the rest as float.
 */
using System.Collections.Generic;

[System.Serializable]
public class WaveParams {
	
	public static Dictionary<string, object> wave_params = new Dictionary<string, object>();
	
	static int[] FINISH_SCORES = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
	
	static string[] KEYS = {
		"car_max_speed", "enemy_turn_left_right_speed", "truck_turn_left_right_speed", "road_change_direction_prob",
		"range_min_y", "range_max_y", "car_petrol", "obstacle",
		"enemy_1_prob", "enemy_2_prob", "enemy_3_prob", "enemy_4_prob", "enemy_5_prob", "truck_1_prob", "truck_2_prob"
	};
	
	/// <summary>
	/// One row a stage, one column a key of KEYS. The spawn shares, from "car_petrol" on, add up to
	/// 1 at most, and what is left spawns enemy 1. Later stages add lane-changing cars, trucks and
	/// obstacles, and drive faster.
	/// </summary>
	static float[,] WAVES = {
		{ 120, 15, 15, 0.10f, 30, 70, 0.10f, 0,     0.90f, 0,     0,     0,     0,     0,     0     },
		{ 125, 15, 15, 0.12f, 28, 66, 0.10f, 0,     0.60f, 0.30f, 0,     0,     0,     0,     0     },
		{ 130, 16, 15, 0.14f, 26, 62, 0.10f, 0.05f, 0.45f, 0.20f, 0.20f, 0,     0,     0,     0     },
		{ 135, 17, 15, 0.16f, 25, 58, 0.10f, 0.05f, 0.35f, 0.15f, 0.15f, 0.10f, 0,     0.10f, 0     },
		{ 140, 18, 16, 0.18f, 24, 55, 0.10f, 0.05f, 0.30f, 0.15f, 0.10f, 0.10f, 0.10f, 0.10f, 0     },
		{ 145, 19, 16, 0.20f, 23, 52, 0.10f, 0.06f, 0.25f, 0.12f, 0.12f, 0.10f, 0.10f, 0.08f, 0.07f },
		{ 150, 20, 17, 0.22f, 22, 50, 0.10f, 0.07f, 0.20f, 0.12f, 0.12f, 0.12f, 0.10f, 0.09f, 0.08f },
		{ 155, 21, 18, 0.24f, 21, 48, 0.10f, 0.08f, 0.15f, 0.12f, 0.12f, 0.12f, 0.12f, 0.10f, 0.09f },
		{ 160, 22, 19, 0.26f, 20, 46, 0.10f, 0.09f, 0.12f, 0.12f, 0.12f, 0.12f, 0.12f, 0.11f, 0.10f },
		{ 165, 24, 20, 0.30f, 20, 44, 0.10f, 0.10f, 0.10f, 0.12f, 0.12f, 0.12f, 0.12f, 0.11f, 0.11f }
	};
	
	/// <summary>
	/// Fills wave_params with stage wave's entries, 1 to 10.
	/// </summary>
	public static void changeWave(int wave) {
		wave_params.Clear();
		wave_params["wave"] = wave;
		wave_params["wave_finish_score"] = FINISH_SCORES[wave - 1];
		for (int i = 0; i < KEYS.Length; i++) {
			wave_params[KEYS[i]] = WAVES[wave - 1, i];
		}
	}
}
