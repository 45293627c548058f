/*
 * Empty behaviour: Start and Update have no body.
 */
using UnityEngine;

public class movieclip : MonoBehaviour {


	void Start () {
		
	}
	

	void Update () {
		
	}
}
