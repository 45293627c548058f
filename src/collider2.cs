using UnityEngine;

/// <summary>
/// A rectangle centred on x, y. properties holds the bits of what it is; flag the bits of what it
/// overlaps, set by move and idle.
/// </summary>
public class collider2 : MonoBehaviour {
	public const int WATERFALL = 1;
	public float x;
	public float y;
	public float vx;
	public float vy;
	public float width = 25;
	public float height = 25;
	public Vector3 offset;
	public gameWorld gw;
	public bool ignorecollision;
	public int properties;
	public int flag;

	public Vector3 pos {
		get { return new Vector3 (x, y, 0); }
	}
	void Awake () {
		offset = GetComponent<Transform> ().position - pos;
	}
	void Start () {
		gw = FindObjectOfType (typeof(gameWorld)) as gameWorld;
	}
	public void move () {
		moveObj ();
		idle ();
	}
	public void moveObj () {
		x += vx;
		y += vy;
	}
	public void idle () {
		flag = 0;
		foreach (collider2 c in FindObjectsOfType (typeof(collider2))) {
			if (c != this && overlaps (c)) {
				flag |= c.properties;
			}
		}
	}
	public bool overlaps (collider2 c) {
		return Mathf.Abs (x - c.x) * 2 < width + c.width && Mathf.Abs (y - c.y) * 2 < height + c.height;
	}
}
