/*
 * Moves an obstacle down at the car's speed, keeping the rotation it spawned with, and destroys it
 * once outside the enemy vertical bounds.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour {
	
	Quaternion _rotation;
	
	void Awake() {
		// The spawn rotation is cached here and reapplied every frame, so any rotation applied by
		// other code never builds up.
		_rotation = transform.rotation;
	}
	
	void Update () {
		if (transform.position.y <= Enemy.MIN_POS.y || transform.position.y >= Enemy.MAX_POS.y) {
			Destroy(gameObject);
			
		} else {
			transform.rotation = _rotation;
			transform.Translate(0, -Car.speed*Time.deltaTime, 0);
		}
	}
}
