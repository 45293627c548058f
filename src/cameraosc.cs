using UnityEngine;

public class cameraosc : MonoBehaviour {

	public float angle = 0;
	public float ortho = 0;
	public Camera cam;

	public float morphspeed = 0.0001f;
	public float morphmag = 0.001f;
	public float ease = 0.5f;

	// Use this for initialization
	void Start () {
		ortho = cam.orthographicSize;
	}
	
	// Update is called once per frame
	void Update () {
		// angle grows per frame, not per second, so the period depends on frame rate: at 0.0001,
		// one cycle takes about 62832 frames. Ease 0.5 halves the swing.
		cam.orthographicSize += Time.deltaTime*90 * morphmag * Mathf.Lerp (Mathf.Sin(angle),0,ease);

		angle += morphspeed;
	}
}
