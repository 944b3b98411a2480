/*
 * Spawns road traffic while Enemy.canSpawn is set. A new object appears at Enemy.start_y once the
 * previous one is gone or has travelled a random gap below that line. The gap and the mix of
 * vehicles come from WaveParams.wave_params when it has the keys, with the Enemy defaults
 * otherwise. When the player's fuel is under 15 percent and the pickup flag is set, the next spawn
 * is forced to be a petrol car.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
    public GameObject petrolPrefab;

    public GameObject enemy1Prefab;
    public GameObject enemy2Prefab;
    public GameObject enemy3Prefab;
    public GameObject enemy4Prefab;
    public GameObject enemy5Prefab;
    public GameObject truck1Prefab;
    public GameObject truck2Prefab;
    public GameObject obstaclePrefab;

    /// <summary>
    /// Vertical gap that the last spawn must travel before the next one, rerolled after every
    /// spawn.
    /// </summary>
    private float distance;

    private GameObject latestEnemy;

    void Awake()
    {
        startGame();
    }

    private void startGame()
    {
        Enemy.canSpawn = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Enemy.canSpawn)
        {
            return;
        }
        // A destroyed GameObject compares equal to null in Unity, so a vehicle removed early lets
        // the next one spawn at once.
        if (latestEnemy == null || latestEnemy.transform.position.y + distance <= Enemy.start_y)
        {
            if (Car.petrol / Car.MAX_PETROL < 0.15f && Enemy.force_spawn_petrol_car_flag)
            {
                // Clearing the flag limits forced petrol cars to one per pickup; CarController
                // sets it again when a petrol car is collected.
                Enemy.force_spawn_petrol_car_flag = false;
                var x = randomX();
                latestEnemy = Instantiate(petrolPrefab,
                    new Vector3(x, Enemy.start_y, Enemy.Z),
                    petrolPrefab.transform.rotation) as GameObject;
            }
            else
            {
                latestEnemy = instatiateEnemy();
            }
            distance = randomY();
        }
    }

    private float randomX()
    {
        // The lane range is offset by Road.x so spawns follow the road's horizontal position.
        return UnityEngine.Random.Range(Enemy.range_min_x + Road.x, Enemy.range_max_x + Road.x);
    }

    private float randomY()
    {
        var range_min_y = Enemy.range_min_y;
        var range_max_y = Enemy.range_max_y;

        if (WaveParams.wave_params.ContainsKey("range_min_y"))
        {
            range_min_y = (float)WaveParams.wave_params["range_min_y"];
        }

        if (WaveParams.wave_params.ContainsKey("range_max_y"))
        {
            range_max_y = (float)WaveParams.wave_params["range_max_y"];
        }
        
        return UnityEngine.Random.Range(range_min_y, range_max_y);
    }

    /// <summary>
    /// Chooses a prefab by cumulative probability, checking the wave keys in a fixed order. For
    /// example, with car_petrol 0.1, obstacle 0.2 and enemy_1_prob 0.3, a roll of 0.25 passes
    /// petrol (0.1) and lands in obstacle (under 0.3). Missing keys add nothing to the running
    /// total.
    /// </summary>
    private GameObject instatiateEnemy()
    {
        var percent = UnityEngine.Random.value;
        var totalPercent = 0f;
        var x = randomX();

        if (WaveParams.wave_params.ContainsKey("car_petrol"))
        {
            totalPercent += (float)WaveParams.wave_params["car_petrol"];
            if (percent < totalPercent)
            {
                return Instantiate(petrolPrefab,
                    new Vector3(x, Enemy.start_y, Enemy.Z),
                    petrolPrefab.transform.rotation) as GameObject;    
            }
        }

        if (WaveParams.wave_params.ContainsKey("obstacle"))
        {
            totalPercent += (float)WaveParams.wave_params["obstacle"];
            if (percent < totalPercent)
            {
                // Obstacles are placed at z 0 rather than Enemy.Z.
                return Instantiate(obstaclePrefab,
                    new Vector3(x, Enemy.start_y, 0),
                    obstaclePrefab.transform.rotation) as GameObject;    
            }
        }

        if (WaveParams.wave_params.ContainsKey("enemy_1_prob"))
        {
            totalPercent += (float)WaveParams.wave_params["enemy_1_prob"];
            if (percent < totalPercent)
            {
                return Instantiate(enemy1Prefab,
                    new Vector3(x, Enemy.start_y, Enemy.Z),
                    enemy1Prefab.transform.rotation) as GameObject;
            }
        }
        
        if (WaveParams.wave_params.ContainsKey("enemy_2_prob"))
        {
            totalPercent += (float)WaveParams.wave_params["enemy_2_prob"];
            if (percent < totalPercent)
            {
                return Instantiate(enemy2Prefab,
                    new Vector3(x, Enemy.start_y, Enemy.Z),
                    enemy2Prefab.transform.rotation) as GameObject;
            }
        }
        
        if (WaveParams.wave_params.ContainsKey("enemy_3_prob"))
        {
            totalPercent += (float)WaveParams.wave_params["enemy_3_prob"];
            if (percent < totalPercent)
            {
                return Instantiate(enemy3Prefab,
                    new Vector3(x, Enemy.start_y, Enemy.Z),
                    enemy3Prefab.transform.rotation) as GameObject;
            }
        }
        
        if (WaveParams.wave_params.ContainsKey("enemy_4_prob"))
        {
            totalPercent += (float)WaveParams.wave_params["enemy_4_prob"];
            if (percent < totalPercent)
            {
                return Instantiate(enemy4Prefab,
                    new Vector3(x, Enemy.start_y, Enemy.Z),
                    enemy4Prefab.transform.rotation) as GameObject;
            }
        }
        
        if (WaveParams.wave_params.ContainsKey("enemy_5_prob"))
        {
            totalPercent += (float)WaveParams.wave_params["enemy_5_prob"];
            if (percent < totalPercent)
            {
                return Instantiate(enemy5Prefab,
                    new Vector3(x, Enemy.start_y, Enemy.Z),
                    enemy5Prefab.transform.rotation) as GameObject;
            }
        }

        if (WaveParams.wave_params.ContainsKey("truck_1_prob"))
        {
            totalPercent += (float)WaveParams.wave_params["truck_1_prob"];
            if (percent < totalPercent)
            {
                return Instantiate(truck1Prefab,
                    new Vector3(x, Enemy.start_y, Enemy.Z),
                        truck1Prefab.transform.rotation) as GameObject;
            }
        }

        if (WaveParams.wave_params.ContainsKey("truck_2_prob"))
        {
            totalPercent += (float)WaveParams.wave_params["truck_2_prob"];
            if (percent < totalPercent)
            {
                return Instantiate(truck2Prefab,
                    new Vector3(x, Enemy.start_y, Enemy.Z),
                    truck2Prefab.transform.rotation) as GameObject;
            }
        }

        // If the listed chances sum to less than the roll, the spawn falls back to enemy1.
        return Instantiate(enemy1Prefab,
                new Vector3(x, Enemy.start_y, Enemy.Z),
                enemy1Prefab.transform.rotation) as GameObject;
    }
}
