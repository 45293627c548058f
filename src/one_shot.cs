/*
 * Sets loop bounds to images.Length and one less, and destroys the object once image_index reaches
 * images.Length.
 */
using UnityEngine;

public class one_shot : MonoBehaviour {

	void Start () {
		GetComponent<graphics> ().loop_to [0] = GetComponent<graphics> ().images.Length;
		GetComponent<graphics> ().loop_from [0] = GetComponent<graphics> ().images.Length-1;
	}
	void FixedUpdate () {
		if(GetComponent<graphics>().image_index >= GetComponent<graphics>().images.Length){
			Destroy(this.gameObject);
		}
	}
}
