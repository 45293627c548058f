/*
 * Plays three one-time sounds as the GAF animation on the same object reaches frames 50, 122 and
 * 175. Awake restarts the clip at frame 0 and clears one flag per sound.
 */
using UnityEngine;

using GAF.Core;

public class awesumesuccessAutomation : MonoBehaviour {
	public GAFMovieClip clip;

	public blinker blink;
	public bool UIactive = false;
	public uint loopto;
	public uicontroller uic;
	public bool bossmusicmuted = false;
	public bool musicplayed = false;
	public AudioSource audio;
	public AudioClip ralnozosound;
	public AudioClip cashsound;
	public AudioClip blinksound;
	public bool[] audioswitches;
	// Use this for initialization
	void Awake () {
		blink = FindObjectOfType (typeof(blinker)) as blinker;
		clip = GetComponent<GAFMovieClip> ();
		clip.gotoAndPlay (0);
		// audioswitches must already hold at least three entries.
		audioswitches [2] = false;
		audioswitches [1] = false;
		audioswitches [0] = false;
	
	}
	
	// Update is called once per frame
	void Update () {
		// Because of the else-if chain, at most one sound starts per frame. If the clip jumps past
		// several thresholds, the sounds play on successive frames in order.
		if(!audioswitches[0] && clip.currentFrameNumber >= 50){
			audioswitches[0] = true;
			audio.clip = cashsound;
			audio.Play();
		}
		else if(!audioswitches[1] && clip.currentFrameNumber >= 122){
			audioswitches[1] = true;
			audio.clip = ralnozosound;
			audio.Play();
		}
		else if(!audioswitches[2] && clip.currentFrameNumber >= 175){
			audioswitches[2] = true;
			audio.clip = blinksound;
			audio.Play();
		}
	}
}
