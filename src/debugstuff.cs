/*
 * Writes the inspector debug switches into PlayerPrefs once at start.
 */
using UnityEngine;

public class debugstuff : MonoBehaviour {

	public bool forceiapoff;
	public bool clearplayerprefs;
	public bool debugmode;

	// Use this for initialization
	void Start () {

		if(forceiapoff) {
			PlayerPrefs.SetInt("iap", 0);
		}
		PlayerPrefs.Save();
		
		// Clearing here also erases the iap value written above, but the debug flag set afterwards
		// survives.
		if(clearplayerprefs) {
			PlayerPrefs.DeleteAll();
		}
		PlayerPrefs.Save();
		
		if(debugmode) {
			PlayerPrefs.SetInt("debug", 1);
		}
		PlayerPrefs.Save();
		
	}
}
