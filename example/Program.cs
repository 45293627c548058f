// The host's part, done by hand since the engine is not here: it builds what the scenes would hold,
// presses level 1 on the menu, plays a little of that level and prints what happened.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

class Program
{
	/// <summary>
	/// Objects start inactive, so Awake waits for SetActive(true) in this engine and sees the
	/// fields the host assigns first.
	/// </summary>
	static GameObject Obj(float x = 0, float y = 0)
	{
		GameObject g = new GameObject();
		g.SetActive(false);
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// Each frame slot holds no sprite; labels, from and to are parallel, so label i loops frames
	/// from[i] to to[i], e.g. the player's exit label loops 2 to 3.
	/// </summary>
	static graphics Gfx(GameObject g, int frames, string[] labels, int[] from, int[] to)
	{
		graphics gfx = g.AddComponent<graphics>();
		gfx.images = new Sprite[frames];
		gfx.labels = labels;
		gfx.loop_from = from;
		gfx.loop_to = to;
		return gfx;
	}

	/// <summary>
	/// Giving the collider the object's own position makes collider2's Awake offset zero: (300,
	/// 100) minus (300, 100).
	/// </summary>
	static collider2 Rect(GameObject g, float x, float y)
	{
		collider2 c = g.AddComponent<collider2>();
		c.x = x;
		c.y = y;
		return c;
	}

	static void Main()
	{
		// Scene names by build index, so level1 is index 4.
		Engine.scenes = new[] { "TitleScreen", "menu", "RalnozoAd", "Interstitial", "level1" };

		// The persistent object: ads, store, achievements and rewarded video.
		GameObject persistent = Obj();
		persistent.AddComponent<AudioSource>();
		Interstitial inter = persistent.AddComponent<Interstitial>();
		persistent.AddComponent<premium>();
		persistent.AddComponent<achievements>();
		persistent.AddComponent<Rewarded>();
		GameObject loadingscreen = Obj();
		loadingscreen.AddComponent<loadingcontainer>();
		// Parented to the persistent object, the loading screen survives a scene change exactly
		// when its root does.
		loadingscreen.transform.parent = persistent.transform;
		inter.loadingscreenPrefab = loadingscreen;
		persistent.SetActive(true);
		// One frame runs Start on the persistent scripts; LoadScene then switches at once,
		// dropping every object not kept by DontDestroyOnLoad.
		Engine.Frame();
		SceneManager.LoadScene("menu");

		// The menu scene.
		GameObject cam = Obj();
		Camera menucam = cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		GameObject eye = Obj();
		Gfx(eye, 2, new[] { "open", "close" }, new[] { 0, 1 }, new[] { 0, 1 });
		eye.AddComponent<blinker>();
		uiButton[] buttons = new uiButton[24];
		for (int i = 0; i < 24; i++)
		{
			// Five buttons to a row, 60 apart: button 7 sits at (120, -60).
			GameObject b = Obj(i % 5 * 60, i / 5 * -60);
			b.AddComponent<SpriteRenderer>();
			Gfx(b, 2, new[] { "up" }, new[] { 0 }, new[] { 1 });
			buttons[i] = b.AddComponent<uiButton>();
			b.SetActive(true);
		}
		GameObject fonts = Obj();
		GameObject loader = Obj();
		loader.AddComponent<loadingcontainer>();
		GameObject menu = Obj();
		menu.AddComponent<AudioSource>();
		uicontroller uic = menu.AddComponent<uicontroller>();
		uic.buttons = buttons;
		uic.cam = menucam;
		levelSelect ls = menu.AddComponent<levelSelect>();
		ls.buttonSprites = new Sprite[5];
		ls.sprf0 = fonts.AddComponent<spritefont>();
		ls.sprf1 = fonts.AddComponent<spritefont>();
		ls.loaderprefab = loader;
		ls.selectsound = new AudioClip();
		ls.camtr = cam.transform;
		// Each object is activated only after its fields are set, since its components' Awake runs
		// at this point.
		cam.SetActive(true);
		eye.SetActive(true);
		fonts.SetActive(true);
		menu.SetActive(true);
		// One frame runs Start on the menu scripts before their results are read.
		Engine.Frame();
		Console.WriteLine("menu: " + Array.FindAll(ls.levelUnlocked, u => u).Length + " of 20 levels and "
			+ Array.FindAll(ls.cutsceneUnlocked, u => u).Length + " of 4 cutscenes open, " + ls.coinscollected + " coins collected");

		uic.press(buttons[0]);
		// A scene load advances one step a frame, so the loop waits for level1 but gives up after
		// 1000 frames.
		int frames = 0;
		while (SceneManager.GetActiveScene().name != "level1" && frames < 1000)
		{
			Engine.Frame();
			frames++;
		}
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + " active after " + frames + " frames");

		// A small level: the player stands on a floor switch that drives a moving platform.
		GameObject plr = Obj(300, 100);
		Rect(plr, 300, 100);
		Gfx(plr, 4, new[] { "idle", "rage", "exit" }, new[] { 0, 1, 2 }, new[] { 0, 1, 3 });
		plr.AddComponent<Player>();
		GameObject world = Obj();
		tilegrid tg = world.AddComponent<tilegrid>();
		tg.width = 60;
		tg.height = 20;
		world.AddComponent<controller>();
		world.AddComponent<AudioSource>();
		world.AddComponent<soundmanager>();
		world.AddComponent<bg_controller>();
		GameObject floorswitch = Obj(300, 100);
		Rect(floorswitch, 300, 100);
		Gfx(floorswitch, 2, new[] { "off", "on" }, new[] { 0, 1 }, new[] { 0, 1 });
		floorswitch.AddComponent<AudioSource>();
		objSwitch sw = floorswitch.AddComponent<objSwitch>();
		GameObject plat = Obj(400, 50);
		Rect(plat, 400, 50);
		path p = plat.AddComponent<path>();
		p.nodes_x = new float[] { 400, 600 };
		p.nodes_y = new float[] { 50, 50 };
		p.timer = 50;
		p.cursor = 50;
		p.needsSwitch = true;
		// The switch is assigned before activation, because switchTarget's Start registers with
		// it.
		plat.AddComponent<switchTarget>().floorswitch = sw;
		plat.AddComponent<movingplat>();
		plr.SetActive(true);
		world.SetActive(true);
		floorswitch.SetActive(true);
		plat.SetActive(true);
		// gameWorld is activated after the player and world, since its Awake looks them up with
		// FindObjectOfType, which skips inactive objects.
		GameObject gw = Obj();
		gw.AddComponent<gameWorld>().coinsmax = 20;
		gw.SetActive(true);
		GameObject coin = Obj();
		coin.AddComponent<SpriteRenderer>();
		coin.AddComponent<spritefont>();
		coin.AddComponent<uiCoin>();
		GameObject levelcam = Obj(300, 100);
		levelcam.AddComponent<Camera>();
		levelcam.AddComponent<AudioSource>();
		levelcam.AddComponent<camera>().ui_coinPrefab = coin;
		levelcam.SetActive(true);
		// 150 frames, or 3 seconds as Time.deltaTime counts them at 0.02 each.
		Engine.Frames(150);
		Console.WriteLine("camera: " + levelcam.transform.position);
		Console.WriteLine("platform: " + plat.transform.position + ", switch pressed: " + plat.GetComponent<switchTarget>().switchPressed);
	}
}
