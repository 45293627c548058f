using UnityEngine;
using UnityEngine.SceneManagement;

public class dontdestroy : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		
		DontDestroyOnLoad(gameObject);
		
		// Start runs after the current scene has loaded, so only later loads are seen. The object
		// survives a load only into "RalnozoAd".
		SceneManager.sceneLoaded += OnSceneLoaded;
		
	}
	
	void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
		
		if(scene.name != "RalnozoAd") {
			Destroy(gameObject);
		}
		
	}
	
	// Removes event delegate when object is destroyed
	void OnDestroy() {
		
		// Unsubscribing stops a destroyed object from being called on later loads.
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}
	
}
