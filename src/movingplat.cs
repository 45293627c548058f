/*
 * Makes any path on this object move its transform with the collider.
 */
using UnityEngine;

public class movingplat : MonoBehaviour {

	void Start () {
		path p = GetComponent<path> ();
		if (p != null) {
			p.updateoffsetonmove = true;
		}
	}

}
