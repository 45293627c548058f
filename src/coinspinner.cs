using UnityEngine;

public class coinspinner : MonoBehaviour {

	public graphics gfx; // graphics shortcut
	public Transform tr; // transform shortcut
	public SpriteRenderer spr; // sprite renderer shortcut
	public int state; // current state
	public Vector3 widescale;
	public Vector3 thinscale;
	public Vector3 startpos; // start position vector

	public float vy; // vertical speed
	public float grav = -1.5f; // gravity
	public bool grounded; // grounded?
	public AudioSource dropsound;
	public bool virgin = true; // start playing the drop sound
	public bool leaving; // has the player picked me up?

	// Use this for initialization
	void Start () {
	
		// Start big
		state = 0;

		// Define scales
		widescale = new Vector3(1.04f, 0.98f, 1);
		thinscale = new Vector3(0.97f, 1.04f, 1);

		// For dropping
		startpos = tr.position;
		// The coin starts 225 units above where it rests, then falls back.
		tr.position += new Vector3(0,225f,0);
		grounded = false;
		// vy is in units per physics step, not scaled by time.
		vy = -1f;

	}
	
	// Physics update
	void FixedUpdate () {
	
		switch(state) {

			case 0: // beginning animation

			// Slow down
			gfx.image_speed = Mathf.Lerp(gfx.image_speed, 0.6f, Time.deltaTime * 15f);

			// Grow
			tr.localScale = Vector3.Lerp(tr.localScale,widescale, 0.07f);

			// Wait for the end
			if(gfx.image_index > gfx.images.Length - 8) {
				// This leaves the spin eight frames before the end and snaps to the thin scale, so
				// it squashes back toward normal.
				state = 1;
				tr.localScale = thinscale;
			}

			break;

			case 1: // idle state

			// Return to normal
			gfx.image_speed = Mathf.Lerp(gfx.image_speed, 0.2f, Time.deltaTime * 8f);
			tr.localScale = Vector3.Lerp(tr.localScale,Vector3.one, 0.07f);

			// Restart the spin with a hop
			if(gfx.image_index < 3 && gfx.image_index > 1) {
				// The spin restarts when the frame index wraps back between 1 and 3. jump() only
				// hops when grounded and not leaving, so the spin loops even without a hop.
				state = 0;
				jump();
			}

			break;
		}

		// Drop

		// Won't drop when grounded
		if(!grounded) {

			// Adjust by vy
			vy += grav;
			tr.position += new Vector3(0, vy, 0);

			// If we've landed
			if(tr.position.y < startpos.y) {

				// Constrain
				tr.position = new Vector3(tr.position.x, startpos.y, startpos.z);

				// No more drop sound
				if(virgin) virgin = false;

				// Bounce!
				if(Mathf.Abs(vy) >= 1f) {

					// drop sound
					dropsound.Play ();
					// Volume follows impact speed, capped at 0.72. For example, vy of -6 gives
					// 0.6. The bounce then halves vy and flips it, and it settles once a landing
					// is slower than 1.
					dropsound.volume = Mathf.Min (0.72f, Mathf.Abs(vy) / 10f);
					dropsound.pitch = Random.Range(0.92f, 1.23f);

					// Change vy
					vy *= -0.5f;

				} else {

					// Call it a day!
					grounded = true;
				}

			} 

		}


	}

	// Jump into the air!
	void jump() {
		// Adds 4 upward, so a resting coin leaves the ground with vy 4.
		if(!leaving && grounded) {
			vy += 4f;
			grounded = false;
		}
	}
}
