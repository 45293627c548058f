/*
 * Tests for menus, ads, purchases, achievements, cross-promotion and debug switches, driven
 * through PlayerPrefs and scene loads. Persistent returns the Interstitial, and tests reach its
 * achievements, Rewarded and AudioSource with GetComponent. PlayerPrefs survive Engine.Reset, so
 * tests change prefs, reset, and build again to rerun startup against the new save. The Menu,
 * Button, Plate, Pausable and CrossPromotion builders wire component fields and return the handles
 * the assertions read.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : SceneTest
{
	/// <summary>
	/// References to the parts of a built menu. Buttons 0–19 are level buttons and buttons 20
	/// onward are cutscene buttons.
	/// </summary>
	class Menu
	{
		public levelSelect ls;
		public uicontroller uic;
		public uiButton[] buttons = new uiButton[24];
		public spritefont f0, f1;
		public graphics blink;
		public AudioSource music;
	}

	/// <summary>
	/// Builds a button with a two-frame graphic and, when asked, a spritefont label.
	/// </summary>
	static uiButton Button(bool label = false)
	{
		GameObject b = Obj();
		Add<SpriteRenderer>(b);
		Gfx(b, 2, new[] { "a" }, new[] { 0 }, new[] { 1 });
		if (label) Add<spritefont>(b);
		uiButton u = Add<uiButton>(b);
		On(b);
		return u;
	}

	/// <summary>
	/// Builds the menu camera and music, blinker, 24 buttons, two coin fonts and the loader prefab,
	/// then runs one frame so the level select has read the save.
	/// </summary>
	static Menu BuildMenu(bool debugmode = false)
	{
		Menu m = new Menu();
		GameObject cam = Obj();
		Camera c = Add<Camera>(cam);
		m.music = Add<AudioSource>(cam);
		GameObject bl = Obj();
		m.blink = Gfx(bl, 2, new[] { "open", "close" }, new[] { 0, 1 }, new[] { 0, 1 });
		Add<blinker>(bl);
		for (int i = 0; i < 24; i++) m.buttons[i] = Button();
		GameObject f = Obj();
		m.f0 = Add<spritefont>(f);
		m.f1 = Add<spritefont>(f);
		GameObject loader = Obj();
		Add<loadingcontainer>(loader);
		GameObject g = Obj();
		Add<AudioSource>(g);
		m.uic = Add<uicontroller>(g, u => { u.buttons = m.buttons; u.cam = c; });
		m.ls = Add<levelSelect>(g, l =>
		{
			l.buttonSprites = new[] { Spr(), Spr(), Spr(), Spr(), Spr() };
			l.sprf0 = m.f0;
			l.sprf1 = m.f1;
			l.loaderprefab = loader;
			l.selectsound = new AudioClip();
			l.camtr = cam.transform;
			l.debugmode = debugmode;
		});
		On(cam, bl, f, g);
		Engine.Frame();
		return m;
	}

	[Fact]
	public void LevelSelectUnlocksFromTheSaveAndLoadsTheChosenLevel()
	{
		Persistent();
		Menu m = BuildMenu();
		// A fresh save unlocks only the first level and first cutscene. The buttons are tagged to
		// match, and the sound preference defaults to 1.
		Assert.Equal(new[] { true, false }, m.ls.levelUnlocked.Take(2));
		Assert.Equal(new[] { true, false }, m.ls.cutsceneUnlocked.Take(2));
		Assert.Equal(new[] { "level", "locked" }, m.buttons.Take(2).Select(b => b.tag));
		Assert.Equal(new[] { "cutscene", "locked" }, m.buttons.Skip(20).Take(2).Select(b => b.tag));
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Engine.Reset();
		// A second startup on the same save unlocks nothing more.
		Persistent();
		m = BuildMenu();
		Assert.Equal(1, m.ls.levelUnlocked.Count(u => u));
		Assert.Equal(1, m.ls.cutsceneUnlocked.Count(u => u));

		PlayerPrefs.SetInt("levelsunlocked", 8);
		PlayerPrefs.SetInt("levelcoins1", 100);
		PlayerPrefs.SetInt("levelcoins2", 150);
		Engine.Reset();
		achievements a = Persistent().GetComponent<achievements>();
		m = BuildMenu();
		// Eight levels unlocked gives eight level buttons, two cutscenes and a total of 40 on both
		// fonts. Two levels count as all coins collected.
		Assert.Equal(8, m.ls.levelUnlocked.Count(u => u));
		Assert.Equal(2, m.ls.cutsceneUnlocked.Count(u => u));
		Assert.Equal("40", m.f0.text);
		Assert.Equal("40", m.f1.text);
		Assert.Equal(2, a.levelsAllCoins);
		Assert.Equal(0, PlayerPrefs.GetInt("glassesunlocked"));

		// Button 10 is still locked, so pressing it starts no timer and plays no sound.
		m.uic.press(m.buttons[10]);
		Assert.Equal(-1, m.ls.timer);
		Assert.Null(m.ls.GetComponent<AudioSource>().clip);
		m.uic.enabled = false;
		// A disabled controller ignores presses, even on unlocked buttons.
		m.uic.press(m.buttons[2]);
		Assert.Equal(-1, m.ls.timer);
		m.uic.enabled = true;

		m.uic.press(m.buttons[2]);
		Assert.Same(m.ls.selectsound, m.ls.GetComponent<AudioSource>().clip);
		// After 12 frames the camera has moved to y −36 and the blinker shows its closed frame.
		// One frame later the menu UI turns off.
		Engine.Frames(12);
		Assert.Equal(-36, m.ls.tr.position.y);
		Assert.Equal(1, m.blink.current_frame);
		Engine.Frame();
		Assert.False(m.uic.active);
		Assert.False(m.buttons[0].spr.enabled);
		// Button index 2 loads the scene named level3.
		RunUntil(() => SceneManager.GetActiveScene().name == "level3");
		Assert.True(m.ls.loader.loaderleft);
	}

	[Fact]
	public void LevelSelectUnlocksAllInDebugModeAndGlassesAt290Coins()
	{
		Persistent();
		Menu m = BuildMenu(true);
		// Debug mode unlocks everything and disables the menu music.
		Assert.All(m.ls.levelUnlocked, Assert.True);
		Assert.All(m.ls.cutsceneUnlocked, Assert.True);
		Assert.False(m.music.enabled);

		PlayerPrefs.SetInt("levelcoins1", 290);
		PlayerPrefs.SetInt("levelsunlocked", 1);
		PlayerPrefs.SetInt("music", 1);
		PlayerPrefs.SetInt("coinscollected", 0);
		Engine.Reset();
		Persistent();
		m = BuildMenu();
		// The font shows the collected-coins pref (0). 290 coins on level 1 sets the glasses
		// unlock.
		Assert.Equal("0", m.f0.text);
		Assert.Equal(1, PlayerPrefs.GetInt("glassesunlocked"));
	}

	[Fact]
	public void InterstitialSceneShowsTheAdThenLoadsTheTarget()
	{
		Interstitial inter = Persistent();
		inter.targetscene = 5;
		bool shown = false;
		inter.interstitial.OnAdOpening += (s, e) => shown = true;
		SceneManager.LoadScene("Interstitial");
		loadingcontainer loader = null;
		// The loader is captured the first time it appears, because it may be gone by the time
		// scene 5 is active.
		RunUntil(() => { loader = loader ?? inter.loader; return SceneManager.GetActiveScene().buildIndex == 5; });
		Assert.True(shown);
		Assert.True(loader.loaderleft);

		// A new ad that has nothing ready must still let the scene move on to the target.
		inter.interstitial = new GoogleMobileAds.Api.InterstitialAd("none ready");
		SceneManager.LoadScene("Interstitial");
		RunUntil(() => SceneManager.GetActiveScene().buildIndex == 5);

		// With the iap pref set, the ad is skipped but the scene still loads.
		PlayerPrefs.SetInt("iap", 1);
		shown = false;
		inter.interstitial.OnAdOpening += (s, e) => shown = true;
		SceneManager.LoadScene("Interstitial");
		RunUntil(() => SceneManager.GetActiveScene().buildIndex == 5);
		Assert.False(shown);
	}

	/// <summary>
	/// Builds a path that is used only to check pause state through its enabled flag.
	/// </summary>
	static path Pausable()
	{
		GameObject g = Obj();
		Rect(g, 0, -500);
		path p = Add<path>(g, x => { x.nodes_x = new float[] { 0, 40 }; x.nodes_y = new float[2]; x.timer = 20; x.cursor = 20; });
		On(g);
		return p;
	}

	[Fact]
	public void InterstitialInALevelPausesWhileTheAdIsOpen()
	{
		Interstitial inter = Persistent();
		Level l = BuildLevel();
		path p = Pausable();
		Engine.Frame();
		// After a frame the interstitial has picked up the level's game world.
		Assert.Same(l.gw, inter.gw);
		bool pausedOpen = false, pausedClosed = true;
		inter.interstitial.OnAdOpening += (s, e) => pausedOpen = !p.enabled;
		inter.interstitial.OnAdClosed += (s, e) => pausedClosed = !p.enabled;
		inter.tryplayAd();
		Engine.Frame();
		// The game is paused while the ad is open and unpaused once it closes. Afterwards the
		// title screen is the active scene.
		Assert.True(pausedOpen);
		Assert.False(pausedClosed);
		Assert.Equal("TitleScreen", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Builds a reward plate with three buttons, the middle one labelled, plus on and off sprites
	/// for each option, then shows it.
	/// </summary>
	static rewardplate Plate(out uicontroller uic)
	{
		GameObject g = Obj();
		uiButton[] buttons = { Button(), Button(true), Button() };
		uic = Add<uicontroller>(g, u => u.buttons = buttons);
		rewardplate rp = Add<rewardplate>(g, r =>
		{
			r.adspriteON = Spr(); r.adspriteOFF = Spr();
			r.coinspriteON = Spr(); r.coinspriteOFF = Spr();
			r.iapspriteON = Spr(); r.iapspriteOFF = Spr();
		});
		On(g);
		Engine.Frame();
		rp.showPlate();
		return rp;
	}

	[Fact]
	public void RewardPlateSlidesInWithItsButtonsAndHides()
	{
		Interstitial inter = Persistent();
		Level l = BuildLevel();
		rewardplate rp = Plate(out uicontroller uic);
		Assert.Same(l.sm.sqooshsound, l.sm.GetComponent<AudioSource>().clip);
		Assert.Same(rp, inter.purchase.rp);
		// The three buttons are tagged ad, none and purchase, and the middle label reads 5.
		Assert.Equal(new[] { "reward_ad", "none", "iap" }, uic.buttons.Select(b => b.tag));
		Assert.Equal("5", uic.buttons[1].GetComponent<spritefont>().text);
		Engine.Frames(100);
		// After 100 frames the plate has slid in to a local y of about 180–182.
		Assert.InRange(rp.tr.localPosition.y, 180, 182);

		l.gw.coinscollected = 5;
		// Once 5 coins are collected, the middle button becomes the coin option.
		rp.checkcoins();
		Assert.Equal("reward_coin", uic.buttons[1].tag);
		rp.hidePlate();
		Engine.Frames(19);
		// Hiding takes between 19 and 21 frames.
		Assert.Equal(rewardplate.VISIBLE, rp.state);
		Engine.Frames(2);
		Assert.Equal(rewardplate.HIDDEN, rp.state);

		inter.purchase.initialized = false;
		rp.iapinprocess = false;
		// Showing the plate before the store is initialised starts initialisation and marks the
		// purchase button unavailable.
		rp.showPlate();
		Assert.Equal("none", uic.buttons[2].tag);
		Assert.True(inter.purchase.initialized);

		Application.internetReachability = NetworkReachability.NotReachable;
		rp.showiap();
		rp.showPlate();
		// With no connectivity, the ad and purchase buttons are both tagged none and only the coin
		// option remains.
		Assert.Equal(new[] { "none", "reward_coin", "none" }, uic.buttons.Select(b => b.tag));

		UnityEngine.Object.Destroy(rp.gameObject);
		Engine.Frame();
		// Destroying the plate clears the purchase handler's reference to it.
		Assert.Null(inter.purchase.rp);
	}

	[Fact]
	public void RemoveAdsPurchaseIsRefusedByTheStoreAndAPaymentContinues()
	{
		Interstitial inter = Persistent();
		Level l = BuildLevel();
		Plate(out uicontroller uic);
		// The player is moved away from the checkpoint at 1000 so that a later respawn shows up in
		// plrRect.x.
		l.plrRect.x = 1400;
		uic.press(uic.buttons[2]);
		// The test store refuses the purchase. A sound plays, the button stays available and the
		// iap pref stays 0.
		Assert.True(inter.purchase.purchasefailed);
		Assert.True(inter.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("iap", uic.buttons[2].tag);
		Assert.Equal(0, PlayerPrefs.GetInt("iap", 0));

		Product product = new Product(new ProductDefinition(premium.productID, ProductType.NonConsumable));
		// A completed purchase of the premium product sets the iap pref and respawns the player at
		// the checkpoint.
		Assert.Equal(PurchaseProcessingResult.Complete, inter.purchase.ProcessPurchase(new PurchaseEventArgs(product)));
		Assert.Equal(1, PlayerPrefs.GetInt("iap", 0));
		Assert.Equal(1000, l.plrRect.x);
	}

	[Fact]
	public void RewardedVideoContinuesFromTheCheckpointOnlyWhenFinished()
	{
		Interstitial inter = Persistent();
		Level l = BuildLevel();
		rewardplate rp = Plate(out uicontroller uic);
		path p = Pausable();
		l.plrRect.x = 1400;
		uic.press(uic.buttons[0]);
		// Pressing the ad button respawns the player at the checkpoint and asks the plate to hide,
		// and the game is not left paused.
		Assert.Equal(1000, l.plrRect.x);
		Assert.True(rp.wanthide);
		Assert.True(p.enabled);

		Rewarded rw = inter.GetComponent<Rewarded>();
		// HandleShowResult is private, so the test calls it through reflection to feed each result
		// in.
		MethodInfo result = typeof(Rewarded).GetMethod("HandleShowResult", BindingFlags.NonPublic | BindingFlags.Instance);
		l.plrRect.x = 1400;
		// A skipped or failed video unpauses the game without moving the player.
		foreach (ShowResult r in new[] { ShowResult.Skipped, ShowResult.Failed })
		{
			l.gw.pauseall();
			result.Invoke(rw, new object[] { r });
			Assert.True(p.enabled);
			Assert.Equal(1400, l.plrRect.x);
		}
		rw.debug = true;
		l.gw.pauseall();
		// A finished video in debug mode leaves the game paused and the player where it was.
		result.Invoke(rw, new object[] { ShowResult.Finished });
		Assert.False(p.enabled);
		Assert.Equal(1400, l.plrRect.x);
	}

	[Fact]
	public void CoinTollPaysAndContinues()
	{
		Persistent();
		Level l = BuildLevel(10, 7);
		Plate(out uicontroller uic);
		l.plrRect.x = 1400;
		uic.press(uic.buttons[1]);
		// Paying the coin toll leaves 2 coins and respawns the player at 1000.
		Assert.Equal(2, l.gw.coinscollected);
		Assert.Equal(1000, l.plrRect.x);
	}

	[Fact]
	public void AchievementsSignInLoadAndReportOnce()
	{
		// An achievement reported before sign-in should show as earned once sign-in loads the
		// list.
		Social.ReportProgress("deaths.50", 100, ok => { });
		achievements a = Persistent().GetComponent<achievements>();
		Assert.True(a.authenticated);
		Assert.True(a.achievementEarned[5]);
		Assert.False(a.achievementEarned[8]);

		a.tryUnlockAchievement("levels.city");
		Assert.True(a.achievementEarned[8]);
		string[] reported = null;
		Social.LoadAchievements(all => reported = all.Select(x => x.id).ToArray());
		Assert.Contains("levels.city", reported);
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		// Console output is captured to check the message for an achievement that is already
		// earned.
		Console.SetOut(log);
		a.tryUnlockAchievement("levels.city");
		Console.SetOut(stdout);
		Assert.Contains("already earned", log.ToString());

		// Nineteen levels at 14 coins plus 23 on the twentieth gives 266 + 23 = 289, which is
		// refused. Raising the last level to 24 gives 290, which is accepted.
		for (int i = 1; i <= 20; i++) PlayerPrefs.SetInt("levelcoins" + i, i == 20 ? 23 : 14);
		Assert.False(a.canAffordAwesume());
		PlayerPrefs.SetInt("levelcoins20", 24);
		Assert.True(a.canAffordAwesume());
	}

	/// <summary>
	/// Body served for every .png request. The test reads it back as a 2×3 texture.
	/// </summary>
	const string png = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAADCAIAAAA2iEnWAAAAEElEQVR4nGP4z8AARAwoFABE0AX7pM/egAAAAABJRU5ErkJggg==";

	/// <summary>
	/// Builds the cross-promotion object with a blinking eye, four hidden popup renderers and a
	/// popup controller. The private config URL field is set through reflection, and dontdestroy
	/// keeps the object across the ad scene load.
	/// </summary>
	static crosspromotion CrossPromotion(string config, out popupController popup)
	{
		GameObject g = Obj(), eye = Obj();
		eye.transform.parent = g.transform;
		Gfx(eye, 2, new[] { "close", "open" }, new[] { 0, 1 }, new[] { 0, 1 });
		Add<blinker>(eye);
		uicontroller uic = Add<uicontroller>(g);
		SpriteRenderer[] sr = Enumerable.Range(0, 4).Select(i => Add<SpriteRenderer>(g, s => s.enabled = false)).ToArray();
		crosspromotion cp = Add<crosspromotion>(g);
		typeof(crosspromotion).GetField("crossPromotionConfigFileURL", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cp, config);
		popup = cp.popupcont = Add<popupController>(g, p => { p.image = sr[0]; p.frameimage = sr[1]; p.overlayimage = sr[2]; p.colorimage = sr[3]; p.cp = cp; p.uic = uic; });
		Add<dontdestroy>(g);
		On(g, eye);
		return cp;
	}

	[Fact]
	public void CrossPromotionPicksTheRollingSlotAndShowsItsImage()
	{
		// Binding to port 0 gets a free port from the OS. The probe is stopped so that the HTTP
		// listener can use that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string site = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		using HttpListener http = new HttpListener();
		http.Prefixes.Add(site);
		http.Start();
		// The config holds a slot for this game, three slots with images, and one slot with no
		// image.
		string xml = "<crossPromotion frequency=\"1\" start=\"1\" reset=\"24\"><slot game=\"colorblind\" image=\"" + site + "own.png\" url=\"u0\"/>"
			+ string.Concat("abc".Select(c => "<slot game=\"" + c + "\" image=\"" + site + c + ".png\" url=\"u" + c + "\"/>")) + "<slot game=\"d\" url=\"ud\"/></crossPromotion>";
		http.BeginGetContext(Serve, null);
		void Serve(IAsyncResult ar)
		{
			HttpListenerContext ctx;
			// The next accept is queued before this request is handled. An exception, such as
			// after the listener is disposed, ends the loop.
			try { ctx = http.EndGetContext(ar); http.BeginGetContext(Serve, null); } catch (Exception) { return; }
			byte[] body = ctx.Request.Url.AbsolutePath.EndsWith(".png") ? Convert.FromBase64String(png) : Encoding.UTF8.GetBytes(xml);
			ctx.Response.OutputStream.Write(body);
			ctx.Response.Close();
		}

		PlayerPrefs.SetInt("crossPromotionSessionNumber", 1);
		PlayerPrefs.SetInt("crossPromotionRollingCounter", 3);
		// The last-session time is set to the current time in whole seconds.
		PlayerPrefs.SetInt("crossPromotionLastSessionTime", (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc)).TotalSeconds);
		Persistent();
		crosspromotion cp = CrossPromotion(site + "config", out popupController popup);
		RunUntil(() => cp.adloaded);
		// Only the three slots that belong to other games and have images become units. Rolling
		// counter 3 selects the second unit and advances the counter to 4.
		Assert.Equal(new[] { "a", "b", "c" }, cp.units.Select(u => u.gameName));
		Assert.Same(cp.units[1], cp.popupAd);
		Assert.Equal(4, PlayerPrefs.GetInt("crossPromotionRollingCounter"));

		SceneManager.LoadScene("RalnozoAd");
		// Loading the ad scene shows the downloaded texture for the chosen unit.
		Assert.True(popup.image.enabled);
		Texture2D shown = popup.image.sprite.texture;
		Assert.Same(cp.units[1].image, shown);
		Assert.Equal((2, 3), (shown.width, shown.height));
		Assert.True(cp.crossPromotionCurrentlyDisplayed);
	}

	[Fact]
	public void CrossPromotionWithNothingToShowHandsOnToTheInterstitial()
	{
		foreach (int iap in new[] { 0, 1 })
		{
			Engine.Reset();
			PlayerPrefs.SetInt("iap", iap);
			Interstitial inter = Persistent();
			bool shown = false;
			inter.interstitial.OnAdOpening += (s, e) => shown = true;
			// The config URL points at a local port where the test runs no server, so no ad loads.
			crosspromotion cp = CrossPromotion("http://127.0.0.1:9/", out popupController popup);
			Engine.Frame();
			SceneManager.LoadScene("RalnozoAd");
			Assert.True(popup.uic.enabled);
			Assert.False(popup.image.enabled);
			// With no promotion to show, the image stays hidden and scene 2 loads. The
			// interstitial opens only when the iap pref is 0.
			RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2);
			Assert.Equal(iap == 0, shown);
			Engine.Frame();
			popup.uic.enabled = false;
			SceneManager.LoadScene("RalnozoAd");
			// Loading the ad scene again does not re-enable a controller that was disabled.
			Assert.False(popup.uic.enabled);
		}
	}

	[Fact]
	public void DebugSwitchesClearTheSaveAndSetDebug()
	{
		PlayerPrefs.SetInt("iap", 1);
		PlayerPrefs.SetInt("deaths", 5);
		GameObject g = Obj();
		Add<debugstuff>(g, d => d.forceiapoff = true);
		// Clearing the save removes both keys and then records the debug flag.
		Add<debugstuff>(g, d => { d.clearplayerprefs = true; d.debugmode = true; });
		On(g);
		Engine.Frame();
		Assert.False(PlayerPrefs.HasKey("iap"));
		Assert.False(PlayerPrefs.HasKey("deaths"));
		Assert.Equal(1, PlayerPrefs.GetInt("debug"));

		PlayerPrefs.SetInt("iap", 1);
		g = Obj();
		Add<debugstuff>(g, d => d.forceiapoff = true);
		On(g);
		Engine.Frame();
		// forceiapoff alone writes iap as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("iap", 1));
	}

	[Fact]
	public void DontDestroySurvivesOnlyALoadIntoTheAdScene()
	{
		GameObject g = Obj();
		Add<dontdestroy>(g);
		On(g);
		Engine.Frame();
		SceneManager.LoadScene("RalnozoAd");
		Engine.Frame();
		// The object survives a load of the ad scene but is destroyed by a load of the title
		// screen.
		Assert.False(g == null);
		SceneManager.LoadScene("TitleScreen");
		Engine.Frame();
		Assert.True(g == null);
	}
}
