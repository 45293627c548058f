/*
 * Caches the player's collider, transform and animation, and switches that animation to its idle,
 * rage or exit label.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	public float facing = 1;
	public float xaxis;
	public collider2 hitRect;
	public Transform tr;
	private graphics gfx;

	void Awake () {
		hitRect = GetComponent<collider2> ();
		tr = GetComponent<Transform> ();
		gfx = GetComponent<graphics> ();
	}
	public void idle () {
		gfx.gotoandPlay ("idle");
	}
	public void bosslevelrage () {
		gfx.gotoandPlay ("rage");
	}
	public void bosslevelExit () {
		gfx.gotoandPlay ("exit");
	}
}
