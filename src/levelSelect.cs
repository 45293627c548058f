/*
 * Runs a level-select menu. On Start it maps the uicontroller's first 20 buttons to levels and the
 * next 4 to cutscenes, then restores progress from PlayerPrefs or writes a new save. gotoLevel,
 * gotoCutscene and gotoScene each set scenetar, play a sound and set timer to 13. FixedUpdate then
 * plays a 12-tick squash-and-shrink animation on this transform and closes the blinker partway
 * through. After that it hides the UI and loads scenetar asynchronously, holding activation until
 * the load is far enough along and any loading container has left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class levelSelect : MonoBehaviour{

	/// <summary>
	/// At -1, or at 0 before FixedUpdate has run, nothing happens. FixedUpdate only acts while the
	/// value is above 0. Once it ticks down to 0, case 0 adds one back, so each later tick
	/// decrements to 0 again and reruns the loading step.
	/// </summary>
	public int timer = -1;

	public uicontroller menunav;
	public Sprite[] buttonSprites;

	public uicontroller uic;
	public Transform camtr;

	/// <summary>
	/// Scene name handed to LoadSceneAsync; "TitleScreen" and "RalnozoAd" are loaded without
	/// instancing loaderprefab.
	/// </summary>
	public string scenetar = string.Empty;

	public bool[] levelUnlocked;
	public bool[] cutsceneUnlocked;
	public bool[] levelAllCoinsCollected;

	/// <summary>
	/// Counts unlocked levels whose saved coin key is above zero; unlockLevel adds to it and
	/// InitialState copies it into the achievements object.
	/// </summary>
	public int levelAllCoins;

	public uiButton[] levelButtons;
	public uiButton[] cutsceneButtons;

	public Transform tr;

	public blinker blink;

	public Sprite headerSprite;

	public bool debugmode = false;

	public AudioSource audio;
	public AudioClip selectsound;
	public AudioClip backsound;
	public bool soundon = true;

	public bool musicon = true;

	/// <summary>
	/// Sum of the saved per-level coin counts of every level passed to unlockLevel; shown as 290
	/// minus this value.
	/// </summary>
	public int coinscollected;

	public spritefont sprf0;
	public spritefont sprf1;

	public achievements achievementContainer;

	/// <summary>
	/// When set, every PlayerPrefs key is wiped at startup, so the "coinscollected" key is gone
	/// and, unless debugmode is on, the new-game branch runs.
	/// </summary>
	public bool ppdeleteall = false;

	public bool loading = false;
	public bool loadinit = true;

	public loadingcontainer loader;
	public GameObject loaderprefab;

	/// <summary>
	/// Holds the running scene load; its activation stays off until the checks in case 0 allow it.
	/// </summary>
	public AsyncOperation AO;

	/// <summary>
	/// uic must be fetched before init, because init copies buttons out of it.
	/// </summary>
	void Start () {

		audio = GetComponent<AudioSource> ();
		achievementContainer = FindObjectOfType (typeof(achievements)) as achievements;
		blink = FindObjectOfType (typeof(blinker)) as blinker; 
		uic = GetComponent<uicontroller> ();
		tr = GetComponent<Transform> ();
		init ();
	}
	/// <summary>
	/// Requires uic.buttons to hold at least 24 entries: indices 0 to 19 become levels and 20 to 23
	/// become cutscenes. The button arrays must be filled before InitialState, because lock and
	/// unlock write sprites into them.
	/// </summary>
	public void init(){

		levelUnlocked = new bool[20];
		levelAllCoinsCollected = new bool[20];
		cutsceneUnlocked = new bool[4];

		levelButtons = new uiButton[20];
		cutsceneButtons = new uiButton[4];

		for (int i = 0; i < 20; i++) {
			levelButtons [i] = uic.buttons [i];
		}
		for (int i = 0; i < 4; i++) {
			cutsceneButtons [i] = uic.buttons [i+20];
		}

		InitialState ();

	}
	void FixedUpdate () {

		if (timer > 0) {
			timer--;
			switch (timer) {
			// Scale is set to absolute values, but position is moved relative to the last tick.
			// The object rises 3 units over cases 12 to 10, then drops 39 units over cases 9 to 1,
			// so it ends 36 units below its start.
			case 12:
				tr.position += new Vector3 (0, 2, 0);
				tr.localScale = new Vector3 (1.1f, 0.97f, 1);
				break;

			case 11:
				tr.position += new Vector3 (0, 1, 0);
				tr.localScale = new Vector3 (1.04f, 1.01f, 1);
				break;

			case 10:
			
				tr.localScale = new Vector3 (0.96f, 1.06f, 1);
				break;

			case 9:
				tr.position -= new Vector3 (0, 1, 0);
				tr.localScale = new Vector3 (0.92f, 0.99f, 1);
				break;
			case 8:
				
				// The blinker is told to close at tick 8, while the object is still shrinking.
				blink.blinkClose ();
				tr.position -= new Vector3 (0, 2, 0);
				tr.localScale = new Vector3 (0.86f, 0.9f, 1);
				break;
			case 7:
				tr.position -= new Vector3 (0, 3, 0);
				tr.localScale = new Vector3 (0.78f, 0.8f, 1);
				break;
			case 6:
				tr.position -= new Vector3 (0, 3, 0);
				tr.localScale = new Vector3 (0.68f, 0.69f, 1);
				break;
			case 5:
				tr.position -= new Vector3 (0, 4, 0);
				tr.localScale = new Vector3 (0.56f, 0.57f, 1);
				break;
			case 4:
				tr.position -= new Vector3 (0, 5, 0);
				tr.localScale = new Vector3 (0.42f, 0.44f, 1);
				break;
			case 3:
				tr.position -= new Vector3 (0, 6, 0);
				tr.localScale = new Vector3 (0.3f, 0.3f, 1);
				break;
			case 2:
				tr.position -= new Vector3 (0, 7, 0);
				tr.localScale = new Vector3 (0.2f, 0.17f, 1);
				break;
			case 1:
				tr.position -= new Vector3 (0, 8, 0);
				tr.localScale = new Vector3 (0.12f, 0.08f, 1);
				break;

			case 0:
				// Adding one back makes the next tick decrement to 0 again, so this case keeps
				// polling the load every tick.
				timer++;
				if(!loading){
					uic.hideUI();
					loading = true;
				}
				if (loading) {
					if (loadinit) {
						// For these two scenes no loading container is created here, so the null
						// branch below can activate the scene as soon as progress allows.
						if (scenetar != "TitleScreen" && scenetar != "RalnozoAd") {
							GameObject o = Instantiate<GameObject> (loaderprefab);
							loader = o.GetComponent<loadingcontainer> ();
						}
						AO = SceneManager.LoadSceneAsync (scenetar);
						Application.backgroundLoadingPriority = ThreadPriority.Low;
						// With activation off, Unity stops reporting progress at 0.9, so the 0.87
						// threshold below is reachable while the scene is held back.
						AO.allowSceneActivation = false;
						loadinit = false;
					} else {
						// After activation is allowed, nothing more is done; Unity completes the
						// switch.
						if (!AO.allowSceneActivation) {
							if (AO.progress >= 0.87f) {
								if (loader != null) {
									// The scene activates only once the container reports it has
									// left; before that, goaway is requested a single time,
									// guarded by loaderleaving.
									if (loader.loaderleft) {
										AO.allowSceneActivation = true;
									} else {
										if (!loader.loaderleaving) {
											loader.goaway ();
										}
									}
								} else {
									AO.allowSceneActivation = true;
								}
							}


						}
					}
				}
				break;
			}
		} 
	}
	/// <summary>
	/// Three paths: debugmode unlocks all 20 levels and 4 cutscenes; an existing "coinscollected"
	/// key restores a save; otherwise a new save is written.
	/// </summary>
	void InitialState(){
		if(ppdeleteall) {
			PlayerPrefs.DeleteAll();	
			PlayerPrefs.Save();
		}
		if (debugmode) {
			//code for debugging
			for (int i = 0; i < 20; i++) {
				unlockLevel (i);
			}
			for (int i = 20; i < levelUnlocked.Length; i++) {
				lockLevel (i);
			}
			for (int i = 0; i < 4; i++) {
				unlockCutscene (i);
			}
			for (int i = 4; i < cutsceneUnlocked.Length; i++) {
				lockCutscene (i);
			}
			for (int i = 0; i < levelAllCoinsCollected.Length; i++) {
				levelAllCoinsCollected [i] = false;
			}
			if (PlayerPrefs.GetInt ("sound") == 0) {
				soundon = false;
				uic.soundon = soundon;
			}
			if (PlayerPrefs.GetInt ("music") == 0) {
				musicon = false;
				camtr.GetComponent<AudioSource> ().enabled = false;
			}
		}else if (PlayerPrefs.HasKey ("coinscollected")) {
			//normal gameplay
			for (int i = 0; i < PlayerPrefs.GetInt ("levelsunlocked"); i++) {
				// "levelsunlocked" can exceed 20 (21 unlocks the last cutscene), so indices past
				// 19 are skipped. With a saved value of 7, indices 0 to 6 unlock and 7 to 19 lock.
				if (i <= 19) {
					unlockLevel (i);
				}
					
			}
			for (int i = PlayerPrefs.GetInt ("levelsunlocked"); i < levelUnlocked.Length; i++) {
				if (i <= 19) {
					lockLevel (i);
				}
			}

			// This must follow the unlockLevel calls above, since they are what fill
			// coinscollected. For example, 250 collected shows "40".
			sprf0.setup ((290 - coinscollected).ToString());
			sprf1.setup ((290 - coinscollected).ToString());

			achievementContainer.levelsAllCoins = levelAllCoins;

			// The glasses flag is written and saved once, the first time the total reaches 290.
			if (coinscollected >= 290 && PlayerPrefs.GetInt("glassesunlocked")==0) {
				PlayerPrefs.SetInt ("glassesunlocked", 1);
				PlayerPrefs.Save();
			}

			// Cutscene thresholds on "levelsunlocked": 1 by default, 2 at 7 or more, 3 at 14 or
			// more, 4 at 21 or more. A saved 15 unlocks intro, city and factory.
			int cutsunlocked = 1;

			if (PlayerPrefs.GetInt ("levelsunlocked") >= 21) {
				cutsunlocked = 4;
			} else {
				if (PlayerPrefs.GetInt ("levelsunlocked") >= 14) {
					cutsunlocked = 3;
				} else {
					if (PlayerPrefs.GetInt ("levelsunlocked") >= 7) {
						cutsunlocked = 2;
					}
				}
			}

			for (int i = 0; i < cutsunlocked; i++) {
				unlockCutscene (i);
			}
			for (int i = cutsunlocked; i < cutsceneUnlocked.Length; i++) {
				lockCutscene (i);
			}
			for (int i = 0; i < levelAllCoinsCollected.Length; i++) {
				levelAllCoinsCollected [i] = false;
			}
			if (PlayerPrefs.GetInt ("sound") == 0) {
				soundon = false;
				uic.soundon = soundon;
			}
			if (PlayerPrefs.GetInt ("music") == 0) {
				musicon = false;
				camtr.GetComponent<AudioSource> ().enabled = false;
			}

			// Creates the death counter for saves that lack it before handing its value to
			// achievements.
			if (!PlayerPrefs.HasKey ("deaths")) {
				PlayerPrefs.SetInt ("deaths", 0);
				PlayerPrefs.Save();
			}
			achievementContainer.deaths = PlayerPrefs.GetInt ("deaths");
		} else {
			//fresh booted, new game

			PlayerPrefs.SetInt ("deaths", 0);
			// A new save turns sound and music on, zeroes the coin key of each of the 20 levels
			// (keys numbered 1 to 20) and unlocks one level. The "coinscollected" key written here
			// sends the next start down the saved-game branch.
			PlayerPrefs.SetInt ("music", 1);
			PlayerPrefs.SetInt ("sound", 1);
			PlayerPrefs.SetInt ("coinscollected", 0);

			PlayerPrefs.SetInt ("levelcoins1", 0);
			PlayerPrefs.SetInt ("levelcoins2", 0);
			PlayerPrefs.SetInt ("levelcoins3", 0);
			PlayerPrefs.SetInt ("levelcoins4", 0);
			PlayerPrefs.SetInt ("levelcoins5", 0);
			PlayerPrefs.SetInt ("levelcoins6", 0);
			PlayerPrefs.SetInt ("levelcoins7", 0);
			PlayerPrefs.SetInt ("levelcoins8", 0);
			PlayerPrefs.SetInt ("levelcoins9", 0);
			PlayerPrefs.SetInt ("levelcoins10", 0);
			PlayerPrefs.SetInt ("levelcoins11", 0);
			PlayerPrefs.SetInt ("levelcoins12", 0);
			PlayerPrefs.SetInt ("levelcoins13", 0);
			PlayerPrefs.SetInt ("levelcoins14", 0);
			PlayerPrefs.SetInt ("levelcoins15", 0);
			PlayerPrefs.SetInt ("levelcoins16", 0);
			PlayerPrefs.SetInt ("levelcoins17", 0);
			PlayerPrefs.SetInt ("levelcoins18", 0);
			PlayerPrefs.SetInt ("levelcoins19", 0);
			PlayerPrefs.SetInt ("levelcoins20", 0);

			PlayerPrefs.SetInt ("levelsunlocked", 1);
			PlayerPrefs.SetInt ("glassesunlocked", 0);

			PlayerPrefs.Save ();
				
			unlockLevel (0);
			for (int i = 1; i < levelUnlocked.Length; i++) {
				lockLevel (i);
			}
				
			unlockCutscene (0);
			for (int i = 1; i < cutsceneUnlocked.Length; i++) {
				lockCutscene (i);
			}
				
			for (int i = 0; i < levelAllCoinsCollected.Length; i++) {
				levelAllCoinsCollected [i] = false;
			}
		}
		// camtr is read only after the branch above has run.
		camtr = uic.cam.GetComponent<Transform> ();
	}
	/// <summary>
	/// levelNum is 0-based but the coin keys are 1-based, so index 4 reads "levelcoins5". A
	/// positive value adds the coins and one to levelAllCoins and shows sprite 4; otherwise sprite
	/// 3 is shown. Calling it twice for one level counts its coins twice.
	/// </summary>
	void unlockLevel(int levelNum){

		levelUnlocked [levelNum] = true;

		//allcoins
		if (PlayerPrefs.GetInt ("levelcoins" + (levelNum + 1).ToString ()) > 0) {
			coinscollected += PlayerPrefs.GetInt ("levelcoins" + (levelNum + 1).ToString ());
			levelAllCoins += 1;
			levelButtons [levelNum].spr.sprite = buttonSprites [4];
			levelButtons [levelNum].gfx.images[0] = buttonSprites [4];
			levelButtons [levelNum].gfx.images[1] = buttonSprites [4];
		} else {
			levelButtons [levelNum].spr.sprite = buttonSprites [3];
			levelButtons [levelNum].gfx.images[0] = buttonSprites [3];
			levelButtons [levelNum].gfx.images[1] = buttonSprites [3];
		}

		// The tag marks the button's state: "level" here, "locked" in lockLevel, "cutscene" for
		// cutscene buttons.
		levelButtons [levelNum].tag = "level";
	}
	void lockLevel(int levelNum){

		levelUnlocked [levelNum] = false;
		levelButtons [levelNum].spr.sprite = buttonSprites [0];
		levelButtons [levelNum].gfx.images[0] = buttonSprites [0];
		levelButtons [levelNum].gfx.images[1] = buttonSprites [0];
		levelButtons [levelNum].tag = "locked";


	}
	void unlockCutscene(int cutNum){
		cutsceneUnlocked [cutNum] = true;
		cutsceneButtons [cutNum].spr.sprite = buttonSprites [1];
		cutsceneButtons [cutNum].gfx.images[0] = buttonSprites [1];
		// Cutscene buttons use two frames, sprites 1 and 2, where level buttons repeat one sprite.
		cutsceneButtons [cutNum].gfx.images[1] = buttonSprites [2];
		cutsceneButtons [cutNum].tag = "cutscene";
	}
	void lockCutscene(int cutNum){
		cutsceneUnlocked [cutNum] = false;
		cutsceneButtons [cutNum].spr.sprite = buttonSprites [0];
		cutsceneButtons [cutNum].gfx.images[0] = buttonSprites [0];
		cutsceneButtons [cutNum].gfx.images[1] = buttonSprites [0];
		cutsceneButtons [cutNum].tag = "locked";
	}

	/// <summary>
	/// The pressed button is matched by reference, and its index i selects scene "level" followed
	/// by i+1. A button not found in levelButtons changes neither scenetar nor timer.
	/// </summary>
	public void gotoLevel(uiButton uib){
		if (soundon) {
			audio.clip = selectsound;
			audio.Play();
		}
		for (int i = 0; i < levelButtons.Length; i++) {
			if (levelButtons [i] == uib) {
				switch (i) {
				case 0:
					scenetar = "level1";
					break;
				case 1:
					scenetar = "level2";
					break;
				case 2:
					scenetar = "level3";
					break;
				case 3:
					scenetar = "level4";
					break;
				case 4:
					scenetar = "level5";
					break;
				case 5:
					scenetar = "level6";
					break;
				case 6:
					scenetar = "level7";
					break;
				case 7:
					scenetar = "level8";
					break;
				case 8:
					scenetar = "level9";
					break;
				case 9:
					scenetar = "level10";
					break;
				case 10:
					scenetar = "level11";
					break;
				case 11:
					scenetar = "level12";
					break;
				case 12:
					scenetar = "level13";
					break;
				case 13:
					scenetar = "level14";
					break;
				case 14:
					scenetar = "level15";
					break;
				case 15:
					scenetar = "level16";
					break;
				case 16:
					scenetar = "level17";
					break;
				case 17:
					scenetar = "level18";
					break;
				case 18:
					scenetar = "level19";
					break;
				case 19:
					scenetar = "level20";
					break;
				}
				timer = 13;
			}
		}
	}
	/// <summary>
	/// Same matching as gotoLevel over the four cutscene buttons, in the order intro, city,
	/// factory, ending.
	/// </summary>
	public void gotoCutscene(uiButton uib){
		if(soundon){
			audio.clip = selectsound;
			audio.Play();
		}
		for (int i = 0; i < cutsceneButtons.Length; i++) {
			if (cutsceneButtons [i] == uib) {
				switch (i) {
				case 0:
					scenetar = "cutscene_intro";
					break;
				case 1:
					scenetar = "cutscene_city";
					break;
				case 2:
					scenetar = "cutscene_factory";
					break;
				case 3:
					scenetar = "cutscene_ending";
					break;
				}
				timer = 13;
			}
		}
	}

	/// <summary>
	/// Takes any scene name directly and plays the back sound instead of the select sound.
	/// </summary>
	public void gotoScene(string scenet){
		if(soundon){
			audio.clip = backsound;
			audio.Play();
		}
		scenetar = scenet;
		timer = 13;

	}

}
