using UnityEngine;

/// <summary>
/// Text drawn with one glyph sprite per character; a character missing from characters shows
/// nothing.
/// </summary>
public class spritefont : MonoBehaviour {
	public string text = string.Empty;
	public string characters = "0123456789/";
	public Sprite[] glyphs;
	private Sprite[] shown = new Sprite[0];

	public void setup (string t) {
		text = t;
		shown = new Sprite[t.Length];
		for (int i = 0; i < t.Length; i++) {
			int g = characters.IndexOf (t [i]);
			if (g >= 0 && g < glyphs.Length) {
				shown [i] = glyphs [g];
			}
		}
	}
}
