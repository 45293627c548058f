using UnityEngine;

/// <summary>
/// The level's hub: the player, controller, tiles, sounds and the persistent ad object.
/// </summary>
public class gameWorld : MonoBehaviour {
	public Player plr;
	public controller cont;
	public tilegrid gametiles;
	public soundmanager sm;
	public Interstitial interstitial;
	public int coinsmax;
	public int coinscollected;
	public int minYMAP;
	public checkpoint checkpointcurrent;

	void Awake () {
		plr = FindObjectOfType (typeof(Player)) as Player;
		cont = FindObjectOfType (typeof(controller)) as controller;
		gametiles = FindObjectOfType (typeof(tilegrid)) as tilegrid;
		sm = FindObjectOfType (typeof(soundmanager)) as soundmanager;
		interstitial = FindObjectOfType (typeof(Interstitial)) as Interstitial;
	}
	void Start () {
		if (interstitial != null) {
			interstitial.gw = this;
		}
		Rewarded rewarded = FindObjectOfType (typeof(Rewarded)) as Rewarded;
		if (rewarded != null) {
			rewarded.gw = this;
		}
	}
	public bool checkSwitch (collider2 c) {
		return plr.hitRect.overlaps (c);
	}
	public void pauseall () {
		foreach (pause p in FindObjectsOfType (typeof(pause))) {
			p.pauseAll ();
		}
	}
	public void unpauseall () {
		foreach (pause p in FindObjectsOfType (typeof(pause))) {
			p.unpauseAll ();
		}
	}
	public void endAd () {
		unpauseall ();
	}
	/// <summary>
	/// Continues from the current checkpoint: the reward plate hides, the player is put back and
	/// idles, and the camera takes the bounds kept there.
	/// </summary>
	public void activateCheckpoint () {
		rewardplate rp = FindObjectOfType (typeof(rewardplate)) as rewardplate;
		if (rp != null) {
			rp.hidePlate ();
		}
		Vector3 spawn = checkpointcurrent.GetComponent<Transform> ().position;
		plr.hitRect.x = spawn.x;
		plr.hitRect.y = spawn.y;
		plr.tr.position = plr.hitRect.pos + plr.hitRect.offset;
		plr.idle ();
		(FindObjectOfType (typeof(camera)) as camera).SetToSpawnValues ();
	}
	public void turnOnIap () {
		activateCheckpoint ();
	}
}
