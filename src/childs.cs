using UnityEngine;

public class childs : MonoBehaviour{

	public GameObject[] childz;

	
	// destroys its linked children when it is destroyed
	void OnDestroy(){

		// Every entry must be set. An empty slot throws here and stops the remaining destroys.
		foreach(GameObject child in childz){
			Destroy(child.gameObject);
		}
	}
}
