using UnityEngine;

/// <summary>
/// The loading screen. goaway moves it up and out over ten fixed steps, then sets loaderleft.
/// </summary>
public class loadingcontainer : MonoBehaviour {
	public bool loaderleaving;
	public bool loaderleft;
	private int steps = 10;

	public void goaway () {
		loaderleaving = true;
	}
	void FixedUpdate () {
		if (loaderleaving && !loaderleft) {
			GetComponent<Transform> ().position += new Vector3 (0, 40, 0);
			steps--;
			if (steps <= 0) {
				loaderleft = true;
			}
		}
	}
}
