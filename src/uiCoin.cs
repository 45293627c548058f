using UnityEngine;

/// <summary>
/// The coin counter, kept in the camera's top left corner.
/// </summary>
public class uiCoin : MonoBehaviour {
	public Camera cam;
	public SpriteRenderer spr;
	private spritefont font;

	void Awake () {
		spr = GetComponent<SpriteRenderer> ();
		font = GetComponent<spritefont> ();
	}
	public void Setup (string text) {
		font.setup (text);
	}
	void Update () {
		GetComponent<Transform> ().position = cam.GetComponent<Transform> ().position + new Vector3 (20 - cam.aspect * cam.orthographicSize, cam.orthographicSize - 20, 1);
	}
}
