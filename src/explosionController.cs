/*
 * Plays its sound only for a non-enemy explosion, scrolls enemy explosions down at Car.speed, and
 * destroys itself after 0.7 seconds.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour {
    public bool isEnemy;

	// Use this for initialization
	void Start () {
        if (!isEnemy)
        {
            Settings.playSound(this.GetComponent<AudioSource>());
        }
        Destroy(this.gameObject, 0.7f);
	}

    void Update()
    {
        if (isEnemy)
        {
            transform.Translate(0f, -Car.speed * Time.deltaTime, 0);
        }
    }
}
