using UnityEngine;
using UnityEngine.SceneManagement;

public class achievements : MonoBehaviour {
	public bool[] achievementEarned;
	public string androidID = string.Empty;
	public bool authenticated = false;
	public int levelsAllCoins = 0;
	public int deaths = 0;
	public string t_ach = string.Empty;
	public string platform;

	// Use this for initialization
	
	void Awake(){
		#if UNITY_ANDROID
		platform = "android";
		GooglePlayGames.PlayGamesPlatform.Activate ();
		#elif UNITY_IOS
		platform = "iOS";
		#endif
		
		achievementEarned = new bool[15];
		for (int i = 0; i < 15; i++) {
			achievementEarned [i] = false;
		}

		SceneManager.sceneLoaded += SceneLoaded;
	}
	void SceneLoaded (Scene scene, LoadSceneMode mode){
		if (scene.name == "TitleScreen") {
			if(!authenticated)
				Social.localUser.Authenticate (ProcessAuthentication);
		}
	}
	public void ShowAchievements(){
		Social.ShowAchievementsUI ();
	}

	void ProcessAuthentication(bool success){
		Debug.Log ("authenticate store now");
		if (success) {
			authenticated = true;
			Social.LoadAchievements (ProcessLoadedAchievements);
		}
	}

	public bool canAffordAwesume(){
		if (PlayerPrefs.GetInt ("levelcoins1", 0) + PlayerPrefs.GetInt ("levelcoins2", 0) + PlayerPrefs.GetInt ("levelcoins3", 0) + PlayerPrefs.GetInt ("levelcoins4", 0) +
		    PlayerPrefs.GetInt ("levelcoins5", 0) + PlayerPrefs.GetInt ("levelcoins6", 0) + PlayerPrefs.GetInt ("levelcoins7", 0) + PlayerPrefs.GetInt ("levelcoins8", 0) +
		    PlayerPrefs.GetInt ("levelcoins9", 0) + PlayerPrefs.GetInt ("levelcoins10", 0) + PlayerPrefs.GetInt ("levelcoins11", 0) + PlayerPrefs.GetInt ("levelcoins12", 0) +
		    PlayerPrefs.GetInt ("levelcoins13", 0) + PlayerPrefs.GetInt ("levelcoins14", 0) + PlayerPrefs.GetInt ("levelcoins15", 0) + PlayerPrefs.GetInt ("levelcoins16", 0) +
		    PlayerPrefs.GetInt ("levelcoins17", 0) + PlayerPrefs.GetInt ("levelcoins18", 0) + PlayerPrefs.GetInt ("levelcoins19", 0) + PlayerPrefs.GetInt ("levelcoins20", 0) >= 290) {
			return true;
		} else {
			return false;
		}
	}

	void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements)
	{
		foreach(var achievement in achievements) {
			switch(achievement.id){
				case "allcoins.1":
					achievementEarned [0] = true;
					break;
				case "allcoins.5":
					achievementEarned [1] = true;
					break;
				case "allcoins.10":
					achievementEarned [2] = true;
					break;
				case "allcoins.20":
					achievementEarned [3] = true;
					break;
				case "awesumeglasses":
					achievementEarned [4] = true;
					break;
				case "deaths.50":
					achievementEarned [5] = true;
					break;
				case "deaths.100":
					achievementEarned [6] = true;
					break;
				case "levels.forest":
					achievementEarned [7] = true;
					break;
				case "levels.city":
					achievementEarned [8] = true;
					break;
				case "levels.factory":
					achievementEarned [9] = true;
					break;
				case "deaths.crushed":
					achievementEarned [10] = true;
					break;
				case "deaths.shocked":
					achievementEarned [11] = true;
					break;
				case "deaths.toasted":
					achievementEarned [12] = true;
					break;
				case "bonus.complete":
					achievementEarned [13] = true;
					break;
				case "bonus.secret":
					achievementEarned [14] = true;
					break;
			}
		}
	}

	public void tryUnlockAchievement(string ach){
		int ach_n = 0;
		t_ach = ach;
		switch (ach) {
			case "allcoins.1":
				ach_n = 0;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_ALLCOINS_1";
				#elif UNITY_IOS
				#endif
				break;
			case "allcoins.5":
				ach_n = 1;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_ALLCOINS_5";
				#elif UNITY_IOS
				#endif
				break;
			case "allcoins.10":
				ach_n = 2;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_ALLCOINS_10";
				#elif UNITY_IOS
				#endif
				break;
			case "allcoins.20":
				ach_n = 3;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_ALLCOINS_20";
				#elif UNITY_IOS
				#endif
				break;
			case "awesumeglasses":
				ach_n = 4;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_AWESUMEGLASSES";
				#elif UNITY_IOS
				#endif
				break;
			case "deaths.50":
				ach_n = 5;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_DEATHS_50";
				#elif UNITY_IOS
				#endif
				break;
			case "deaths.100":
				ach_n = 6;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_DEATHS_100";
				#elif UNITY_IOS
				#endif
				break;
			case "levels.forest":
				ach_n = 7;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_LEVELS_FOREST";
				#elif UNITY_IOS
				#endif
				break;
			case "levels.city":
				ach_n = 8;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_LEVELS_CITY";
				#elif UNITY_IOS
				#endif
				break;
			case "levels.factory":
				ach_n = 9;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_LEVELS_FACTORY";
				#elif UNITY_IOS
				#endif
				break;
			case "deaths.crushed":
				ach_n = 10;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_DEATHS_CRUSHED";
				#elif UNITY_IOS
				#endif
				break;
			case "deaths.shocked":
				ach_n = 11;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_DEATHS_SHOCKED";
				#elif UNITY_IOS
				#endif
				break;
			case "deaths.toasted":
				ach_n = 12;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_DEATHS_TOASTED";
				#elif UNITY_IOS
				#endif
				break;
			case "bonus.complete":
				ach_n = 13;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_BONUS_COMPLETE";
				#elif UNITY_IOS
				#endif
				break;
			case "bonus.secret":
				ach_n = 14;
				#if UNITY_ANDROID
				androidID = "PLAY_GAMES_ACHIEVEMENT_ID_BONUS_SECRET";
				#elif UNITY_IOS
				#endif
				break;
		}

		if(!achievementEarned[ach_n]){
			if(platform == "android"){
				unlockAchievement(androidID);
			}else{
				unlockAchievement(ach);
			}
		}else{
			Debug.Log("tried to unlock "+ach+" but it was already earned.");
		}
	}

	public void unlockAchievement(string ach){
		Social.ReportProgress(ach, 100.0f, (result) => {
			if (result) {
				Debug.Log(ach+" achieved, reported successfully.");
			} else {
				Debug.Log(ach+" achieved, but could not be reported.");
			}
		});

		switch (t_ach) {
			case "allcoins.1":
				achievementEarned [0] = true;
				break;
			case "allcoins.5":
				achievementEarned [1] = true;
				break;
			case "allcoins.10":
				achievementEarned [2] = true;
				break;
			case "allcoins.20":
				achievementEarned [3] = true;
				break;
			case "awesumeglasses":
				achievementEarned [4] = true;
				break;
			case "deaths.50":
				achievementEarned [5] = true;
				break;
			case "deaths.100":
				achievementEarned [6] = true;
				break;
			case "levels.forest":
				achievementEarned [7] = true;
				break;
			case "levels.city":
				achievementEarned [8] = true;
				break;
			case "levels.factory":
				achievementEarned [9] = true;
				break;
			case "deaths.crushed":
				achievementEarned [10] = true;
				break;
			case "deaths.shocked":
				achievementEarned [11] = true;
				break;
			case "deaths.toasted":
				achievementEarned [12] = true;
				break;
			case "bonus.complete":
				achievementEarned [13] = true;
				break;
			case "bonus.secret":
				achievementEarned [14] = true;
				break;
		}
	}
}
