using UnityEngine;

/// <summary>
/// The level's tile map; width and height count 25-unit tiles.
/// </summary>
public class tilegrid : MonoBehaviour {
	public int width;
	public int height;
}
