using UnityEngine;

public class enm_boss : MonoBehaviour {

	public Player plr; // ref to player
	public camera cam; // ref to camera
	public graphics gfx; // ref to graphics
	public Transform tr; // ref to transform
	public gameWorld gw; // ref to gameworld

	public int state; // current state
	public collider2 hitRect; // hit rectangle
	public bool final; // use to determine if this is a final level boss or not
	public bool first; // shows the first graphics bit

	public bool caminit; // initialized???? get it??????

	public float vy = -2f; // used with final level to fly up and away off the screen

	public int firstcounter = 30; // counts the frames
	public int begintimer = 60; // delay before camera switches to the player at the end of the intro animation

	// for moving pupils
	public Transform girlpupil; // transform of the element we're moving
	public Vector2[] pupilpositions; // and positions
	public bool play; // only move the eyes if the intro animation is playing

	// sound trigger
	public AudioSource audio; // the audio source
	public AudioClip boss_hit;
	public AudioClip boss_gulp;
	public AudioClip boss_pop;
	public AudioClip boss_slap;
	public bool gulpPlayed;
	public bool popPlayed;
	public bool slapPlayed;

	// Use this for initialization
	void Start () {
	
		audio = GetComponent<AudioSource>();

		gfx = GetComponent<graphics>();

		tr = GetComponent<Transform>();

		plr = FindObjectOfType(typeof(Player)) as Player;
		cam = FindObjectOfType(typeof(camera)) as camera;
		gw = FindObjectOfType(typeof(gameWorld)) as gameWorld;

		hitRect = GetComponent<collider2>();

		// Bosses without an intro skip it, so the pupils are treated as already playing.
		if(!first){
			play = true; // if this is the last level boss, the eyes should move
		}

	}
	
	// Update is called once per frame
	void Update () {
	
		// Keep the camera on the boss once while the intro runs.
		if(first && !caminit) { // lock the camera until timing says otherwise
			cam.lockto(tr);
			caminit = true;
		}

		switch(state) {

			case 0: // basic state

			// Beginning animation

			// sounds
			if(first) {

				// slap sound
				if(gfx.current_frame >= 8 && !slapPlayed) {
					// Sound defaults to on. All clips share one source, so a later clip cuts off
					// an earlier one.
					if(PlayerPrefs.GetInt("sound", 1) == 1) {
						audio.clip = boss_slap;
						audio.Play();
					}
					slapPlayed = true;
				}

				// gulp rumble
				if(gfx.current_frame >= 24 && !gulpPlayed) {
					if(PlayerPrefs.GetInt("sound", 1) == 1) {
						audio.clip = boss_gulp;
						audio.Play();
					}
					gulpPlayed = true;
				}

				// pop rumble
				if(gfx.current_frame >= 35 && !popPlayed) {
					if(PlayerPrefs.GetInt("sound", 1) == 1) {
						audio.clip = boss_pop;
						audio.Play();
					}
					popPlayed = true;
				}


				// graphics
				if(gfx.current_frame > 36)
				{
					// This counts down per frame after frame 36. At 0 (30 frames) the camera goes
					// to the player. At -78 (108 frames) the intro ends and control returns with
					// timer 30.
					firstcounter --;
					
					if(!play && firstcounter <= 0) {
						play = true;
						cam.lockto(plr.tr);
						cam.camspd = 0;
						plr.bosslevelrage();
					}
					
					if(firstcounter <= -78) {
						first = false;
						cam.locktoPlayer();
						plr.idle();
						gw.cont.enabled = true;
						gw.cont.timer = 30;
					}
					
				} else {
					
					// pupilpositions needs an entry for every frame from 0 to 36.
					girlpupil.localPosition = new Vector3(pupilpositions[gfx.current_frame].x, pupilpositions[gfx.current_frame].y, 1f);
					
				}
			} else if(begintimer > 0) {
				// Hits are ignored for the first 60 frames.
				begintimer --;
			} else {
				hitRect.idle();
				if((hitRect.flag & collider2.WATERFALL) == collider2.WATERFALL) {
					flyAway();
				}
			}
			break;

			case 1: // flying away

			// vy starts at -2, so the boss dips before rising faster by 0.1 each frame. It dies
			// once it is 1.3 half-heights above cam.maxy.
			if(play && gfx.current_frame > 48) {
				cam.holdPosition();
				tr.position += new Vector3(0,vy,0);
				vy += 0.1f;
				
				// done?
				if(tr.position.y > cam.maxy + cam.cam.orthographicSize * 1.3f) {
					death();
				}
			} else if(!play) {
				// Once death resets the counter to 30, the camera goes back to the player after 30
				// frames. The boss is removed 30 frames later.
				firstcounter --;
				
				if(firstcounter <= 0) {
					if(firstcounter <= -30) reallyDeath();
					else cam.lockto(plr.tr);
				}
			}

			break;
		}

	}

	// Respond to appropriate action.
	public void flyAway() {
		
		if(PlayerPrefs.GetInt("sound", 1) == 1) {
			audio.clip = boss_hit;
			audio.Play();
		}
		
		hitRect.properties = 0;
		
		cam.lockto(tr);
		cam.camspd = 0;
		
		GetComponent<graphics>().gotoandPlay("hit");
		
		state = 1;
		
		plr.bosslevelrage();
	}

	public void death() {
		
		if(final) {
			plr.bosslevelExit();
			// A final boss is removed at once; any other boss waits for the countdown in state 1.
			Destroy(gameObject);
		} else {
			play = false;
			firstcounter= 30;
			cam.camspd = 0;
		}
		
	}
	
	public void reallyDeath() {
		cam.locktoPlayer();
		plr.idle();
		Destroy(gameObject);
	}
}
