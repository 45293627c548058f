/*
 * A pressure switch. Each physics tick it asks gameWorld.checkSwitch whether its collider is
 * pressed. On a change it plays a sound, shows the "on" or "off" frame and sets switchPressed on
 * every switchTarget in targets, which come from the inspector list or from switchAdd.
 */
using System.Collections.Generic;
using UnityEngine;

public class objSwitch : MonoBehaviour {

	public gameWorld gw;
	public graphics gfx;
	public SpriteRenderer spr;
	public collider2 hitRect;
	public List<switchTarget> targets;
	public bool switchstate;
	public bool switchflag;

	public AudioSource audio;
	public AudioClip onsound;
	public AudioClip offsound;
	public bool soundon = true;

	void Start () {
		audio = GetComponent<AudioSource> ();
		gw = FindObjectOfType (typeof(gameWorld)) as gameWorld;
		hitRect = GetComponent<collider2> ();
		gfx = GetComponent<graphics> ();
		spr = GetComponent<SpriteRenderer> ();
		// A missing key reads as 0, so sound is checked only once it is saved. Without this
		// guard sound would default to off.
		if (PlayerPrefs.HasKey ("sound")) {
			if (PlayerPrefs.GetInt ("sound") == 0) {
				soundon = false;
			}
		}
	}
	public void switchAdd(switchTarget st){
		targets.Add (st);

	}
	void FixedUpdate () {

		// Only a change between this tick's result and switchstate triggers switchDown or
		// switchUp, so targets are written once per press or release rather than every tick.
		switchflag = gw.checkSwitch (hitRect);
		if (switchflag && !switchstate) {

			switchstate = true;
			switchDown ();
		} else {
			if (!switchflag && switchstate) {
				switchstate = false;
				switchUp ();
			}
		}
		switchflag = false;

	}
	void OnBecameVisible(){
		// Audio is enabled only while the switch is on screen, and switchDown and switchUp play
		// nothing while it is disabled.
		audio.enabled = true;
	}
	void OnBecameInvisible(){
		audio.enabled = false;
	}
	public void switchDown(){
		if (audio.enabled && soundon) {
			audio.clip = onsound;
			audio.Play ();
		}
		gfx.gotoandStop ("on");
		foreach (switchTarget st in targets) {
			st.switchPressed = true;
		}
	}
	public void switchUp(){

		if (audio.enabled && soundon) {
			audio.clip = offsound;
			audio.Play ();
		}
		gfx.gotoandStop ("off");
		foreach (switchTarget st in targets) {
			st.switchPressed = false;
		}
	}
}
