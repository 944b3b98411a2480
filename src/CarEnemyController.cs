/*
 * Moves one traffic vehicle down the screen at the speed difference between the player and
 * traffic, and removes it once its y leaves the band set by Enemy.MIN_POS and Enemy.MAX_POS. It
 * adds points once, when it reaches the player's fixed height. Types 2, 3, 4, 5 and 7 also drift
 * sideways for a set time once they get within a per-type distance of the player, with the light
 * child placed on the side they drift toward. Type 5 drifts out and then back.
 */
using UnityEngine;

public class CarEnemyController : MonoBehaviour {
	private Quaternion _rotation;
	public int type;
	public GameObject light;

	private bool turnedLeftRight;
	private float totalMoveLRTime;
	private float moveLRTime;

	private int direction;

	private bool hasAddScore;

	/// <summary>
	/// Offsets for the light child. The positive-x entries go with direction 1, so the light sits
	/// on the drift side; the T7 pair is for type 7.
	/// </summary>
	private static Vector3 LEFT = new Vector3(-0.06f, -0.14f, -1f);
	private static Vector3 RIGHT = new Vector3(0.05f, -0.14f, -1f);
	private static Vector3 LEFT_T7 = new Vector3(-0.06f, 0.35f, -1f);
	private static Vector3 RIGHT_T7 = new Vector3(0.06f, 0.35f, -1f);

	void Awake()
	{
		_rotation = transform.rotation;
		totalMoveLRTime = (type == 7) ? Enemy.getTruckTurnLeftRightTime() : Enemy.getEnemyTurnLeftRightTime();
		// Type 5 drifts out and back, so its time is doubled: each half then lasts the base time.
		if (type == 5)
		{
			totalMoveLRTime *= 2;
		}
		direction = (UnityEngine.Random.value > 0.5) ? 1 : -1;
		if (2 <= type && type <= 5)
		{
			light.transform.localPosition = (direction == 1) ? RIGHT : LEFT;
		}
		else if (type == 7)
		{
			light.transform.localPosition = (direction == 1) ? RIGHT_T7 : LEFT_T7;
		}
	}

	void Update(){
		if (transform.position.y <= Enemy.MIN_POS.y || transform.position.y >= Enemy.MAX_POS.y)
		{
			Destroy (this.gameObject);
			return;
		}

		if (!hasAddScore)
		{
			// Fires only on the first frame the vehicle is at or below the player's fixed y, so
			// each vehicle scores once.
			if (transform.localPosition.y <= Car.CONST_POSITION.y)
			{
				hasAddScore = true;
				addScore();
			}
		}

		// Restores the rotation saved in Awake, because Translate moves along local axes and any
		// rotation would bend the path.
		transform.rotation = _rotation;
		// With Car.speed 10, Enemy.speed 6 and a 0.02 s frame, the vehicle moves 0.08 down; if
		// traffic is faster, it moves up instead.
		transform.Translate(0, - (Car.speed - Enemy.speed) * Time.deltaTime, 0);

		// Once the drift time is used up, the light is removed and sideways movement stops for
		// good.
		if (moveLRTime > totalMoveLRTime)
		{
			Destroy(light);
			return;
		}

		if (type == 2)
		{
			// Takes the y one further frame of scrolling ahead and compares it with this type's
			// trigger distance above the player's fixed y.
			var distance = transform.position.y - (Car.speed - Enemy.speed) * Time.deltaTime;
			if (distance <= Enemy.start_lr_move_distance_y_2 + Car.CONST_POSITION.y)
			{
				moveLRTime += Time.deltaTime;
				transform.Translate(direction * Enemy.getEnemyTurnLeftRightSpeed() * UnityEngine.Time.deltaTime, 0, 0);
			}
		}
		else if (type == 3)
		{
			var distance = transform.position.y - (Car.speed - Enemy.speed) * Time.deltaTime;
			if (distance <= Enemy.start_lr_move_distance_y_3 + Car.CONST_POSITION.y)
			{
				moveLRTime += Time.deltaTime;
				transform.Translate(direction * Enemy.getEnemyTurnLeftRightSpeed() * UnityEngine.Time.deltaTime, 0, 0);
			}
		}
		else if (type == 4)
		{
			var distance = transform.position.y - (Car.speed - Enemy.speed) * Time.deltaTime;
			if (distance <= Enemy.start_lr_move_distance_y_4 + Car.CONST_POSITION.y)
			{
				moveLRTime += Time.deltaTime;
				transform.Translate(direction * Enemy.getEnemyTurnLeftRightSpeed() * UnityEngine.Time.deltaTime, 0, 0);
			}
		}
		else if (type == 5)
		{
			var distance = transform.position.y - (Car.speed - Enemy.speed) * Time.deltaTime;
			if (distance <= Enemy.start_lr_move_distance_y_5 + Car.CONST_POSITION.y)
			{
				moveLRTime += Time.deltaTime;
				// The first half moves in direction; the second half moves back with the light
				// switched to the opposite side.
				if (moveLRTime <= totalMoveLRTime / 2)
				{
					transform.Translate(direction * Enemy.getEnemyTurnLeftRightSpeed() * UnityEngine.Time.deltaTime, 0, 0);
				}
				else
				{
					light.transform.localPosition = (direction == -1) ? RIGHT : LEFT;
					transform.Translate(-direction * Enemy.getEnemyTurnLeftRightSpeed() * UnityEngine.Time.deltaTime, 0, 0);
				}
			}
		}
		else if (type == 7)
		{
			var distance = transform.position.y - (Car.speed - Enemy.speed) * Time.deltaTime;
			if (distance <= Enemy.start_lr_move_distance_y_7 + Car.CONST_POSITION.y)
			{
				moveLRTime += Time.deltaTime;
				transform.Translate(direction * Enemy.getTruckTurnLeftRightSpeed() * UnityEngine.Time.deltaTime, 0, 0);
			}
		}
	}

	private void addScore()
	{
		switch (type)
		{
			case 1:
				Score.score += 10;
				break;
			case 2:
			case 3:
				Score.score += 15;
				break;
			case 4:
			case 5:
				Score.score += 20;
				break;
			case 6:
				Score.score += 15;
				break;
			case 7:
				Score.score += 20;
				break;
			default:
				break;
		}
	}
}
