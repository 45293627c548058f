using UnityEngine;

/// <summary>
/// Frame animation. Each fixed step shows the current frame, then advances by image_speed; once
/// image_index passes the label's last frame, loop_to, it wraps back to the label's loop_from.
/// </summary>
public class graphics : MonoBehaviour {
	public Sprite[] images;
	public string[] labels;
	public int[] loop_from;
	public int[] loop_to;
	public float image_index;
	public float image_speed = 1;
	public int current_frame;
	private int label;
	private bool stopped;
	private SpriteRenderer spr;

	void Awake () {
		spr = GetComponent<SpriteRenderer> ();
	}
	void FixedUpdate () {
		show ();
		if (!stopped) {
			image_index += image_speed;
			if (image_index >= loop_to [label] + 1) {
				image_index = loop_from [label];
			}
		}
	}
	void show () {
		current_frame = (int)image_index;
		if (spr != null && current_frame < images.Length) {
			spr.sprite = images [current_frame];
		}
	}
	public void gotoandPlay (string l) {
		go (l);
		stopped = false;
	}
	public void gotoandStop (string l) {
		go (l);
		stopped = true;
	}
	void go (string l) {
		int i = System.Array.IndexOf (labels, l);
		if (i >= 0) {
			label = i;
			image_index = loop_from [i];
			show ();
		}
	}
	public void face (int dir) {
		Transform tr = GetComponent<Transform> ();
		tr.localScale = new Vector3 (Mathf.Abs (tr.localScale.x) * dir, tr.localScale.y, tr.localScale.z);
	}
}
