/*
 * Decrements timer each fixed step until zero; Setup caches the Player.
 */
using UnityEngine;

public class controller : MonoBehaviour {
	public int timer;
	private Player plr;

	public void Setup () {
		plr = FindObjectOfType (typeof(Player)) as Player;
	}
	void FixedUpdate () {
		if (timer > 0) {
			timer--;
		}
	}
}
