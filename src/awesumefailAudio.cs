/*
 * Plays two one-time sounds at set frames of the GAF animation on the same object. Awake restarts
 * the clip at frame 0 and clears the flags. Update plays bubble-up from frame 58 and bubble-down
 * from frame 169.
 */
using UnityEngine;

using GAF.Core;

public class awesumefailAudio : MonoBehaviour {
	public GAFMovieClip clip;

	public blinker blink;
	public bool UIactive = false;
	public uint loopto;
	public uicontroller uic;
	public bool bossmusicmuted = false;
	public bool musicplayed = false;
	public AudioSource audio;
	public AudioClip bubbleupsound;
	public AudioClip bubbledownsound;
	public bool[] audioswitches;
	// Use this for initialization
	void Awake () {
		blink = FindObjectOfType (typeof(blinker)) as blinker;
		clip = GetComponent<GAFMovieClip> ();
		clip.gotoAndPlay (0);
		// audioswitches must already hold at least two entries, because Awake only clears them.
		audioswitches [1] = false;
		audioswitches [0] = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!audioswitches[0] && clip.currentFrameNumber >= 58){
			audioswitches[0] = true;
			audio.clip = bubbleupsound;
			audio.Play();
		}
		// These are separate ifs, so both can fire in one frame. The later Play then replaces the
		// first clip.
		if(!audioswitches[1] && clip.currentFrameNumber >= 169){
			audioswitches[1] = true;
			audio.clip = bubbledownsound;
			audio.Play();
		}
	}
}
