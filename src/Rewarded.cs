/*
 * Shows the Unity Ads "rewardedVideo" placement and passes the outcome to gw.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Rewarded : MonoBehaviour {
	public gameWorld gw;
	public bool adPlayed = true;
	public bool debug = false;
	public string gameId = string.Empty;

	void Start () {
		gameId = "YOUR_UNITY_ADS_GAME_ID";
		if (gameId != string.Empty) {
			Advertisement.Initialize (gameId);
		}
	}

	public void ShowRewardedVideo()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	private void HandleShowResult(ShowResult result)
	{
		// With debug set, no outcome reaches gw. Otherwise every outcome calls gw.endAd, and only
		// Finished also activates a checkpoint.
		if (!debug) {
			if (result == ShowResult.Finished) {
				if (gw != null) {
					gw.endAd ();
					gw.activateCheckpoint ();
				}

			} else if (result == ShowResult.Skipped) {
				if (gw != null) {
					gw.endAd ();
				}

			} else if (result == ShowResult.Failed) {
				if (gw != null) {
					gw.endAd ();
				}
			}else{
				if (gw != null) {
					gw.endAd ();
				}
			}
		}
	}
}
