using UnityEngine;

public class AdUnit : MonoBehaviour {

	public string urlScheme;
	public string gameName;
	public string packageName;
	public Texture2D image;
	public string url;
	public string imageurl;
	//For callbacks
	public crosspromotion cpinst;

	// Use this for initialization
	void Start () {
	
	}

	//Initialise the AdUnit with strings
	public void Init(string urltemp, string imagetemp){
		// 200x200 RGB24 texture that LoadImageIntoTexture later replaces with the downloaded
		// image.
		image = new Texture2D(200, 200, TextureFormat.RGB24, false);
		url = urltemp;
		imageurl = imagetemp;
	}
}
