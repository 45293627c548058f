/*
 * Moves an object between the coordinates in nodes_x and nodes_y through its collider2. Each
 * segment takes timer ticks at a velocity of (next node minus current node) divided by timer, and
 * cursor counts the ticks. Without a switch it cycles through every node, wraps to node 0, and can
 * shake the camera and play a crush sound on the wrap. With needsSwitch it moves forward while the
 * switchTarget is pressed and back when released, stopping at the first and last nodes.
 */
using UnityEngine;

public class path : MonoBehaviour {

	public camera cam;

	public float[] nodes_x;
	public float[] nodes_y;

	public Transform tr;
	/// <summary>
	/// Ticks per segment, and the divisor for every velocity. Nodes at x 0 and 32 with a value of
	/// 16 give vx 2 per tick.
	/// </summary>
	public int timer;
	/// <summary>
	/// Ticks left in the current segment. In cycling mode it must start above zero, because only an
	/// exact 0 moves on to the next node.
	/// </summary>
	public int cursor;
	public int nodecur;

	public float target_x;
	public float target_y;

	public float vx;
	public float vy;

	public collider2 hitRect;

	public bool autoface;

	public switchTarget st;
	public bool needsSwitch;
	public bool ignorecollision;
	public bool screenshakeonRepeat;

	public bool crawlrelative;
	public Transform crawlrelativeParent;

	public bool shakeactive = false;
	public blindobj blObj;

	public gameWorld gw;

	public AudioClip crushsound;
	public AudioSource audio;

	public bool makecrushsound = false;

	public bool updateoffsetonmove = false;

	public graphics gfx;

	void Awake(){

		gfx = GetComponent<graphics> ();
		makecrushsound = false;
		// Adds and initialises a pause component only when the object lacks one.
		if (!GetComponent<pause> ()) {
			pause p = this.gameObject.AddComponent<pause> ();
			p.init ();
		}
	}

	void Start () {
		gw = FindObjectOfType (typeof(gameWorld)) as gameWorld;

		cam = FindObjectOfType (typeof(camera)) as camera;

		tr = GetComponent<Transform> ();

		// Keeps the world position when reparenting. World (10,5) under a parent at (4,1) becomes
		// local (6,4), and cycling mode then moves it in the parent's local space.
		if (crawlrelative) {
			Vector3 temppos = tr.position;
			tr.parent = crawlrelativeParent;
			tr.localPosition = temppos - crawlrelativeParent.position;
		}
		if (screenshakeonRepeat && GetComponent<blindobj> () && blObj==null) {
			blObj = GetComponent<blindobj> ();
		}

		hitRect = GetComponent<collider2> ();

		if (ignorecollision) {
			hitRect.ignorecollision = true;
		}

		// Sets the first segment's velocity, wrapping to node 0 when starting on the last node;
		// with one node or none the velocity stays as set.
		if (nodes_x.Length > 1) {
			if (nodecur == nodes_x.Length - 1) {
				vx = (nodes_x [0] - nodes_x [nodecur]) / timer; 
				vy = (nodes_y [0] - nodes_y [nodecur]) / timer; 

				hitRect.vx = vx;
				hitRect.vy = vy;
			} else {
				vx = (nodes_x [nodecur + 1] - nodes_x [nodecur]) / timer; 
				vy = (nodes_y [nodecur + 1] - nodes_y [nodecur]) / timer; 

				hitRect.vx = vx;
				hitRect.vy = vy;

			}
		}
		if (needsSwitch) {
			st = GetComponent<switchTarget> ();
		}
	}
	void OnBecameVisible(){
		if (screenshakeonRepeat) {
			shakeactive = true;
		}
	}
	void OnBecameInvisible(){
		if (screenshakeonRepeat) {
			shakeactive = false;
		}
	}
	void FixedUpdate () {
		// While pressed, segments before the last advance whenever cursor reaches 0. The last
		// segment (nodecur equal to Length-2) only runs its cursor down to 0 and then holds at the
		// final node.
		if (needsSwitch) {
			if (st.switchPressed) {
				if (nodecur < nodes_x.Length - 2) {
					cursor--;
					hitRect.vx = vx;
					hitRect.vy = vy;
					hitRect.move ();
					if (updateoffsetonmove) {
						updateoffsets ();
					}

					if (cursor <= 0) {
						switchpathnext ();
					}
				} else if(cursor > 0){
					cursor--;
					hitRect.vx = vx;
					hitRect.vy = vy;
					hitRect.move ();
					if (updateoffsetonmove) {
						updateoffsets ();
					}

				}
			} else {
				// Released runs the same path backwards with negated velocity: cursor rises, and
				// reaching timer steps back a segment; on segment 0 movement stops at timer, which
				// is node 0.
				if (nodecur > 0) {
					cursor++;
					hitRect.vx = -vx;
					hitRect.vy = -vy;
					hitRect.move ();
					if (updateoffsetonmove) {
						updateoffsets ();
					}

					if(cursor >= timer ) {
						switchpathprevious ();
					}
				} else if (cursor < timer) {
					cursor++;
					hitRect.vx = -vx;
					hitRect.vy = -vy;
					hitRect.move ();
					if (updateoffsetonmove) {
						updateoffsets ();
					}

				}
			}
		} else {
			if (crawlrelative) {
				tr.localPosition += new Vector3 (vx, vy, 0);
				hitRect.x = tr.position.x;
				hitRect.y = tr.position.y;
			} else {
				if (ignorecollision) {
					hitRect.moveObj ();
					if (updateoffsetonmove) {
						updateoffsets ();
					}
				} else {
					hitRect.move ();
					if (updateoffsetonmove) {
						updateoffsets ();
					}
				}
			}
			// With 3 nodes, nodecur runs 0, 1, 2 and then wraps; segment 2 heads from node 2 back
			// to node 0.
			cursor--;
			if (cursor == 0) {
				cursor = timer;
				nextnode ();
			}
		}


	}
	/// <summary>
	/// On a wrap past the last node, a visible object whose blindobj has state 1 shakes the camera
	/// and plays the crush sound. The new velocity then uses nodes 0 and 1, so at least two nodes
	/// are needed.
	/// </summary>
	void nextnode(){
		nodecur++;
		if (nodecur == nodes_x.Length) {
			nodecur = 0;

			if (screenshakeonRepeat) {

				if (blObj != null) {
					if (shakeactive && blObj.state == 1) {
						//crushsound
						cam.shake (0, 4);
						CrushSound ();
					}
				} else if(GetComponent<blindobj> ()){
					blObj = GetComponent<blindobj> ();
					if (shakeactive && blObj.state == 1) {
						//crushsound
						cam.shake (0, 4);
						CrushSound ();
					}
				}
			}

			vx = (nodes_x [1] - nodes_x [0]) / timer; 
			vy = (nodes_y [1] - nodes_y [0]) / timer; 
		} else {
			if (nodecur == nodes_x.Length - 1) {
				vx = (nodes_x [0] - nodes_x [nodecur]) / timer; 
				vy = (nodes_y [0] - nodes_y [nodecur]) / timer; 
			} else {
				vx = (nodes_x [nodecur + 1] - nodes_x [nodecur]) / timer; 
				vy = (nodes_y [nodecur + 1] - nodes_y [nodecur]) / timer; 
			}
		
		}
		hitRect.vx = vx;
		hitRect.vy = vy;
		target_x = nodes_x [nodecur];
		target_y = nodes_y [nodecur];

		// Facing changes only with horizontal motion: negative vx faces 1, positive faces -1, and
		// zero keeps the current facing.
		if (autoface) {
			if (vx < 0) {
				GetComponent<graphics> ().face (1);
			} else if (vx > 0) {
				GetComponent<graphics> ().face (-1);
			}
		
		}
	}
	void switchpathnext(){
		cursor = timer;
		nodecur++;
		// nodecur+1 stays in range because this is only called while nodecur is below Length-2
		// before the increment.
		vx = (nodes_x[nodecur+1] - nodes_x[nodecur]) / timer; 
		vy = (nodes_y[nodecur+1] - nodes_y[nodecur]) / timer; 

		hitRect.vx = vx;
		hitRect.vy = vy;
	}
	public void updateoffsets(){
		// Moves the transform to the collider's position plus its offset, so the sprite follows
		// the collider after each move.
		tr.position = hitRect.pos + hitRect.offset;
	}
	void switchpathprevious(){
		// cursor 0 places the object at the end of the earlier segment, so the next released tick
		// starts counting up from there.
		cursor = 0;
		nodecur--;
		vx = (nodes_x[nodecur+1] - nodes_x[nodecur]) / timer; 
		vy = (nodes_y[nodecur+1] - nodes_y[nodecur]) / timer; 

		hitRect.vx = vx;
		hitRect.vy = vy;
	}
	public void CrushSound(){

		// Falls back to the game world's crusher clip when none is set, and keeps it.
		if (crushsound == null) {
			crushsound = hitRect.gw.sm.crusher;
		}
		audio.clip = crushsound;
		audio.Play ();
	}
}
