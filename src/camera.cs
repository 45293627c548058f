/*
 * Moves an orthographic camera after the player inside bounds derived from the tile grid, at 25
 * units per tile. Start caches scene objects, computes the bounds, spawns the coin counter and
 * initializes the background controller. In state 0, FixedUpdate eases the vertical bounds and
 * vertical offset toward targets set by ActivateTrigger, shifts a horizontal lead by player
 * facing, decays shake, then follows the player and clamps. State 1 glides toward a point set by
 * lockto, and state 2 matches no case, so the camera holds still. SetSpawnValues snapshots the
 * trigger targets and SetToSpawnValues restores them instantly.
 */
using UnityEngine;

public class camera : MonoBehaviour
{
	private Transform tr;
	[HideInInspector]
	public Player player;
	[HideInInspector]
	public tilegrid tg;
	[HideInInspector]
	public gui_levelPlate gui_lplate;
	[HideInInspector]
	public gameWorld gw;
	[HideInInspector]
	public controller cont;
	[HideInInspector]
	public Camera cam;
	public GameObject ui_coinPrefab;
	[HideInInspector]
	public uiCoin ui_coin;
	public int state;
	[HideInInspector]
	public Vector3 targetpos;
	private float camspeedx;
	private float camspeedy;
	public float camspd;
	public float xoffset = 50;
	public float camacc = 1;
	public float camspeedmax = 4.79f;
	[HideInInspector]
	public float camx;
	[HideInInspector]
	public float camy;
	[HideInInspector]
	public float plrx;
	[HideInInspector]
	public float plry;
	public float offy = -1;
	public float offyTarget = -1;
	[HideInInspector]
	public float minx;
	[HideInInspector]
	public float maxx;
	[HideInInspector]
	public float miny;
	[HideInInspector]
	public float maxy;
	[HideInInspector]
	public float minyTarget;
	[HideInInspector]
	public float maxyTarget;
	public float minorth = 160;
	public float maxorth = 160;
	[HideInInspector]
	public bool lockx;
	public GameObject bg_set;
	[HideInInspector]
	public bg_controller bgc;
	[HideInInspector]
	public Vector2 shake2d;
	[HideInInspector]
	public Vector2 shakeamount;
	public float scale = 1;
	[HideInInspector]
	public int triggerID;
	[HideInInspector]
	public setresolution setres;
	[HideInInspector]
	public float offyTargetSpawn;
	[HideInInspector]
	public float minyTargetSpawn;
	[HideInInspector]
	public float maxyTargetSpawn;
	[HideInInspector]
	public int triggerIDSpawn;
	
	// Use this for initialization
	void Start ()
	{
		setres = gameObject.AddComponent<setresolution>();
		shake2d = Vector2.zero;
		shakeamount = shake2d;
		gw = FindObjectOfType(typeof(gameWorld)) as gameWorld;
		cam = GetComponent<Camera>();
		cam.nearClipPlane = 0.1f;
		tg = FindObjectOfType(typeof(tilegrid)) as tilegrid;
		tr = GetComponent<Transform>();
		player = FindObjectOfType(typeof(Player)) as Player;
		cont = FindObjectOfType(typeof(controller)) as controller;
		// The controller is set up before anything in this class reads it.
		cont.Setup();
		camx = tr.position.x;
			camy = tr.position.y;
			plrx = player.GetComponent<Transform>().position.x;
			plry = player.GetComponent<Transform>().position.y;
		
		// -1 marks an offy not set in the Inspector; the default becomes half-height minus 100, so
		// a size of 180 gives 80.
		if (offy == -1)
		{
			offy = GetComponent<Camera>().orthographicSize - 100;
		}
		// minx is half the view width, so the view never shows past the left edge. With aspect
		// 16/9 and size 180, minx is 320; a grid 40 tiles wide gives maxx 1000-320=680.
		minx = GetComponent<Camera>().aspect * GetComponent<Camera>().orthographicSize;
		maxx = (25*gw.gametiles.width)-minx;
		// The vertical bounds use the half-height in the same way.
		miny = GetComponent<Camera>().orthographicSize;
		maxy = (25*gw.gametiles.height)-GetComponent<Camera>().orthographicSize;
		gui_lplate = FindObjectOfType(typeof(gui_levelPlate)) as gui_levelPlate;
		if (gui_lplate != null)
		{
			gui_lplate.GetComponent<Transform>().parent = GetComponent<Transform>();
			gui_lplate.GetComponent<Transform>().localPosition = new Vector3(0,0,0.5f);
		}
		
		GameObject g = Instantiate (ui_coinPrefab);
		ui_coin = g.GetComponent<uiCoin>();
		
		ui_coin.cam = cam;
		// A level without coins hides the counter; otherwise it shows "collected/max".
		if (gw.coinsmax == 0)
		{
			ui_coin.spr.enabled = false;
		}
		else
		{
			ui_coin.Setup(((gw.coinscollected).ToString()) + "/" + ((gw.coinsmax).ToString()));
		}
		
		minyTarget = miny;
		maxyTarget = maxy;
		// When the view is wider than the level, horizontal following is locked and the camera is
		// centred at half the grid width (12.5 is 25/2).
		if (((cam.orthographicSize)*2*cam.aspect) > (tg.width*25))
		{
			lockx = true;
			tr.position = new Vector3((tg.width*12.5f),tr.position.y,tr.position.z);
		}
		
		// Takes an initial snapshot so SetToSpawnValues works before any checkpoint saves one.
		offyTargetSpawn = offyTarget;
		minyTargetSpawn = minyTarget;
		maxyTargetSpawn = maxyTarget;
		triggerIDSpawn = triggerID;
		
			bgc = (bg_controller)FindObjectOfType(typeof(bg_controller));
			bgc.init(tg,cam);
	}
	
	void FixedUpdate()
	{
		switch (state)
		{
			case 0:
				// miny moves 20% of the way per step and snaps once within 1 unit, so the
				// exact-equality test stops firing. minYMAP is the tile row of the view's bottom
				// edge: miny 230 with size 180 gives floor(50/25)=2.
				if (miny != minyTarget)
				{
					miny = Mathf.Lerp(miny,minyTarget,0.2f);
					gw.minYMAP = Mathf.FloorToInt((miny-cam.orthographicSize)/25);
					if (Mathf.Abs(miny - minyTarget) < 1)
					{
						miny = minyTarget;
						gw.minYMAP = Mathf.FloorToInt((miny-cam.orthographicSize)/25);
					}
				}
				if (maxy != maxyTarget)
				{
					// maxy eases at 30% per step with the same snap.
					maxy = Mathf.Lerp(maxy,maxyTarget,0.3f);
					if (Mathf.Abs(maxy - maxyTarget) < 1)
					{
						maxy = maxyTarget;
					}
				}
				// A target of -1 leaves offy alone; otherwise offy moves one unit per step toward
				// it.
				if (offyTarget != -1)
				{
					if (offy != offyTarget)
					{
						offy += Mathf.Sign(offyTarget - offy);
					}
				}
				// The lead heads toward ±50 in the facing direction by 1 per step, or 2 when the
				// input axis agrees, and is clamped at ±50.
				if (xoffset != (50 * player.facing))
				{
					if (player.facing == 1f)
					{
						xoffset+=1;
						if (player.xaxis == 1)
						{
							xoffset+=1;
						}
						if (xoffset > 50)
						{
							xoffset = 50;
						}
					}
					else
					{
						xoffset-=1;
						if (player.xaxis == -1)
						{
							xoffset-=1;
						}
						if (xoffset < -50)
						{
							xoffset = -50;
						}
					}
				}
				// Shake shrinks 5% per step, and shakeamount flips sign each step so the camera
				// alternates sides. It stops once both axes fall below 0.6; for example 10 becomes
				// 9.5, then 9.025, and so on.
				if (shake2d != Vector2.zero)
				{
					shake2d = new Vector2(shake2d.x * 0.95f,shake2d.y * 0.95f);
					shakeamount = new Vector2(-shake2d.x * Mathf.Sign(shakeamount.x),-shake2d.y * Mathf.Sign(shakeamount.y));
					if (shake2d.x < 0.6 && shake2d.y < 0.6f)
					{
						shake2d = Vector2.zero;
					}
				}
				camx = tr.position.x;
				camy = tr.position.y;
				plrx = player.hitRect.x+xoffset;
				plry = player.hitRect.y+offy;
				if (!lockx)
				{
					// Each step covers 10% of the distance to the target plus shake and is rounded
					// to whole units. The bounds shrink by the shake size so shake cannot show
					// past the level edges; vertically they shrink only for positive shake. z is
					// fixed at -24.
					tr.position = new Vector3(Mathf.Clamp(Mathf.Round(shakeamount.x + Mathf.Lerp(camx,plrx,0.1f)),minx+Mathf.Abs(shakeamount.x),maxx-Mathf.Abs(shakeamount.x)),Mathf.Clamp(Mathf.Round(shakeamount.y + Mathf.Lerp(camy,plry,0.1f)),miny+Mathf.Max(0,shakeamount.y),maxy-Mathf.Max(0,shakeamount.y)),-24);
				}
				else
				{
					// With x locked, the vertical clamp uses Max(-25, shake), so a negative shake
					// can push the bounds out by up to 25 units.
					tr.position = new Vector3(camx,Mathf.Clamp(Mathf.Round(shakeamount.y + Mathf.Lerp(camy,plry,0.1f)),miny+Mathf.Max(-25,shakeamount.y),maxy-Mathf.Max(-25,shakeamount.y)),-24);
				}
				if (!lockx)
				{
					// The background receives the horizontal distance moved this step.
					bgc.updateLayers(tr.position.x-camx);
				}
				break;
			case 1:
				// Lerps by camspd, which itself eases toward 0.16 at 3.2% per step.
				tr.position = Vector3.Lerp(tr.position,targetpos,camspd);
				camspd = Mathf.Lerp(camspd,0.16f,0.032f);
				break;
		}
	}
	public void shake(float xamt, float yamt)
	{
		// A new shake is ignored while one is still decaying.
		if (shake2d == Vector2.zero)
		{
			shake2d = new Vector2(xamt,yamt);
			shakeamount = shake2d;
		}
	}
	public void ActivateTrigger(cameraSetTrigger trig)
	{
		// dironly 0 fires in either direction. Otherwise the trigger fires only when the sign of
		// the player's vertical velocity matches; Mathf.Sign(0) is 1.
		if (trig.dironly == 0 || (trig.dironly == Mathf.Sign(gw.plr.hitRect.vy)))
		{
			offyTarget = trig.setYOFF;
			// -1 leaves a bound unchanged. The trigger gives view edges, which become centre
			// limits by adding or subtracting the half-height.
			if (trig.setYMIN != -1)
			{
				minyTarget = trig.setYMIN + cam.orthographicSize;
			}
			if (trig.setYMAX != -1)
			{
				maxyTarget = trig.setYMAX - cam.orthographicSize;
			}
			triggerID = trig.triggerID;
		}
	}
	public void SetSpawnValues()
	{
		minyTargetSpawn = minyTarget;
		maxyTargetSpawn = maxyTarget;
		triggerIDSpawn = triggerID;
		offyTargetSpawn = offyTarget;
	}
	/// <summary>
	/// Restores the snapshot and applies it at once with no easing, then recomputes minYMAP the
	/// same way as FixedUpdate.
	/// </summary>
	public void SetToSpawnValues()
	{
		minyTarget = minyTargetSpawn;
		maxyTarget = maxyTargetSpawn;
		triggerID = triggerIDSpawn;
		offyTarget = offyTargetSpawn;
		offy = offyTarget;
		miny = minyTarget;
		maxy = maxyTarget;
		gw.minYMAP = Mathf.FloorToInt((miny-cam.orthographicSize)/25);
	}
	void setresolution()
	{
		// An aspect below 1.55 gets a half-height of 200; wider screens get 180.
		if (cam.aspect < 1.55f)
		{
			cam.orthographicSize = 200;
		}
		else
		{
			cam.orthographicSize = 180;
		}
	}
	public void locktoPlayer()
	{
		state = 0;
		offy = 0;
		// Zeroed offsets; in later state-0 steps, xoffset climbs back toward ±50.
		xoffset = 0;
	}
	public void holdPosition()
	{
		state = 2;
	}
	public void lockto(Transform tr_temp)
	{
		tr = GetComponent<Transform>();
		// The target is clamped to the same bounds as follow mode and keeps the current z.
		targetpos = new Vector3(Mathf.Clamp(tr_temp.position.x,minx,maxx),Mathf.Clamp(tr_temp.position.y,miny,maxy),tr.position.z);
		state = 1;
	}
}
