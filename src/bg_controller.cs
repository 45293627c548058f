using UnityEngine;

/// <summary>
/// Parallax background: each layer moves by the camera's move times its factor.
/// </summary>
public class bg_controller : MonoBehaviour {
	public Transform[] layers;
	public float[] factors;
	private tilegrid tg;
	private Camera cam;

	public void init (tilegrid t, Camera c) {
		tg = t;
		cam = c;
	}
	public void updateLayers (float dx) {
		for (int i = 0; i < layers.Length; i++) {
			layers [i].position += new Vector3 (dx * factors [i], 0, 0);
		}
	}
}
