using UnityEngine;

/// <summary>
/// Sets the camera's y bounds when the player walks into its collider2.
/// </summary>
public class cameraSetTrigger : MonoBehaviour {
	public int dironly;
	public float setYOFF = -1;
	public float setYMIN = -1;
	public float setYMAX = -1;
	public int triggerID;
	private gameWorld gw;
	private camera cam;
	private collider2 hitRect;

	void Start () {
		gw = FindObjectOfType (typeof(gameWorld)) as gameWorld;
		cam = FindObjectOfType (typeof(camera)) as camera;
		hitRect = GetComponent<collider2> ();
	}
	void FixedUpdate () {
		if (cam.triggerID != triggerID && gw.checkSwitch (hitRect)) {
			cam.ActivateTrigger (this);
		}
	}
}
