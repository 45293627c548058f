/*
 * Plays a clip with the given loop, volume and pitch on the AudioSource, replacing any previous
 * clip, unless pref sound is not 1 (default 1).
 */
using UnityEngine;

public class soundmanager : MonoBehaviour {
	public AudioClip crusher;
	public AudioClip sqooshsound;
	private AudioSource audio;

	void Awake () {
		audio = GetComponent<AudioSource> ();
	}
	public void playsound (AudioClip clip, bool loop, float volume, float pitch) {
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			audio.clip = clip;
			audio.loop = loop;
			audio.volume = volume;
			audio.pitch = pitch;
			audio.Play ();
		}
	}
}
