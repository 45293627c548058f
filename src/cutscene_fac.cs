using UnityEngine;
using GAF.Core;

// Controls the cutscene at the end of world 1 level 5

public class cutscene_fac : MonoBehaviour {

	public GAFMovieClip clip;
	public Transform tr;
	public Transform camtr;
	public Vector3 moveamt;

	// Use this for initialization
	void Start () {
		moveamt = new Vector3(-1f,0f,0f);
		tr = GetComponent<Transform>();
		clip = GetComponent<GAFMovieClip>();
	}
	
	// Physics update
	void FixedUpdate () {
		
		// After frame 181, the camera pans left 0.5 per physics step until x passes -110. It can
		// overshoot by up to 0.5.
		if(clip.currentFrameNumber > 181) {
			if(camtr.position.x > -110f) camtr.position += moveamt / 2;
		}

	}
}
