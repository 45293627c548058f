/*
 * Scene tests for level gameplay: they build objects with the SceneTest helpers, advance the
 * simulated engine frame by frame, and check camera, coin, boss, path, switch, pause and
 * animation-audio behaviour. Most tests start from BuildLevel. The Level it returns exposes the
 * camera, player rectangle, game world, checkpoint and sound manager that the assertions read.
 * Boss and Platform fill in the component fields a test needs before On activates the objects.
 * RunUntil keeps running frames until its predicate holds.
 */
using System.Collections.Generic;
using GAF.Core;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	[Fact]
	public void CameraFollowsThePlayerWithinTheLevelAndShowsTheCoinCount()
	{
		Level l = BuildLevel();
		Transform tr = l.cam.GetComponent<Transform>();
		// Half-height 180 sets the bounds: minx is the half-width (aspect × 180) and maxx mirrors
		// it from 2500. At a 16:9 aspect, minx ≈ 320 and maxx ≈ 2180, and maxy = 1000 − 180 = 820.
		Assert.Equal(180, l.unityCam.orthographicSize);
		Assert.Equal(l.unityCam.aspect * 180, l.cam.minx, 3);
		Assert.Equal(2500 - l.cam.minx, l.cam.maxx, 3);
		Assert.Equal(1000 - 180, l.cam.maxy);
		uiCoin coin = (uiCoin)Object.FindObjectOfType(typeof(uiCoin));
		Assert.Equal("3/10", coin.GetComponent<spritefont>().text);
		Assert.True(coin.spr.enabled);

		// Facing right, the camera settles about 50 units ahead of the player, near x 1050.
		Engine.Frames(100);
		Assert.InRange(tr.position.x, 1045, 1055);
		Assert.InRange(tr.position.y, 575, 585);
		// The parallax layer moves at half the camera's offset from 1000, so a camera at 1050 puts
		// the layer at 25.
		Assert.Equal((tr.position.x - 1000) * 0.5f, l.layer.position.x, 3);

		// Turning the player around moves the look-ahead to the other side, near x 950.
		l.plr.facing = -1;
		Engine.Frames(200);
		Assert.InRange(tr.position.x, 945, 955);
		// With the player at the left edge, the camera stops at minx instead of following past it.
		l.plrRect.x = 0;
		Engine.Frames(200);
		Assert.Equal(l.cam.minx, tr.position.x, 0);

		// Shake makes shake2d nonzero on the next frame, and it decays back to exactly zero within
		// 60 frames.
		l.cam.shake(3, 3);
		Engine.Frame();
		Assert.NotEqual(Vector2.zero, l.cam.shake2d);
		Engine.Frames(60);
		Assert.Equal(Vector2.zero, l.cam.shake2d);
	}

	[Fact]
	public void CameraHidesTheCoinCountWhenTheLevelHasNoCoins()
	{
		// A level with zero coins disables the coin counter sprite.
		BuildLevel(0, 0);
		Assert.False(((uiCoin)Object.FindObjectOfType(typeof(uiCoin))).spr.enabled);
	}

	[Fact]
	public void TriggerSetsTheCameraBoundsAndTheCheckpointKeepsThemForRespawn()
	{
		Level l = BuildLevel();
		GameObject t = Obj(1500, 500);
		Rect(t, 1500, 500);
		// A trigger that carries YMIN 100, YMAX 700 and ID 2 sits at x 1500, away from the player.
		Add<cameraSetTrigger>(t, c => { c.setYMIN = 100; c.setYMAX = 700; c.triggerID = 2; });
		On(t);
		Engine.Frames(2);
		// Before the player reaches the trigger, the checkpoint is current and the lower bound is
		// the default half-height, 180.
		Assert.Same(l.cp, l.gw.checkpointcurrent);
		Assert.Equal(180, l.cam.minyTarget);

		l.plrRect.x = 1500;
		Engine.Frames(60);
		Assert.Equal(2, l.cam.triggerID);
		// The bounds are inset by the half-height: 100 + 180 = 280 and 700 − 180 = 520. miny
		// reaches its target within 60 frames.
		Assert.Equal(280, l.cam.minyTarget);
		Assert.Equal(520, l.cam.maxyTarget);
		Assert.Equal(280, l.cam.miny);
		// The map's minimum row is YMIN divided by 25 and floored: 100 / 25 = 4.
		Assert.Equal(Mathf.FloorToInt(100 / 25f), l.gw.minYMAP);

		// Respawn values put the default bounds back (180 and 1000 − 180 = 820) and clear the
		// trigger ID.
		l.cam.SetToSpawnValues();
		Assert.Equal(180, l.cam.miny);
		Assert.Equal(820, l.cam.maxy);
		Assert.Equal(0, l.cam.triggerID);
	}

	[Fact]
	public void CameraLocksOnHoldsAndReturnsToThePlayer()
	{
		Level l = BuildLevel();
		Transform tr = l.cam.GetComponent<Transform>();
		GameObject target = Obj(600, 3000);
		// The lock target at y 3000 lies above the level, so y ends clamped at maxy while x
		// reaches 600.
		l.cam.lockto(target.transform);
		Engine.Frames(200);
		Assert.Equal(600, tr.position.x, 0);
		Assert.Equal(l.cam.maxy, tr.position.y, 0);

		// While the camera holds, moving the player must not move it.
		l.cam.holdPosition();
		l.plrRect.x = 1500;
		Engine.Frames(20);
		Assert.Equal(600, tr.position.x, 0);

		l.cam.locktoPlayer();
		Engine.Frames(200);
		// Back on the player at x 1500, the camera is about 50 ahead in x and near y 500.
		Assert.InRange(tr.position.x, 1545, 1555);
		Assert.InRange(tr.position.y, 495, 505);
	}

	[Fact]
	public void CameraZoomOscillates()
	{
		GameObject g = Obj();
		Camera c = Add<Camera>(g, x => x.orthographicSize = 100);
		// Oscillation starts at angle π/2 with magnitude 1, and the test expects 100.9 after one
		// frame.
		Add<cameraosc>(g, x => { x.cam = c; x.angle = (float)System.Math.PI / 2; x.morphmag = 1; });
		On(g);
		Engine.Frame();
		Assert.Equal(100.9f, c.orthographicSize, 3);
	}

	[Fact]
	public void CannonSpawnerMakesAtMostTwoAFrameAtTheirPositions()
	{
		GameObject prefab = Obj();
		Add<cannon>(prefab);
		GameObject g = Obj();
		cannonspawner s = Add<cannonspawner>(g);
		On(g);
		Engine.Frame();
		// Three cannons are queued in one frame. Only the first two, in queue order, appear on the
		// next frame, and the third appears one frame later.
		for (int i = 1; i <= 3; i++) s.loadcannon(new Vector3(i * 10, 0, 0), prefab);
		Engine.Frame();
		Object[] made = Object.FindObjectsOfType(typeof(cannon));
		Assert.Equal(2, made.Length);
		Assert.Equal(10, ((cannon)made[0]).transform.position.x);
		Assert.Equal(20, ((cannon)made[1]).transform.position.x);
		Engine.Frame();
		Assert.Equal(30, ((cannon)Object.FindObjectsOfType(typeof(cannon))[2]).transform.position.x);
	}

	[Fact]
	public void LinkedChildrenGoWithTheirParent()
	{
		GameObject child = Obj();
		GameObject g = Obj();
		Add<childs>(g, c => c.childz = new[] { child });
		On(child, g);
		// Destroying the parent also removes the linked child by the next frame. Unity's == null
		// reports destroyed objects as null.
		Object.Destroy(g);
		Engine.Frame();
		Assert.True(g == null);
		Assert.True(child == null);
	}

	[Fact]
	public void CloudBossRisesAndDriftsLeft()
	{
		GameObject g = Obj(0, 0);
		cloudBossExit b = Add<cloudBossExit>(g, c => c.moveleft = true);
		On(g);
		// Before flyAway the boss does not move.
		Engine.Frames(10);
		Assert.Equal(Vector3.zero, g.transform.position);
		b.flyAway();
		Engine.Frames(600);
		// With moveleft set, the boss moves at speed 8 along 135 degrees, so it ends up left of
		// and above its start.
		Assert.Equal(8f, b.speed);
		Assert.Equal(135f, b.direction);
		Assert.True(g.transform.position.x < 0);
		Assert.True(g.transform.position.y > 0);
	}

	[Fact]
	public void CoinDropsBouncesSettlesAndHopsWhenItSpinsAgain()
	{
		GameObject g = Obj(0, 100);
		graphics gfx = Gfx(g, 20, new[] { "spin" }, new[] { 0 }, new[] { 19 });
		AudioSource drop = Add<AudioSource>(g);
		coinspinner c = Add<coinspinner>(g, x => { x.gfx = gfx; x.tr = g.transform; x.dropsound = drop; });
		On(g);
		Engine.Frame();
		// One frame in, the coin is already above 300, higher than its start at 100, and it then
		// falls back.
		Assert.True(g.transform.position.y > 300);
		float vy = c.vy;
		RunUntil(() =>
		{
			// At each bounce, where vy turns from negative to positive while airborne, volume is
			// min(0.72, 2·vy/10): vy 2 gives 0.4, and vy 5 or more is capped at 0.72.
			if (c.vy > 0 && vy < 0 && !c.grounded) Assert.Equal(Mathf.Min(0.72f, 2 * c.vy / 10), drop.volume, 4);
			vy = c.vy;
			return c.grounded;
		});
		Assert.True(drop.isPlaying);
		// Once grounded, the coin rests exactly at its starting height and the drop sound is
		// playing.
		Assert.Equal(100, g.transform.position.y);
		// When spinning resumes (state 0), the next frame lifts the coin above its rest height.
		RunUntil(() => !c.grounded);
		Assert.Equal(0, c.state);
		Engine.Frame();
		Assert.True(g.transform.position.y > 100);
	}

	[Fact]
	public void FactoryCutscenePansLeftAfterFrame181()
	{
		GameObject cam = Obj(-100, 0);
		GameObject g = Obj();
		GAFMovieClip clip = Add<GAFMovieClip>(g);
		Add<cutscene_fac>(g, c => c.camtr = cam.transform);
		On(cam, g);
		Engine.Frames(170);
		// The camera holds at −100 for the first 170 frames and has moved to −110 by frame 230.
		Assert.Equal(-100, cam.transform.position.x);
		Engine.Frames(60);
		Assert.Equal(-110, cam.transform.position.x);
	}

	[Fact]
	public void RecordSlowBendsPitchAndFadesOut()
	{
		GameObject g = Obj();
		AudioSource a = Add<AudioSource>(g);
		recordslow r = Add<recordslow>(g);
		On(g);
		Engine.Frame();
		// Bending to 0.5 brings the pitch to 0.5 and the volume to zero within 100 frames.
		r.bend(0.5f);
		Engine.Frames(100);
		Assert.Equal(0.5f, a.pitch, 3);
		Assert.Equal(0, a.volume);
	}

	/// <summary>
	/// Builds a boss at the same point as its collider, with intro frames 37–47 and hit frames
	/// 49–60. Each sound gets its own clip instance so that Same assertions can tell them apart.
	/// </summary>
	static enm_boss Boss(bool first, bool final, out AudioSource audio)
	{
		GameObject g = Obj(1200, 500);
		AudioSource a = audio = Add<AudioSource>(g);
		graphics gfx = Gfx(g, 0, new[] { "intro", "hit" }, new[] { 37, 49 }, new[] { 47, 60 });
		Rect(g, 1200, 500);
		GameObject pupil = Obj();
		enm_boss b = Add<enm_boss>(g, x =>
		{
			x.first = first;
			x.final = final;
			x.girlpupil = pupil.transform;
			x.pupilpositions = new Vector2[37];
			x.boss_slap = new AudioClip();
			x.boss_gulp = new AudioClip();
			x.boss_pop = new AudioClip();
			x.boss_hit = new AudioClip();
		});
		On(pupil, g);
		return b;
	}

	[Fact]
	public void BossIntroPlaysItsSoundsThenHandsControlBack()
	{
		Level l = BuildLevel();
		// The controller starts disabled so the test can check that the intro re-enables it.
		l.cont.enabled = false;
		enm_boss b = Boss(true, true, out AudioSource audio);
		List<(int, AudioClip)> heard = new List<(int, AudioClip)>();
		RunUntil(() =>
		{
			// A clip is recorded, with the animation frame, only when it differs from the last
			// recorded clip, so a clip that lasts several frames is listed once.
			if (audio.clip != null && (heard.Count == 0 || heard[heard.Count - 1].Item2 != audio.clip)) heard.Add((b.gfx.current_frame, audio.clip));
			return !b.first;
		});
		// The intro plays slap at frame 8, gulp at 24 and pop at 35, in that order, then returns
		// the camera to state 0 and gives the controller a 30-frame timer.
		Assert.Equal(new[] { (8, b.boss_slap), (24, b.boss_gulp), (35, b.boss_pop) }, heard);
		Assert.Equal(0, l.cam.state);
		Assert.True(l.cont.enabled);
		Assert.Equal(30, l.cont.timer);

		Engine.Reset();
		l = BuildLevel();
		// With the sound preference off, the same intro never starts the audio source.
		PlayerPrefs.SetInt("sound", 0);
		b = Boss(true, true, out audio);
		RunUntil(() => !b.first);
		Assert.False(audio.isPlaying);
	}

	[Fact]
	public void FinalBossHitByWaterfallFliesAwayAndTheLevelExits()
	{
		Level l = BuildLevel();
		enm_boss b = Boss(false, true, out AudioSource audio);
		GameObject water = Obj(1200, 500);
		// A waterfall collider placed exactly over the boss counts as a hit once the boss accepts
		// hits.
		Rect(water, 1200, 500).properties = collider2.WATERFALL;
		On(water);
		RunUntil(() => b.state == 1);
		Assert.Same(b.boss_hit, audio.clip);
		RunUntil(() => b == null);
		// After the final boss is gone, the player's animation is in frames 8–11.
		Assert.InRange(l.plr.GetComponent<graphics>().current_frame, 8, 11);
	}

	[Fact]
	public void OtherBossIsRemovedThirtyFramesAfterTheCameraGoesBack()
	{
		Level l = BuildLevel();
		enm_boss b = Boss(false, false, out AudioSource audio);
		Engine.Frame();
		b.flyAway();
		// Waits until the boss's own animation has stopped, then until its counter runs out.
		RunUntil(() => b.state == 1 && !b.play);
		RunUntil(() => b.firstcounter <= 0);
		Assert.Equal(1, l.cam.state);
		// The camera is in state 1 when the counter expires. The boss is removed 30 frames later,
		// and the camera is back in state 0 by then.
		Assert.Equal(30, RunUntil(() => b == null));
		Assert.Equal(0, l.cam.state);
	}

	/// <summary>
	/// Builds a flat path along the given x nodes, with every y at zero and timer and cursor both
	/// 20. needsSwitch decides whether a switch must drive it.
	/// </summary>
	static path Platform(GameObject g, float[] nodes, bool needsSwitch)
	{
		Rect(g, 0, 0);
		Gfx(g, 1, new[] { "move" }, new[] { 0 }, new[] { 0 });
		AudioSource a = Add<AudioSource>(g);
		path p = Add<path>(g, x => { x.nodes_x = nodes; x.nodes_y = new float[nodes.Length]; x.timer = 20; x.cursor = 20; x.needsSwitch = needsSwitch; x.audio = a; });
		Add<movingplat>(g);
		return p;
	}

	[Fact]
	public void MovingPathWrapsAndShakesTheCameraWithTheCrushSound()
	{
		Level l = BuildLevel();
		GameObject g = Obj(0, 10);
		path p = Platform(g, new float[] { 0, 40 }, false);
		p.autoface = true;
		p.screenshakeonRepeat = true;
		Add<blindobj>(g, b => b.state = 1);
		On(g);
		// 40 units in 20 frames is 2 per frame. At the last node the path reverses, so vx is −2.
		Engine.Frames(20);
		Assert.Equal(40, p.hitRect.x);
		Assert.Equal(-2, p.vx);
		Assert.Equal(new Vector3(40, 10, 0), g.transform.position);
		Assert.True(g.transform.localScale.x > 0);
		Engine.Frames(20);
		// Back at node 0 the path wraps and turns again, which flips the sprite. Because
		// screenshakeonRepeat is set, it also shakes the camera and plays the crusher sound.
		Assert.Equal(0, p.nodecur);
		Assert.Equal(2, p.vx);
		Assert.True(g.transform.localScale.x < 0);
		Assert.True(l.cam.shake2d.y > 0);
		Assert.Same(l.sm.crusher, p.audio.clip);
		Assert.True(p.audio.isPlaying);
	}

	[Fact]
	public void FloorSwitchDrivesItsPathToTheEndAndBack()
	{
		Level l = BuildLevel();
		GameObject s = Obj(300, 500);
		Rect(s, 300, 500);
		Gfx(s, 2, new[] { "off", "on" }, new[] { 0, 1 }, new[] { 0, 1 });
		AudioSource audio = Add<AudioSource>(s);
		objSwitch sw = Add<objSwitch>(s, x => { x.onsound = new AudioClip(); x.offsound = new AudioClip(); });
		GameObject g = Obj();
		path p = Platform(g, new float[] { 0, 40, 80 }, true);
		switchTarget st = Add<switchTarget>(g, x => x.floorswitch = sw);
		On(s, g);
		// Unpressed, a path that needs a switch stays at its first node.
		Engine.Frames(5);
		Assert.False(st.switchPressed);
		Assert.Equal(0, p.hitRect.x);

		l.plrRect.x = 300;
		Engine.Frame();
		Assert.True(st.switchPressed);
		Assert.Equal(1, sw.gfx.current_frame);
		Assert.Same(sw.onsound, audio.clip);
		// The sound is stopped by hand to show that it is not restarted while the platform
		// travels.
		audio.Stop();
		Engine.Frames(50);
		Assert.False(audio.isPlaying);
		// While pressed, the path runs to its last node, 80, within 50 frames.
		Assert.Equal(80, p.hitRect.x);

		l.plrRect.x = 1000;
		Engine.Frame();
		// Stepping off shows the off frame, plays the off sound and sends the path back to 0.
		Assert.False(st.switchPressed);
		Assert.Equal(0, sw.gfx.current_frame);
		Assert.Same(sw.offsound, audio.clip);
		Engine.Frames(50);
		Assert.Equal(0, p.hitRect.x);
	}

	[Fact]
	public void OneShotAnimationIsDestroyedAfterPlayingOnce()
	{
		GameObject g = Obj();
		Gfx(g, 6, new[] { "play" }, new[] { 0 }, new[] { 5 });
		Add<one_shot>(g);
		On(g);
		// The object is still alive after 4 frames and destroyed by frame 10, once the animation
		// has played through.
		Engine.Frames(4);
		Assert.False(g == null);
		Engine.Frames(6);
		Assert.True(g == null);
	}

	[Fact]
	public void PauseDisablesEveryPausableComponentAndUnpauseEnablesThem()
	{
		GameObject g = Obj();
		Rect(g, 0, 0);
		Behaviour[] parts =
		{
			Add<path>(g, x => { x.nodes_x = new float[] { 0, 40 }; x.nodes_y = new float[2]; x.timer = 20; x.cursor = 20; }),
			Add<enm_flying>(g), Add<enm_walking>(g), Add<Player>(g), Gfx(g, 1, new[] { "a" }, new[] { 0 }, new[] { 0 }),
			Add<controller>(g), Add<cannon>(g), Add<cloudspewer>(g),
		};
		GameObject w = Obj();
		gameWorld gw = Add<gameWorld>(w);
		On(g, w);
		Engine.Frame();
		gw.pauseall();
		// Pausing disables every listed component, and the collider stops moving during the 5
		// frames checked.
		Assert.All(parts, b => Assert.False(b.enabled));
		float x0 = g.GetComponent<collider2>().x;
		Engine.Frames(5);
		Assert.Equal(x0, g.GetComponent<collider2>().x);
		gw.unpauseall();
		Assert.All(parts, b => Assert.True(b.enabled));
	}

	[Fact]
	public void AnimationsPlayTheirAudioCuesAtTheirFrames()
	{
		GameObject f = Obj();
		GAFMovieClip fclip = Add<GAFMovieClip>(f);
		AudioSource fa = Add<AudioSource>(f);
		awesumefailAudio fail = Add<awesumefailAudio>(f, x => { x.audio = fa; x.audioswitches = new bool[2]; x.bubbleupsound = new AudioClip(); x.bubbledownsound = new AudioClip(); });
		On(f);
		RunUntil(() => fa.clip != null);
		// The fail clip plays bubble-up at frame 58 and bubble-down at frame 169.
		Assert.Equal(58u, fclip.currentFrameNumber);
		Assert.Same(fail.bubbleupsound, fa.clip);
		RunUntil(() => fa.clip == fail.bubbledownsound);
		Assert.Equal(169u, fclip.currentFrameNumber);

		GameObject s = Obj();
		GAFMovieClip sclip = Add<GAFMovieClip>(s);
		AudioSource sa = Add<AudioSource>(s);
		awesumesuccessAutomation success = Add<awesumesuccessAutomation>(s, x => { x.audio = sa; x.audioswitches = new bool[3]; x.cashsound = new AudioClip(); x.ralnozosound = new AudioClip(); x.blinksound = new AudioClip(); });
		On(s);
		// Jumping to frame 300 plays cash, ralnozo and blink on three successive frames.
		sclip.gotoAndPlay(300);
		Engine.Frame();
		Assert.Same(success.cashsound, sa.clip);
		Engine.Frame();
		Assert.Same(success.ralnozosound, sa.clip);
		Engine.Frame();
		Assert.Same(success.blinksound, sa.clip);

		GameObject b = Obj();
		AudioSource bossmusic = Add<AudioSource>(b);
		GameObject button = Obj();
		Add<SpriteRenderer>(button).enabled = false;
		uiButton ub = Add<uiButton>(button);
		uicontroller uic = Add<uicontroller>(b, x => { x.buttons = new[] { ub }; x.active = false; });
		GameObject e = Obj();
		GAFMovieClip eclip = Add<GAFMovieClip>(e);
		AudioSource own = Add<AudioSource>(e);
		endgameUIautomation end = Add<endgameUIautomation>(e, x => { x.audio = bossmusic; x.uic = uic; x.popsound = new AudioClip(); });
		On(button, b, e);
		bossmusic.Play();
		RunUntil(() => eclip.currentFrameNumber >= 350);
		// By frame 350 the boss music source has switched to the pop sound at full volume. The
		// endgame object's own source starts by frame 560.
		Assert.Same(end.popsound, bossmusic.clip);
		Assert.Equal(1, bossmusic.volume);
		Assert.False(own.isPlaying);
		RunUntil(() => eclip.currentFrameNumber >= 560);
		Assert.True(own.isPlaying);
		Assert.False(uic.active);
		RunUntil(() => eclip.currentFrameNumber >= 1080);
		// The UI stays inactive until frame 1080, then turns on and shows its button.
		Assert.True(uic.active);
		Assert.True(ub.spr.enabled);
	}

	[Fact]
	public void ErrorPathsTheLevelCodeChecks()
	{
		// A hit before the boss's begintimer runs out is ignored.
		BuildLevel();
		enm_boss b = Boss(false, true, out AudioSource audio);
		GameObject water = Obj(1200, 500);
		Rect(water, 1200, 500).properties = collider2.WATERFALL;
		On(water);
		// For the first 55 frames an overlapping waterfall neither changes state nor plays a
		// sound. By frame 65 the hit registers.
		Engine.Frames(55);
		Assert.Equal(0, b.state);
		Assert.False(audio.isPlaying);
		Engine.Frames(10);
		Assert.Equal(1, b.state);

		// A path with one node keeps the velocity it was given.
		GameObject g = Obj();
		path p = Platform(g, new float[] { 5 }, false);
		p.vx = 3;
		On(g);
		Engine.Frame();
		// With a single node there is nowhere to travel, so vx is left at 3.
		Assert.Equal(3, p.vx);
	}
}
