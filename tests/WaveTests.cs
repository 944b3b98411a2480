/*
 * Checks the wave table each stage loads and the getters the game reads from it, which fall back
 * to the scripts' constants when no wave is loaded; wave_params is read by key and cast.
 */
using System.Linq;
using Xunit;

// The game's statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WaveTests {
	static string[] MIX = { "car_petrol", "obstacle", "enemy_1_prob", "enemy_2_prob", "enemy_3_prob", "enemy_4_prob", "enemy_5_prob", "truck_1_prob", "truck_2_prob" };

	[Fact]
	public void EachStageLoadsItsWaveAsTheScriptsReadIt() {
		int lastTarget = 0;
		for (int wave = 1; wave <= 10; wave++) {
			WaveParams.changeWave(wave);
			Assert.Equal(wave, (int)WaveParams.wave_params["wave"]);
			int target = (int)WaveParams.wave_params["wave_finish_score"];
			// Each stage's finish score must be higher than the one before.
			Assert.True(target > lastTarget);
			lastTarget = target;
			Assert.Equal((float)WaveParams.wave_params["car_max_speed"], Car.getMaxSpeed());
			Assert.Equal((float)WaveParams.wave_params["enemy_turn_left_right_speed"], Enemy.getEnemyTurnLeftRightSpeed());
			Assert.Equal((float)WaveParams.wave_params["truck_turn_left_right_speed"], Enemy.getTruckTurnLeftRightSpeed());
			float chance = (float)WaveParams.wave_params["road_change_direction_prob"];
			Assert.InRange(chance, 0, 1);
			Assert.True((float)WaveParams.wave_params["range_min_y"] < (float)WaveParams.wave_params["range_max_y"]);
			// The spawn chances sum to at most 1, with a small margin for float rounding.
			Assert.InRange(MIX.Sum(key => (float)WaveParams.wave_params[key]), 0, 1.0001f);
		}
		WaveParams.changeWave(1);
		// Stage 1 has no type-1 trucks, no obstacles and no type-2 enemies.
		Assert.Equal(0f, (float)WaveParams.wave_params["truck_1_prob"] + (float)WaveParams.wave_params["obstacle"] + (float)WaveParams.wave_params["enemy_2_prob"]);
	}

	[Fact]
	public void WithNoStagePickedTheScriptsDefaultsHold() {
		// Clearing the table makes each getter return its default constant.
		WaveParams.wave_params.Clear();
		Assert.Equal(Car.MAX_SPEED, Car.getMaxSpeed());
		Assert.Equal(Enemy.enemyTurnLeftRightSpeed, Enemy.getEnemyTurnLeftRightSpeed());
		Assert.Equal(Enemy.truckTurnLeftRightSpeed, Enemy.getTruckTurnLeftRightSpeed());
	}
}
