/*
 * Drives the player car each frame through shared static state in Car. It first runs out any
 * impact wobble, then stops when movement is disabled, then burns petrol and coasts to game over
 * when it runs dry. Only after that does it steer by tilt, touch or swipe. Trigger contacts refill
 * petrol, destroy enemies hit from above, or cost health and start an impact. The heart icons and
 * the fuel bar mirror Car.health and Car.petrol.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
    private float impactTime;
    public GameObject explosion;
    public GameObject explosionEnemy;
    public GameObject heart1;
    public GameObject heart1_background;
    public GameObject heart2;
    public GameObject heart2_background;
    public GameObject heart3;
    public GameObject heart3_background;
    public GameObject pBar;
    private float stopTime;
    private AudioSource brakeSound;
    private AudioSource petrolSound;
    private static Color NORMAL_PETROL = new Color(1f - 151f / 255f, 1f, 0f);
    private static Color DEPLETED_PETROL = new Color(1f, 1f - 225f / 255f, 1f - 225f / 255f);

    /// <summary>
    /// How long touch or swipe velocity persists after the last input, in seconds.
    /// </summary>
    private float movetime = 0.035f;
    private float currenttime;
    /// <summary>
    /// The last steering velocity, reused while the movetime window lasts.
    /// </summary>
    private Vector3 v = Vector3.zero;


    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        var sounds = GetComponents<AudioSource>();
        brakeSound = sounds[0];
        petrolSound = sounds[1];
    }

    void Update()
    {
        if (Car.impact)
        {
            // While the impact lasts, the car stays tilted and still. When it ends, the tilt is
            // cleared, y snaps back to the fixed row, and the collider becomes a trigger again
            // (startImpact may have made it solid).
            if (impactTime < Car.IMPACT_TIME)
            {
                impactTime += Time.deltaTime;
            }
            else
            {
                Car.impact = false;
                transform.localEulerAngles = new Vector3(0, 0, 0);
                transform.localPosition = new Vector3(transform.localPosition.x, Car.CONST_POSITION.y, transform.localPosition.z);
                transform.collider2D.isTrigger = true;
            }
            rigidbody2D.velocity = v = Vector3.zero;
            return;
        }
        if (!Car.canMove)
        {
            rigidbody2D.velocity = v = Vector3.zero;
            return;
        }
        // A negative petrol value is clamped to 0 on the next frame, and the == 0 branch below
        // handles it that same frame.
        if (Car.petrol > 0)
        {
            Car.petrol -= Time.deltaTime * Car.petrolReduceRate;
            updatePBar();
        }
        else if (Car.petrol < 0)
        {
            Car.petrol = 0;
        }
        if (Car.petrol == 0)
        {
            // Without petrol the car decelerates by stopSpeedRate per second, and the game ends
            // once speed is no longer positive.
            if (Car.speed > 0)
            {
                Car.speed -= Car.stopSpeedRate * Time.deltaTime;
            }
            else
            {
                Car.canMove = false;
                Car.gameOver = true;
            }

            return;
        }

        if (Settings.CONTROL_TYPE == Settings.TILT )
        {
            // This local v shadows the field, so tilt steering never changes the stored touch or
            // swipe velocity.
            var v = Vector3.zero;
            v.x = Input.acceleration.x;

            if (v.sqrMagnitude > 80)
            {
                v.Normalize();
            }

            v *= Time.deltaTime;
            v *= Settings.DIRECTION;

            // Sideways speed scales with the current speed fraction: at half of MAX_SPEED, the car
            // steers half as fast.
            transform.Translate(v * Car.MAX_LEFT_RIGHT_SPEED * Car.speed / Car.MAX_SPEED);
        }
        else if (Settings.CONTROL_TYPE == Settings.TOUCH)
        {
            if (Input.touchCount > 0)
            {
                currenttime = 0;
                var touch = Input.GetTouch(0).position;
                var half_width = (float)(Screen.width/2);
                // A touch on the right half of the screen steers right and a touch on the left
                // half steers left.
                var direction = (touch.x >= half_width) ? 1 : -1;
                var d = new Vector3(0.14f, 0, 0);
                v = d * direction;
            }
            else if (currenttime >= movetime)
            {
                rigidbody2D.velocity = Vector3.zero;
            }
            // After release, velocity continues until currenttime reaches movetime. At about
            // 0.0167 s per frame, currenttime goes 0.0167, then 0.0333, then 0.05, so there are
            // two more pushes before the velocity is zeroed.
            if (currenttime < movetime)
            {
                currenttime += Time.deltaTime;
                rigidbody2D.velocity = v * Car.MAX_LEFT_RIGHT_SPEED * Car.speed / Car.MAX_SPEED;
            }
        }
        else if (Settings.CONTROL_TYPE == Settings.SWIPE)
        {
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                currenttime = 0;
                var t = Input.GetTouch(0).deltaPosition;
                // Converts the pixel delta to a world delta by subtracting the world point of the
                // screen origin.
                var move = Camera.main.ScreenToWorldPoint(t) - Camera.main.ScreenToWorldPoint(Vector2.zero);
                move = new Vector3(move.x, move.y, 0);
                var direction = (move.x >= 0) ? 1 : -1;
                // Ignores horizontal moves under 0.1 world units. A larger move sets the velocity,
                // which holds until movetime passes without another moved touch.
                if (Mathf.Abs(move.x) >= 0.1)
                {
                    v = new Vector3(0.14f, 0, 0) * direction;
                    rigidbody2D.velocity = v * Car.MAX_LEFT_RIGHT_SPEED * Car.speed / Car.MAX_SPEED;
                }
            }
            else if (currenttime >= movetime)
            {
                rigidbody2D.velocity = Vector3.zero;
            }
            if (currenttime < movetime)
            {
                currenttime += Time.deltaTime;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The petrol check comes before the guards below, so pickups work even when out of fuel or
        // mid-impact. The refill is half the tank, capped at MAX_PETROL. The flag lets
        // EnemyController force another petrol car when fuel runs low.
        if (other.gameObject.tag == "Petrol")
        {
            Enemy.force_spawn_petrol_car_flag = true;
            Car.petrol = Mathf.Min(Car.MAX_PETROL, Car.petrol + Car.MAX_PETROL / 2);
            Settings.playSound(petrolSound);
            Destroy(other.gameObject);
            return;
        }

        if (Car.petrol == 0)
        {
            return;
        }
        if (Car.impact || Car.changingState) {
            return;
        }
        if (other.gameObject.tag == "Enemy")
        {
            // An enemy that is lower than the player is destroyed with no damage. An enemy above
            // falls through and costs health.
            if (transform.position.y > other.gameObject.transform.position.y)
            {
                Instantiate(explosionEnemy, other.gameObject.transform.position, explosionEnemy.transform.rotation);
                Destroy(other.gameObject);
                return;
            }
        }

        if (other.gameObject.tag == "Obstacle")
        {
            // Disabling the obstacle's collider stops it from triggering again; obstacles start an
            // impact but cost no health.
            other.gameObject.collider2D.enabled = false;
            startImpact(other);
            return;
        }

        // Trucks cost 2 health, clamped at 0; every other tag that reaches here costs 1.
        if (other.gameObject.tag == "Truck")
        {
            Car.health = Mathf.Max(0, Car.health - 2);
        }
        else
        {
            Car.health -= 1;
        }
        updateHealth();

        if (Car.health > 0)
        {
            startImpact(other);
        }
        else
        {
            var v = transform.position;
            v.z = -15f;
            Instantiate(explosion, v, explosion.transform.rotation);
            Handheld.Vibrate();

            Car.canMove = false;
            Car.gameOver = true;
            Enemy.canSpawn = false;

            Destroy(this.gameObject);
        }
    }

    private void startImpact(Collider2D other)
    {
        Car.impact = true;
        impactTime = 0;

        Handheld.Vibrate();
        // Caps speed 10 below traffic speed, e.g. 50 drops to 20 when Enemy.speed is 30.
        Car.speed = Mathf.Min(Car.speed, Enemy.speed - 10f);

        // Tilts 45 degrees one way or the other, depending on which side of the other object the
        // car is on.
        if (transform.position.x > other.gameObject.transform.position.x)
        {
            transform.localEulerAngles = new Vector3(0, 0, 45);
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, 0, -45);
        }

        if (other.gameObject.tag == "RoadCollider")
        {
            // A solid collider lets the road edge physically push the car; Update restores the
            // trigger when the impact ends.
            transform.collider2D.isTrigger = false;
        }
        Settings.playSound(brakeSound);
    }

    private void updateHealth()
    {
        // Hides hearts cumulatively, so a drop from 3 to 1 (a truck hit) hides both heart1 and
        // heart2 in one call.
        if (Car.health == 3)
        {
            return;
        }
        else if (Car.health == 2)
        {
            heart1.SetActive(false);
            heart1_background.SetActive(true);
        }
        else if (Car.health == 1)
        {
            heart1.SetActive(false);
            heart1_background.SetActive(true);
            heart2.SetActive(false);
            heart2_background.SetActive(true);
        }
        else if (Car.health <= 0)
        {
            heart1.SetActive(false);
            heart1_background.SetActive(true);
            heart2.SetActive(false);
            heart2_background.SetActive(true);
            heart3.SetActive(false);
            heart3_background.SetActive(true);
        }
    }

    private void updatePBar()
    {
        // Bar width is proportional to fuel: half a tank gives half of PBar.MAX_SCALE. Below a
        // quarter tank the bar switches to the depleted color.
        pBar.transform.localScale = new Vector3(Car.petrol * PBar.MAX_SCALE / Car.MAX_PETROL, pBar.transform.localScale.y, pBar.transform.localScale.z);
        if (Car.petrol / Car.MAX_PETROL < 0.25f)
        {
            pBar.GetComponent<SpriteRenderer>().color = DEPLETED_PETROL;
        }
        else
        {
            pBar.GetComponent<SpriteRenderer>().color = NORMAL_PETROL;
        }
    }
}
