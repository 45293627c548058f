/*
 * Empty behaviour: Start and Update have no body.
 */
using UnityEngine;

public class music : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
