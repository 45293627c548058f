/*
 * Base class for the scene tests: its constructor clears engine state, player prefs and the static
 * store controller on premium before each test. Obj, Add and On build objects inactive, fill their
 * fields, then activate them. BuildLevel and Persistent wire up whole setups this way and run one
 * engine frame. RunUntil then advances frames until a test's condition holds.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds objects as a scene would: fields set on an inactive object, then activated; frames run
/// through the engine stand-in. Every test starts as a fresh run of the program.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Engine.Reset();
		Engine.scenes = new[] { "TitleScreen", "menu", "cutscene_intro", "level1", "level2", "level3", "Interstitial", "RalnozoAd" };
		PlayerPrefs.DeleteAll();
		// Reflection sets this private static field back to null, so a store controller left by an
		// earlier test does not carry into this one.
		typeof(premium).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	protected static GameObject Obj(float x = 0, float y = 0)
	{
		GameObject g = new GameObject();
		g.SetActive(false);
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}
	protected static T Add<T>(GameObject g, Action<T> set = null) where T : Component, new()
	{
		T c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}
	protected static void On(params GameObject[] objects)
	{
		foreach (GameObject g in objects) g.SetActive(true);
	}
	protected static Sprite Spr() { return Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero, 1); }
	protected static collider2 Rect(GameObject g, float x, float y) { return Add<collider2>(g, c => { c.x = x; c.y = y; }); }
	/// <summary>A graphics with labels; labels[i] runs from from[i] to to[i].</summary>
	protected static graphics Gfx(GameObject g, int frames, string[] labels, int[] from, int[] to)
	{
		return Add<graphics>(g, x => { x.images = new Sprite[frames]; x.labels = labels; x.loop_from = from; x.loop_to = to; });
	}
	/// <summary>
	/// Returns how many frames ran, which is 0 when the condition already holds at the start.
	/// </summary>
	protected static int RunUntil(Func<bool> done, int max = 3000)
	{
		int frames = 0;
		while (!done())
		{
			// The post-increment compares before counting, so with max 3000 at most 3000 frames
			// run before the assertion fails.
			Assert.True(frames++ < max, "condition not reached in " + max + " frames");
			Engine.Frame();
			// After the first 100 frames each frame sleeps 1 ms, so real time passes between the
			// later frames.
			System.Threading.Thread.Sleep(frames > 100 ? 1 : 0);
		}
		return frames;
	}

	protected class Level
	{
		public gameWorld gw;
		public Player plr;
		public collider2 plrRect;
		public camera cam;
		public Camera unityCam;
		public controller cont;
		public soundmanager sm;
		public Transform layer;
		public checkpoint cp;
	}

	/// <summary>A 100 x 40 tile level: player at (1000, 500), a checkpoint where it stands, camera and background.</summary>
	protected static Level BuildLevel(int coinsmax = 10, int coinscollected = 3)
	{
		Level l = new Level();
		GameObject p = Obj(1000, 500);
		l.plrRect = Rect(p, 1000, 500);
		// Three labelled ranges over 12 frames: idle 0–3, rage 4–7, exit 8–11.
		Gfx(p, 12, new[] { "idle", "rage", "exit" }, new[] { 0, 4, 8 }, new[] { 3, 7, 11 });
		l.plr = Add<Player>(p);
		GameObject w = Obj();
		Add<tilegrid>(w, t => { t.width = 100; t.height = 40; });
		l.cont = Add<controller>(w);
		Add<AudioSource>(w);
		l.sm = Add<soundmanager>(w, s => { s.crusher = new AudioClip(); s.sqooshsound = new AudioClip(); });
		GameObject cpo = Obj(1000, 500);
		Rect(cpo, 1000, 500);
		// The checkpoint's rect sits exactly on the player's, at (1000, 500).
		l.cp = Add<checkpoint>(cpo, c => c.cointoll = 5);
		GameObject layer = Obj();
		l.layer = layer.transform;
		GameObject bg = Obj();
		Add<bg_controller>(bg, b => { b.layers = new[] { layer.transform }; b.factors = new[] { 0.5f }; });
		// The gameWorld is activated only after these objects, and the camera after the gameWorld.
		On(p, w, cpo, layer, bg);
		GameObject gwo = Obj();
		l.gw = Add<gameWorld>(gwo, g => { g.coinsmax = coinsmax; g.coinscollected = coinscollected; });
		On(gwo);
		// The coin object is never activated here; the camera gets it as its ui_coinPrefab.
		GameObject coin = Obj();
		Add<SpriteRenderer>(coin);
		Add<spritefont>(coin);
		Add<uiCoin>(coin);
		GameObject c = Obj(1000, 500);
		l.unityCam = Add<Camera>(c);
		Add<AudioSource>(c);
		l.cam = Add<camera>(c, x => x.ui_coinPrefab = coin);
		On(c);
		Engine.Frame();
		return l;
	}

	/// <summary>The persistent object: ads, store, achievements and rewarded video, past the first scene load.</summary>
	protected static Interstitial Persistent()
	{
		GameObject g = Obj();
		Add<AudioSource>(g);
		Interstitial inter = Add<Interstitial>(g);
		Add<premium>(g);
		Add<achievements>(g);
		Add<Rewarded>(g);
		GameObject loader = Obj();
		Add<loadingcontainer>(loader);
		// The loader becomes a child of the persistent object, and the same object is set as the
		// loading screen prefab.
		loader.transform.parent = g.transform;
		inter.loadingscreenPrefab = loader;
		On(g);
		Engine.Frame();
		SceneManager.LoadScene("TitleScreen");
		return inter;
	}
}
