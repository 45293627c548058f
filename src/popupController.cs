/*
 * Displays the cross-promotion popup using the image of the AdUnit that crosspromotion selected.
 * On its first Update it hides and disables uic. ShowPopup turns the renderers and UI on and
 * builds the sprite, and HidePopup reverses this.
 */
using UnityEngine;

public class popupController : MonoBehaviour {
	public GameObject overlay;

	public GameObject closeButton;
	public GameObject frame;

	public SpriteRenderer image;
	public SpriteRenderer frameimage;
	public SpriteRenderer overlayimage;
	public SpriteRenderer colorimage;
	protected float opacity;
	protected float targetOpacity;
	public bool init = true;
	public crosspromotion cp;
	public uicontroller uic;

	protected string url = "http://www.studio.example";
	
	void Update(){
		if (init) {
			uic.hideUI ();
			uic.enabled = false;
			
			init = false;
		}
	}

	// Shows the popup, setting up all the components
	public void ShowPopup(){
		colorimage.enabled = true;
		frameimage.enabled = true;
		overlayimage.enabled = true;
		uic.enabled = true;
		uic.showUI ();
		uic.blink = FindObjectOfType (typeof(blinker)) as blinker;

		image.enabled = true;
		// cp.popupAd must be set. crosspromotion sets it only once a slot is selected.
		Texture2D t = cp.popupAd.image;
		t.filterMode = FilterMode.Point;
		// Point filtering keeps pixels sharp. At 1 pixel per unit a 200x200 texture spans 200
		// world units, pivoted at its centre.
		image.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 1.0f);
		cp.crossPromotionCurrentlyDisplayed = true;
	}

	private void HidePopup(){
		colorimage.enabled = false;
		frameimage.enabled = false;
		overlayimage.enabled = false;
		uic.hideUI ();
		uic.enabled = false;
		
		image.enabled = false;
		cp.crossPromotionCurrentlyDisplayed = false;
	}

	void SetOverlayColor(Color color){
		overlayimage.color = color;
	}
}
