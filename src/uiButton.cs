/*
 * Caches the button's renderer, animation and sprite font; setLabel lays text out through that
 * font.
 */
using UnityEngine;

public class uiButton : MonoBehaviour {
	public SpriteRenderer spr;
	public graphics gfx;
	private spritefont font;

	void Awake () {
		spr = GetComponent<SpriteRenderer> ();
		gfx = GetComponent<graphics> ();
		font = GetComponent<spritefont> ();
	}
	public void setLabel (string text) {
		font.setup (text);
	}
}
