using UnityEngine;

/// <summary>
/// When the player walks into its collider2 it becomes the current checkpoint, and the camera
/// keeps its bounds as the ones to restore.
/// </summary>
public class checkpoint : MonoBehaviour {
	public int cointoll;
	private gameWorld gw;
	private camera cam;
	private collider2 hitRect;

	void Start () {
		gw = FindObjectOfType (typeof(gameWorld)) as gameWorld;
		cam = FindObjectOfType (typeof(camera)) as camera;
		hitRect = GetComponent<collider2> ();
	}
	void FixedUpdate () {
		if (gw.checkpointcurrent != this && gw.checkSwitch (hitRect)) {
			gw.checkpointcurrent = this;
			cam.SetSpawnValues ();
		}
	}
}
