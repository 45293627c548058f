using UnityEngine;

/// <summary>
/// A menu's buttons. A press acts by the button's tag, only while enabled and active.
/// </summary>
public class uicontroller : MonoBehaviour {
	public uiButton[] buttons;
	public bool active = true;
	public bool soundon = true;
	public Camera cam;
	public blinker blink;

	public void showUI () {
		setUI (true);
	}
	public void hideUI () {
		setUI (false);
	}
	void setUI (bool on) {
		foreach (uiButton b in buttons) {
			b.spr.enabled = on;
		}
		active = on;
	}
	public void press (uiButton b) {
		if (!enabled || !active) {
			return;
		}
		gameWorld gw = FindObjectOfType (typeof(gameWorld)) as gameWorld;
		switch (b.tag) {
		case "level":
			GetComponent<levelSelect> ().gotoLevel (b);
			break;
		case "cutscene":
			GetComponent<levelSelect> ().gotoCutscene (b);
			break;
		case "reward_ad":
			gw.pauseall ();
			(FindObjectOfType (typeof(Rewarded)) as Rewarded).ShowRewardedVideo ();
			break;
		case "reward_coin":
			gw.coinscollected -= gw.checkpointcurrent.cointoll;
			gw.activateCheckpoint ();
			break;
		case "iap":
			(FindObjectOfType (typeof(premium)) as premium).BuyPremium ();
			break;
		}
	}
	/// <summary>
	/// No cross-promotion to show: the persistent Interstitial shows its ad instead, which then
	/// loads the next scene.
	/// </summary>
	public void crossprofail () {
		Interstitial inter = FindObjectOfType (typeof(Interstitial)) as Interstitial;
		if (PlayerPrefs.GetInt ("iap", 0) == 1) {
			inter.skipAd ();
		} else {
			inter.adPlayed = false;
		}
	}
}
