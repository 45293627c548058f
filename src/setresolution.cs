/*
 * At Awake, an aspect below 1.55 (4:3) gets orthographic size 200; anything else (16:9) gets 180.
 */
using UnityEngine;

public class setresolution : MonoBehaviour {

	void Awake () {
		Camera cam = GetComponent<Camera> ();
		if (cam.aspect < 1.55f) {
			cam.orthographicSize = 200;
		} else {
			cam.orthographicSize = 180;
		}
	}
}
