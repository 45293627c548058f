/*
 * Each frame, checks the GAF clip's frame number and fires three one-shot events: at 350 the boss
 * audio is swapped for a pop, at 560 a sound plays, and at 1080 the UI is shown.
 */
using UnityEngine;
using GAF.Core;

public class endgameUIautomation : MonoBehaviour {

	public GAFMovieClip clip;
	public blinker blink;
	public bool UIactive;
	public uint loopto;
	public uicontroller uic;
	public bool bossmusicmuted;
	public bool musicplayed;
	public new AudioSource audio;
	public AudioClip popsound;

	// Use this for initialization
	void Start () {
		blink = FindObjectOfType(typeof(blinker)) as blinker;
		clip = GetComponent<GAFMovieClip>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!UIactive && clip.currentFrameNumber >= 1080) {
			UIactive = true;
			uic.active = true;
			uic.showUI();
		}
		if(!bossmusicmuted && clip.currentFrameNumber >= 350) {
			bossmusicmuted = true;
			audio.Stop();
			audio.volume = 1;
			audio.clip = popsound;
			audio.Play();
		}
		if(!musicplayed && clip.currentFrameNumber >= 560) {
			// From here on, audio points to this object's own AudioSource, which need not be the
			// one assigned for the pop.
			audio = GetComponent<AudioSource>();
			audio.Play();
			musicplayed = true;
		}
	}
}
