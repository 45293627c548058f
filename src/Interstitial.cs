/*
 * Keeps one persistent object that shows an AdMob interstitial between scenes and then loads the
 * next scene asynchronously behind a loading screen. SceneLoaded builds the first ad on the first
 * scene load, and on later arrivals in the "Interstitial" scene asks for a showing unless the
 * "iap" pref is 1. Update shows the requested ad, or goes straight to OnAdClosed if none is
 * loaded. Both close paths build and request a fresh ad, then either start the scene load or, for
 * in-game showings from tryplayAd, unpause gw.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class Interstitial : MonoBehaviour {
	public bool loadinit = true;
	public bool adPlayed = true;
	public GameObject loadingscreenPrefab;
	public GameObject loadingscreen;
	public loadingcontainer loader;
	public bool loading = false;
	public bool ingame = false;
	public AsyncOperation AO;
	public InterstitialAd interstitial;
	public int targetscene;
	public string scenename = "RALNOZO intro";
	public string adUnitId;
	public bool firstload = true;
	public bool loadfailed = false;
	public premium purchase;
	public gameWorld gw;

	void Start () {
		// Keeps this object and its sceneLoaded subscription alive across scene changes.
		DontDestroyOnLoad (gameObject);
		purchase = GetComponent<premium> ();
		adUnitId = "YOUR_ADMOB_AD_UNIT_ID";

		MobileAds.Initialize (adUnitId);
		SceneManager.sceneLoaded += SceneLoaded;
	}

	void Update () {
		// adPlayed false is a one-shot request set by SceneLoaded or tryplayAd; it is set back to
		// true at once, so each request shows or skips only once.
		if (!adPlayed) {
			if (interstitial.IsLoaded ()) {
				interstitial.Show ();
				adPlayed = true;
			} else {
				loadfailed = false;
				adPlayed = true;
				OnAdClosed ();
			}
		}
		if (loading) {
			// loadinit marks the first loading frame, so LoadSceneAsync is started only once per
			// load.
			if (loadinit) {
				// From "RalnozoAd" no loading screen is made and the target is forced to index 2,
				// so activation happens as soon as progress allows.
				if (scenename != "RalnozoAd") {
					loadingscreen = GameObject.Instantiate(loadingscreenPrefab);
					loader = loadingscreen.GetComponent<loadingcontainer>();
				} else {
					targetscene = 2;
				}
				AO = SceneManager.LoadSceneAsync(targetscene);
				// Holding activation lets the loading screen finish its exit before the new scene
				// appears.
				AO.allowSceneActivation = false;
				loadinit = false;
			} else if(!AO.allowSceneActivation && AO.progress >= 0.87f){
				if(loader != null){
					if(loader.loaderleft) {
						AO.allowSceneActivation = true;
						loader = null;
						loading = false;
						loadinit = true;
					} else if(!loader.loaderleaving) {
						loader.goaway();
					}
				} else {
					AO.allowSceneActivation = true;
				}
			}
		}
	}

	void SceneLoaded(Scene scene, LoadSceneMode mode){
		scenename = scene.name;
		ingame = false;
		// Only the first scene load builds the ad. Later loads of the "Interstitial" scene ask for
		// it to be shown.
		if (firstload) {
			interstitial = new InterstitialAd (adUnitId);
			interstitial.OnAdLoaded += HandleOnAdLoaded;
			interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
			interstitial.OnAdOpening += HandleOnAdOpened;
			interstitial.OnAdClosed += HandleOnAdClosed;
			interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd (request);
			firstload = false;
		} else if (scenename == "Interstitial") {
			ingame = false;
			if (PlayerPrefs.GetInt ("iap", 0) != 1) {
				adPlayed = false;
			}
			else{
				skipAd();
			}
		}
	}

	/// <summary>
	/// ingame true makes opening the ad pause gw and closing it unpause gw, with no scene load.
	/// </summary>
	public void tryplayAd(){
		ingame = true;
		if (PlayerPrefs.GetInt ("iap", 0) != 1) {
			adPlayed = false;
		}
	}

	public void HandleOnAdLoaded(object sender, EventArgs args) {
		loadfailed = false;
	}
	
	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		loadfailed = true;
	}

	public void HandleOnAdOpened(object sender, EventArgs args) {
		if (ingame) {
			gw.pauseall ();
		}
	}

	/// <summary>
	/// A shown interstitial is not reused. A new one with the same handlers is built and requested
	/// so it is ready for the next showing.
	/// </summary>
	public void HandleOnAdClosed(object sender, EventArgs args) {
		if(interstitial != null){
			interstitial.Destroy ();
		}
		interstitial = new InterstitialAd (adUnitId);
		interstitial.OnAdLoaded += HandleOnAdLoaded;
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		interstitial.OnAdOpening += HandleOnAdOpened;
		interstitial.OnAdClosed += HandleOnAdClosed;
		interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd (request);
		if (!ingame) {
			loading = true;
			loadinit = true;
		} else {
			gw.unpauseall();
		}
	}
	/// <summary>
	/// Same rebuild as HandleOnAdClosed, called from Update when no ad was loaded. It does not
	/// unpause gw.
	/// </summary>
	public void OnAdClosed(){
		if(interstitial != null){
			interstitial.Destroy ();
		}
		interstitial = new InterstitialAd (adUnitId);
		interstitial.OnAdLoaded += HandleOnAdLoaded;
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		interstitial.OnAdOpening += HandleOnAdOpened;
		interstitial.OnAdClosed += HandleOnAdClosed;
		interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd (request);
		if (!ingame) {
			loading = true;
			loadinit = true;
		}
	}
	public void skipAd(){
		if (!ingame) {
			loading = true;
			loadinit = true;
		}
	}
	public void HandleOnAdLeavingApplication(object sender, EventArgs args) {
	}
}
