/*
 * Scrolls a road tile down at the car's speed, only while the car can move, and destroys it once
 * it reaches y = -150.
 */
using UnityEngine;

public class RoadTileController : MonoBehaviour {
	
	static Vector3 MIN_POS = new Vector3(0, -150, 0);
	static float MAX_SPEED = 100f;
	float speed;
	float speedRate = 10f;

	void Update () {
		if (transform.position.y <= MIN_POS.y) {
			Destroy(gameObject);
			
		} else if (Car.canMove) {
			transform.Translate(0, -Car.speed*Time.deltaTime, 0);
		}
	}
}
