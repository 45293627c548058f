using UnityEngine;

/// <summary>
/// The eye-blink screen transition.
/// </summary>
public class blinker : MonoBehaviour {
	private graphics gfx;

	void Awake () {
		gfx = GetComponent<graphics> ();
	}
	public void blinkClose () {
		gfx.gotoandPlay ("close");
	}
	public void blinkOpen () {
		gfx.gotoandPlay ("open");
	}
}
