using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fetches the slot list as XML, downloads each slot image, then picks one slot per session from a
/// rolling counter.
/// </summary>
public class crosspromotion : MonoBehaviour{
	protected int currentSession;
	protected int rollingCounter;
	private bool timedout = false;
	public recordslow timeoutsound;
	private int loadedcount = 0;
	
	protected string gameIdentifier = "colorblind";
	//The URL of the file to fetch with cross-promotion settings
	protected string crossPromotionConfigFileURL = "http://www.studio.example/interchange/crosspromotion/xml/";
	//The URL to open when user clicks on more ralnozo games
	protected string moreRalnozoURL = "http://www.studio.example/";
	//Show cross-promotion every n sessions, 0 means never
	protected int frequency = 1;
	//What session to start showing cross promotion on
	protected int startSessionThreshold = 1;
	//Reset period in hours after which the cross-promotion counter should be reset
	protected int resetPeriod = 24;
	//Current Id of the slot to display
	protected int currentSlotId = -1;

	//List holding all potential cross promotions on the screen
	public List<AdUnit> units = new List<AdUnit>();

	public bool crossPromotionCurrentlyDisplayed = false;

	public bool inralnozoadscene = false;
	public bool adloaded = false;

	private int timeout = 240;
	private bool timeoutactive = true;

	public AdUnit popupAd;
	public popupController popupcont;
	public blinker blink;

	void Awake(){
		SceneManager.sceneLoaded += OnSceneStart;
	}

	void OnDestroy(){
		SceneManager.sceneLoaded -= OnSceneStart;
	}

	void OnSceneStart(Scene scene, LoadSceneMode mode){
		if (scene.name == "RalnozoAd") {
			// Paying players, or a session with no selected slot, get crossprofail instead.
			// Coroutines are stopped so a late download cannot select a slot.
			if (!adloaded || PlayerPrefs.GetInt("iap", 0) == 1) {
				//cross promo failed - show the ad unit stuff
				popupcont.uic.enabled = true;
				popupcont.uic.crossprofail(); 
				//make sure no other crosspromos are executed
				StopAllCoroutines();
			} else {
				//show the cross promo
				blink = FindObjectOfType (typeof(blinker)) as blinker;
				popupcont.ShowPopup();
				blink.blinkOpen();
			}
		}
	}

	void Start () {
		// First run seeds session 1 and counter 0.
		if (!PlayerPrefs.HasKey("crossPromotionSessionNumber")){
			PlayerPrefs.SetInt("crossPromotionSessionNumber", 1);
			PlayerPrefs.SetInt("crossPromotionLastSessionTime", 0);
			PlayerPrefs.SetInt("crossPromotionRollingCounter", 0);
			PlayerPrefs.Save();
		}
		// Paying players never fetch, so adloaded stays false.
		if (PlayerPrefs.GetInt ("iap", 0) != 1) {
			Init ();
		}
	}

	private void Init(){
		
			//Start a new session
		currentSession = PlayerPrefs.GetInt("crossPromotionSessionNumber", 0);
		// currentSession keeps the value before the increment: on first run it is 1 and 2 is
		// stored.
		PlayerPrefs.SetInt("crossPromotionSessionNumber", currentSession + 1);
		PlayerPrefs.Save ();
			
		//Get the timestamp of current time
		System.DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);

		int timestamp = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
			
		string gp = "ios";
		if(Application.platform == RuntimePlatform.Android){
			gp = "play";
			moreRalnozoURL = "https://play.google.com/store/apps/developer?id=Ralnozo";
		} else if(Application.platform == RuntimePlatform.IPhonePlayer){
			gp = "ios";
			moreRalnozoURL = "https://itunes.apple.com/developer/ralnozo/id568079484";
		}
			
		StartCoroutine(WaitForXMLFileRequest(new WWW(crossPromotionConfigFileURL + "?app="+gameIdentifier+"&type="+gp+"&t="+timestamp)));
	}

	private IEnumerator WaitForXMLFileRequest(WWW www) {
		yield return www;
		if (string.IsNullOrEmpty(www.error)){
			LoadCrossPromotionParameters(www.text);

		}else{
			Debug.Log("Cross-promotion Error");
		}
	}
	
	private void LoadCrossPromotionParameters(string data) {
		XmlDocument xmlDocument = new XmlDocument();
		// A null resolver stops external entities and DTDs from being fetched.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(data);
		XmlNodeList xnl = xmlDocument.GetElementsByTagName("crossPromotion");
		XmlNode crossPromotionNode = null;
		if (xnl.Count > 0) {
			crossPromotionNode = xnl.Item(0);
		}

		if (crossPromotionNode != null) {
			// Only the first crossPromotion element is read. Missing attributes keep the defaults,
			// and a non-numeric value makes int.Parse throw.
			if (crossPromotionNode.Attributes.GetNamedItem("frequency") != null){
				frequency = int.Parse(crossPromotionNode.Attributes.GetNamedItem("frequency").Value);
			}
			if (crossPromotionNode.Attributes.GetNamedItem("start") != null){
				startSessionThreshold = int.Parse(crossPromotionNode.Attributes.GetNamedItem("start").Value);
			}
			if (crossPromotionNode.Attributes.GetNamedItem("reset") != null){
				resetPeriod = int.Parse(crossPromotionNode.Attributes.GetNamedItem("reset").Value);
			}
		}
			
		XmlNodeList items = xmlDocument.GetElementsByTagName("slot");
		foreach (XmlNode itemNode in items) {
			// Slots lacking image or url are ignored. A slot for this game still adds an AdUnit
			// component, but it is never added to units and its image is never loaded.
			if(itemNode.Attributes.GetNamedItem("image") != null && itemNode.Attributes.GetNamedItem("url") != null){
				AdUnit temp = gameObject.AddComponent<AdUnit>();
				temp.cpinst = this;
				temp.Init(itemNode.Attributes.GetNamedItem("url").Value, itemNode.Attributes.GetNamedItem("image").Value);
				if (itemNode.Attributes.GetNamedItem("urlScheme") != null){
					temp.urlScheme = itemNode.Attributes.GetNamedItem("urlScheme").Value;
				}
				if (itemNode.Attributes.GetNamedItem("packageName") != null){
					temp.packageName = itemNode.Attributes.GetNamedItem("packageName").Value;
				}
				if (itemNode.Attributes.GetNamedItem("game") != null){
					temp.gameName = itemNode.Attributes.GetNamedItem("game").Value;
				}
					
				//Ignore slot if it happens to be for the same game
				if (temp.gameName == gameIdentifier){
					continue;
				}

				// The download yields before counting, so the unit is in units before loadedcount
				// can change.
				StartCoroutine(LoadImage(temp));
				units.Add(temp);
			}
		}
	}
	
	/// <summary>
	/// Acts only once every image has loaded. Example: frequency 2, start 1 advances on sessions 1,
	/// 3, 5. 24 hours means 86400 seconds since the stored time resets the counter to 0. Counter 4
	/// with 3 units picks slot 1.
	/// </summary>
	public void SelectCurrentSlot(){
		if (loadedcount == units.Count) {
			int lastSessionTime = PlayerPrefs.GetInt ("crossPromotionLastSessionTime", 0);
			System.DateTime epochStart = new System.DateTime (1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
			int currentTimestamp = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
			//Has there been a reset period (in hours)?
			int timeSince = currentTimestamp - lastSessionTime;

			//Is it time to change the ad?
			if (frequency > 0 && (currentSession - startSessionThreshold) % frequency == 0 && currentSession >= startSessionThreshold) {
				if (timeSince >= resetPeriod * 3600) {
					//If yes, reset the sequence and store the timestamp of the last set session
					PlayerPrefs.SetInt ("crossPromotionLastSessionTime", currentTimestamp);
					rollingCounter = 0;
				} else {
					//If no, move to next place in the rolling sequence
					rollingCounter = PlayerPrefs.GetInt ("crossPromotionRollingCounter", -1) + 1;
				}
				//Store current rolling counter
				PlayerPrefs.SetInt ("crossPromotionRollingCounter", rollingCounter);
				//Find currently selected ad slot
				if (units.Count > 0) {
					currentSlotId = rollingCounter % units.Count;
				}
			}
			PlayerPrefs.Save ();
			// If no session qualified yet, currentSlotId stays -1 and adloaded stays false.
			if (!timedout && currentSlotId >= 0) {
				popupAd = units [currentSlotId];
				adloaded = true;
			}
		}
	}

	//Open the More Ralnozo website
	public void OpenMoreRalnozo(){
		if (moreRalnozoURL != null){
			Application.OpenURL(moreRalnozoURL);
		}
	}

	// Load ad unit's image
	private IEnumerator LoadImage(AdUnit au) {

		using (WWW www = new WWW(au.imageurl)) {
			yield return www;

			www.LoadImageIntoTexture(au.image);
			while (!www.isDone)
				yield return www;
			loadedcount++;
			SelectCurrentSlot();
		}
	}
}
