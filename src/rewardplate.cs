/*
 * Runs a plate parented to the camera that slides down to offer three reward buttons: ad at 0,
 * coin toll at 1 and purchase at 2. Each button is turned on or off by swapping its sprite, its
 * gfx first image and its tag, where "none" means off. Network reachability, purchase progress and
 * coins decide which are on. showPlate shows the plate at once, while hidePlate only requests
 * hiding, which takes effect after a 120-update countdown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class rewardplate : MonoBehaviour
{
	public Camera cam;
	public uicontroller uic;
	public gameWorld gw;
	private bool init = true;
	public Vector3 visibleposition;
	public Vector3 hiddenposition;
	public Vector3 targetposition;
	public Transform tr;
	public int state;
	public int counter = 120;
	public const int HIDDEN = 0;
	public const int VISIBLE = 1;
	public Sprite adspriteOFF;
	public Sprite adspriteON;
	public Sprite iapspriteOFF;
	public Sprite iapspriteON;
	public Sprite coinspriteOFF;
	public Sprite coinspriteON;
	public float movespd;
	public bool wanthide;
	public bool iapinprocess;
	// Use this for initialization
	void Awake ()
	{
		// Overwritten on the first Update, once the camera size is known.
		hiddenposition = new Vector3(0,280,1);
		tr = GetComponent<Transform>();
		uic = GetComponent<uicontroller>();
		cam = (Camera)FindObjectOfType(typeof(Camera));
		gw = (gameWorld)FindObjectOfType(typeof(gameWorld));
		// Parented to the first Camera found, so the plate moves with the view.
		tr.parent = cam.GetComponent<Transform>();
		tr.localPosition = hiddenposition;
	}
	public void checknetwork()
	{
		// Registers with premium so it can call hideiap and showiap.
		gw.interstitial.purchase.rp = this;
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			uic.buttons[0].spr.sprite = adspriteOFF;
			uic.buttons[0].gfx.images[0] = adspriteOFF;
			uic.buttons[0].tag = "none";
			
			uic.buttons[2].spr.sprite = iapspriteOFF;
			uic.buttons[2].gfx.images[0] = iapspriteOFF;
			uic.buttons[2].tag = "none";
		}
		else
		{
			uic.buttons[0].spr.sprite = adspriteON;
			uic.buttons[0].gfx.images[0] = adspriteON;
			uic.buttons[0].tag = "reward_ad";
			
			// During a purchase, the button stays as hideiap left it.
			if (!iapinprocess)
			{
				uic.buttons[2].spr.sprite = iapspriteON;
				uic.buttons[2].gfx.images[0] = iapspriteON;
				uic.buttons[2].tag = "iap";
			}
		}
	}
	public void hideiap()
	{
		iapinprocess = true;
		uic.buttons[2].spr.sprite = iapspriteOFF;
		uic.buttons[2].gfx.images[0] = iapspriteOFF;
		uic.buttons[2].tag = "none";
	}
	public void showiap()
	{
		iapinprocess = false;
		uic.buttons[2].spr.sprite = iapspriteON;
		uic.buttons[2].gfx.images[0] = iapspriteON;
		uic.buttons[2].tag = "iap";
	}
	public void mutecoin()
	{
		uic.buttons[1].spr.sprite = coinspriteOFF;
		uic.buttons[1].gfx.images[0] = coinspriteOFF;
		uic.buttons[1].tag = "none";
	}
	public void checkcoins()
	{
		// The coin button turns on when collected coins reach the checkpoint toll; equal counts
		// qualify.
		if (gw.checkpointcurrent.cointoll > gw.coinscollected)
		{
			uic.buttons[1].spr.sprite = coinspriteOFF;
			uic.buttons[1].gfx.images[0] = coinspriteOFF;
			uic.buttons[1].tag = "none";
		}
		else
		{
			
			uic.buttons[1].spr.sprite = coinspriteON;
			uic.buttons[1].gfx.images[0] = coinspriteON;
			uic.buttons[1].tag = "reward_coin";
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (init)
		{
			// Size 180 gives a hidden y of 282 and a visible y of 181.
			hiddenposition = new Vector3(0,(cam.orthographicSize)+102,tr.localPosition.z);
			tr.localPosition = hiddenposition;
			targetposition = hiddenposition;
			visibleposition = new Vector3(0,(cam.orthographicSize)+1,1);
			init = false;
		}
		switch (state)
		{
			case VISIBLE:
				// The counter runs down from 120 once per Update. A hide requested 30 updates
				// after showPlate therefore waits about 90 more.
				if (counter > 0)
				{
					counter--;
				}
				else if (wanthide)
				{
					reallyHidePlate();
				}
				// Below the target, two 10% unclamped lerps close about 19% of the gap per frame
				// while the scale returns to 1. At or above it, movespd, starting at -2 and
				// falling 0.8 per frame, pushes the plate down and its height grows 0.005 per
				// frame.
				if (tr.localPosition.y < targetposition.y)
				{
					movespd = Mathf.Lerp(movespd,0,0.1f);
					tr.localPosition = Vector3.LerpUnclamped(tr.localPosition,targetposition,0.1f);
					tr.localPosition = Vector3.LerpUnclamped(tr.localPosition,targetposition,0.1f);
					tr.localScale = Vector3.Lerp(tr.localScale,Vector3.one,0.1f);
				}
				else
				{
					tr.localPosition += new Vector3(0,movespd,0);
					movespd-=0.8f;
					tr.localPosition = Vector3.LerpUnclamped(tr.localPosition,targetposition,0.1f);
					tr.localScale += new Vector3(0,0.005f,0);
				}
				break;
			case HIDDEN:
				// reallyHidePlate starts movespd at 4, pushing upward; it decays 10% per frame
				// while the plate lerps toward the hidden position.
				tr.localPosition += new Vector3(0,movespd,0);
				movespd = Mathf.Lerp(movespd,0,0.1f);
				tr.localPosition = Vector3.LerpUnclamped(tr.localPosition,targetposition,0.1f);
				break;
		}
	}
	public void showPlate()
	{
		wanthide = false;
		counter = 120;
		// If the store is not ready, the purchase button is turned off and initialization is
		// retried.
		if (gw.interstitial.purchase.initialized)
		{
			showiap();
		}
		else
		{
			hideiap();
			gw.interstitial.purchase.InitializePurchasing();
		}
		checknetwork();
		uic.buttons[1].setLabel(gw.checkpointcurrent.cointoll.ToString());
		checkcoins();
		targetposition = visibleposition;
		state = VISIBLE;
		movespd = -2;
		gw.sm.playsound(gw.sm.sqooshsound,false,0.6f,0.96f);
	}
	public void hidePlate()
	{
		wanthide = true;
	}
	public void reallyHidePlate()
	{
		targetposition = hiddenposition;
		state = HIDDEN;
		movespd = 4;
		// Resets the height stretched while the plate was visible.
		tr.localScale = Vector3.one;
	}
	void OnDestroy()
	{
		// Clears premium's reference so it no longer points at this plate.
		gw.interstitial.purchase.rp = null;
	}
}
