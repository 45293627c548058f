using UnityEngine;

public class cloudBossExit : MonoBehaviour {

	public float speed; // speed of rise
	public float speedmax = 8f; // max speed of rise
	public float speedacc = 0.2f; // speed acceleration
	public float direction = 270f; // direction of left-right drift
	public float directionmax = 405f; // max direction boundary
	public float directionacc = 0.5f; // acceleration of direction change.
	public bool moveleft; // move left or right?
	public Transform tr; // transform shortcut.
	public int state; // current state

	// Use this for initialization
	void Start () {
		tr = GetComponent<Transform>();

		// Moving left swings the heading down from 270 to 135 degrees; otherwise it rises from 270
		// to 405 (45) degrees.
		if(moveleft) directionmax = 135f;

	}

	// Physics update
	void FixedUpdate () {

		// Nothing moves until flyAway sets state 1.
		switch(state) {

			case 1: // Move away and speed up!

			// Set position
			tr.position += new Vector3(Mathf.Cos (direction * 0.0174532925f) * speed, Mathf.Sin (direction * 0.0174532925f) * speed, 0f);

			// Adjust speed
			speed = Mathf.Min (speed + speedacc , speedmax);

			// Adjust direction
			direction = moveleft ? Mathf.Max (direction - directionacc, directionmax) : Mathf.Min (direction + directionacc, directionmax);

			break;
		}

	}

	// Call this to fly away!
	public void flyAway() {
		state = 1;
	}
}
