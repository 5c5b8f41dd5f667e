/*
 * Checks the rules and branches the job tests rest on: star and cash thresholds, time running out,
 * the off-road penalty, crashes, language texts, out-of-range control modes, the angle clamp, the
 * world cycle, and traffic wave placement, speed and lane changes. Timed tests set
 * unscaledDeltaTime to 1 so that each Host.Frame stands for one second. Far-road tests move the
 * car to z 14000 through Wave, where traffic is placed near and dense. Tests that build a second
 * scene call Host.Unload first, since SceneTest's reset runs only once per test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : SceneTest {

	/// <summary>
	/// Restarts the level with one-second frames and triggers Finish after the given number of
	/// seconds: Level's own frame plus seconds - 1 more, then one frame for the end screen.
	/// Unloading first gives each call in a test a fresh scene, while PlayerPrefs, and with them
	/// cash, carry over between calls.
	/// </summary>
	private static SpeedAndDistanceAndScore FinishAfter(int seconds) {
		Host.Unload();
		Time.unscaledDeltaTime = 1f;
		SpeedAndDistanceAndScore car = Level();
		Host.Frames(seconds - 1);
		Host.Trigger(car.gameObject, "OnTriggerEnter", "Finish");
		Host.Frame();
		return car;
	}

	[Fact]
	public void StarsAndCashFollowTheTimeLeft() {
		// Finishing at 28, 29 and 34 seconds leaves 7, 6 and 1 seconds, which show eg_star1,
		// eg_star2 and eg_star3 and pay 232, 116 and 58, each half the one before, for 406 in all.
		// The end labels give each rank's latest finish: 35 - 7, 35 - 3 and 35.
		SpeedAndDistanceAndScore.lvl_current = 4;
		// Level 4 lasts 35 s: three stars from 7 s left, two from 3 s, one above 0 s; no language, no caption.
		SpeedAndDistanceAndScore car = FinishAfter(28);
		Assert.True(car.eg_star1.activeSelf);
		Assert.Equal("232$", Text(car.lbl_end_total));
		car = FinishAfter(29);
		Assert.True(car.eg_star2.activeSelf);
		Assert.Equal("116$", Text(car.lbl_end_total));
		car = FinishAfter(34);
		Assert.True(car.eg_star3.activeSelf);
		Assert.Equal("58$", Text(car.lbl_end_total));
		Assert.Equal(232 + 116 + 58, PlayerPrefs.GetInt("cash"));
		Assert.Equal(new[] { "28 S", "32 S", "35 S" }, new[] { car.lbl_end_t1, car.lbl_end_t2, car.lbl_end_t3 }.Select(Text));
	}

	[Fact]
	public void TimeRunningOutLosesTheRun() {
		// With one-second frames the run is still on after Level's frame and 18 more, 19 s in all.
		// The twentieth frame ends it as a loss: eg_star4 shows, try-again replaces next, the time
		// label reads 0 and no cash is paid.
		Time.unscaledDeltaTime = 1f;
		SpeedAndDistanceAndScore car = Level();
		Host.Frames(18);
		Assert.False(car.endgame.activeSelf);
		Host.Frame();
		Assert.True(car.eg_star4.activeSelf);
		Assert.True(car.btn_try_again.activeSelf);
		Assert.False(car.btn_next.activeSelf);
		Assert.Equal("0 S", Text(car.lbl_time));
		Assert.Equal(0, PlayerPrefs.GetInt("cash"));
	}

	[Fact]
	public void PenaltyFallsOffTheRoadRefillsOnItAndLosesAtZero() {
		SpeedAndDistanceAndScore car = Level();
		// Leaving the road starts the warning sound, and ten frames off it bring damage to 90.
		// Five frames with the car lifted to y 1 raise it to 97. Re-entering the road stops the
		// warning, and five more frames bring it into 99.7 to 101.4. Leaving again for 110 frames
		// drains it to zero or below, which loses the run.
		Host.Trigger(car.gameObject, "OnTriggerExit", "road");
		Assert.True(GameObject.Find("Audio_Warning").audio.isPlaying);
		Host.Frames(10);
		Assert.Equal(90f, car.damage, 2);
		car.transform.position = new Vector3(0, 1, 0);
		Host.Frames(5);
		Assert.Equal(97f, car.damage, 2);
		car.transform.position = Vector3.zero;
		Host.Trigger(car.gameObject, "OnTriggerEnter", "road");
		Assert.False(GameObject.Find("Audio_Warning").audio.isPlaying);
		Host.Frames(5);
		Assert.InRange(car.damage, 99.7f, 101.4f);
		Host.Trigger(car.gameObject, "OnTriggerExit", "road");
		Host.Frames(110);
		Assert.True(car.damage <= 0);
		Assert.True(car.eg_star4.activeSelf);
	}

	[Fact]
	public void CrashIntoTrafficLosesTheRunOtherCollisionsDoNot() {
		SpeedAndDistanceAndScore car = Level();
		// Hitting the road object changes nothing. Hitting col_enemy loses the run, sets
		// CarDirectFollow.do_shake, plays the crash sound and parents exactly one crash particle
		// clone to the car.
		Host.Crash(car.gameObject, GameObject.Find("road"));
		Host.Frame();
		Assert.False(car.endgame.activeSelf);
		Host.Crash(car.gameObject, GameObject.Find("col_enemy"));
		Host.Frame();
		Assert.True(car.eg_star4.activeSelf);
		Assert.True(CarDirectFollow.do_shake);
		Assert.True(GameObject.Find("Audio_Crash").audio.isPlaying);
		Assert.Same(car.transform, GameObject.all.Single(g => g.name == "CrashParticle(Clone)").transform.parent);
	}

	[Fact]
	public void MenuAndLevelTextsFollowTheChosenLanguage() {
		string[] menu = { "DIGER OYUNLAR", "MORE GAMES", "MAS JUEGOS" };
		string[] speed = { "HIZ", "SPEED", "VELOCIDAD" };
		string[] time = { "SURE", "TIME", "TIEMPO" };
		// Language codes 1 to 3 pick their expected strings at lang - 1. Each pass unloads, saves
		// the code and builds both scenes; with a language saved, the menu keeps its language
		// panel hidden.
		for (int lang = 1; lang <= 3; lang++) {
			Host.Unload();
			PlayerPrefs.SetInt("lang", lang);
			Menu m = Scenes.MenuScene();
			Host.Frame();
			Assert.Equal(menu[lang - 1], Text(m.labels[0]));
			Assert.False(m.lang_panel.activeSelf);
			SpeedAndDistanceAndScore car = Level();
			Assert.Equal(speed[lang - 1], Text(car.lbl_text_speed));
			Assert.Equal(time[lang - 1], Text(car.lbl_text_time));
		}
	}

	[Fact]
	public void SavedControlModeOutsideOneToThreeLeavesTheColours() {
		// Saved mode 4 matches none of the three buttons, so each one keeps plain white rather
		// than being set green or gray.
		PlayerPrefs.SetInt("control_mode", 4);
		Scenes.MenuScene();
		Host.Frame();
		Assert.All(new[] { "Btn_Sensor", "Btn_Steering", "Btn_Touch" },
			n => Assert.Equal(new Color(1f, 1f, 1f, 1f), GameObject.Find(n).GetComponent<UIWidget>().color));
	}

	[Fact]
	public void ClampAngleWrapsOneTurnThenClamps() {
		// -370 plus one turn is -10, and 400 less one turn is 40; both are inside the range. 100
		// and -30 need no wrap and are clamped to the limits 80 and -20.
		Assert.Equal(-10f, MouseOrbitImproved.ClampAngle(-370f, -20f, 80f), 3);
		Assert.Equal(40f, MouseOrbitImproved.ClampAngle(400f, -20f, 80f), 3);
		Assert.Equal(80f, MouseOrbitImproved.ClampAngle(100f, -20f, 80f));
		Assert.Equal(-20f, MouseOrbitImproved.ClampAngle(-30f, -20f, 80f));
	}

	[Fact]
	public void WorldsFollowGrassSeaSandGrass() {
		// Drives up to 250 steps and records current_world each time it changes, expecting grass,
		// sea, sand and grass again. On each change, the new world's first segment, picked from
		// pair by the world index, must already lie ahead of the car.
		SpeedAndDistanceAndScore car = Level();
		TrafficAndRoad road = Traffic();
		int[] worlds = { road.current_world };
		for (int i = 0; i < 250; i++) {
			Host.Drive(car, 500, 1);
			if (road.current_world != worlds.Last()) {
				worlds = worlds.Append(road.current_world).ToArray();
				GameObject[] pair = { road.road_grass_1, road.road_sea_1, road.road_sand_1 };
				Assert.True(pair[road.current_world].transform.position.z > car.transform.position.z);
			}
		}
		Assert.Equal(new[] { 0, 1, 2, 0 }, worlds);
	}

	/// <summary>Far along the road, where waves are dense and near: z 14000.</summary>
	private static TrafficAndRoad Wave(SpeedAndDistanceAndScore car) {
		// One frame at the new position lets the traffic react before the wave is read.
		car.transform.position = new Vector3(0, 0, 14000);
		Host.Frame();
		return Traffic();
	}

	[Fact]
	public void NewWaveWaitsAheadInTheFourLanesAndDrivesOffWhenNeared() {
		SpeedAndDistanceAndScore car = Level();
		TrafficAndRoad road = Wave(car);
		// Cars with z above 0 are the ones this wave placed; each stands in one of Scenes.lanes,
		// still and turned to 180 degrees.
		GameObject[] placed = road.traffic_cars.Where(t => t.transform.position.z > 0).ToArray();
		Assert.NotEmpty(placed);
		foreach (GameObject t in placed) {
			Assert.Contains(t.transform.position.x, Scenes.lanes);
			// Spawn line 70 - 14 ahead, near slots up to 20 past it, far ones up to 35 behind those.
			Assert.InRange(t.transform.position.z, 14056f, 14111f);
			Assert.Equal(0f, t.rigidbody.velocity.z);
			Assert.Equal(180f, t.transform.eulerAngles.y, 2);
		}
		// Bringing the car to 40 short of the first placed car sets that car moving forward at
		// between 700/60 and 1199/60.
		car.transform.position = new Vector3(0, 0, placed[0].transform.position.z - 40);
		Host.Frame();
		Assert.InRange(placed[0].rigidbody.velocity.z, 700 / 60f, 1199 / 60f);
		// It gets more than 245 ahead while the player stands: one new wave, which then stays.
		placed[0].transform.position = new Vector3(placed[0].transform.position.x, 0, car.transform.position.z + 300);
		Host.Frame();
		// Positions above z 1000 belong to the new wave, and ten more frames must leave every one
		// of them where it was.
		Vector3[] wave = road.traffic_cars.Select(t => t.transform.position).Where(p => p.z > 1000).ToArray();
		Host.Frames(10);
		Assert.Equal(wave, road.traffic_cars.Select(t => t.transform.position).Where(p => p.z > 1000));
	}

	[Fact]
	public void NightWaveSendsLanesZeroAndOneOncoming() {
		// In night mode, cars placed left of x 0 drive towards the player, with a z speed between
		// -1105/60 and -400/60 and a yaw of 0. The rest wait, still and turned to 180.
		GameModes.game_mode = GameModes.GameMode.NightMode;
		SpeedAndDistanceAndScore car = Level();
		foreach (GameObject t in Wave(car).traffic_cars.Where(t => t.transform.position.z > 0)) {
			if (t.transform.position.x < 0) {
				Assert.InRange(t.rigidbody.velocity.z, -(1000 + 35 * 3) / 60f, -400 / 60f);
				Assert.Equal(0f, t.transform.eulerAngles.y, 2);
			} else {
				Assert.Equal(0f, t.rigidbody.velocity.z);
				Assert.Equal(180f, t.transform.eulerAngles.y, 2);
			}
		}
	}

	[Fact]
	public void LaneChangeBlinksTheSignalOnItsSideAndEndsAfterOneLane() {
		SpeedAndDistanceAndScore car = Level();
		TrafficAndRoad road = Wave(car);
		// The wave's cars lined up in lane 1, 20 apart, so none blocks another's change.
		GameObject[] placed = road.traffic_cars.Where(t => t.transform.position.z > 0).ToArray();
		for (int k = 0; k < placed.Length; k++) {
			placed[k].transform.position = new Vector3(Scenes.lanes[1], 0, 14060 + 20 * k);
		}
		// Frames run, up to 1500, until some traffic car shows a signal in cs_l or cs_r. f is that
		// car's index, which traffic_cars and both signal arrays share.
		int f = -1;
		for (int i = 0; i < 1500 && f < 0; i++) {
			Host.Frame();
			f = Array.FindIndex(road.cs_l, s => s.activeSelf);
			f = f >= 0 ? f : Array.FindIndex(road.cs_r, s => s.activeSelf);
		}
		Assert.True(f >= 0);
		GameObject signal = road.cs_l[f].activeSelf ? road.cs_l[f] : road.cs_r[f];
		// side is +1 for the right signal and -1 for the left, so the x shift checked below is
		// measured towards the signal.
		float side = signal == road.cs_r[f] ? 1 : -1;
		float x = road.traffic_cars[f].transform.position.x;
		// Over 400 frames the signal must toggle 20 to 23 times, then both signals are off and the
		// car has moved 2.1 to 2.3 towards that side.
		int toggles = 0;
		bool on = true;
		for (int i = 0; i < 400; i++) {
			Host.Frame();
			if (signal.activeSelf != on) {
				on = signal.activeSelf;
				toggles++;
			}
		}
		Assert.InRange(toggles, 20, 23);
		Assert.False(road.cs_l[f].activeSelf || road.cs_r[f].activeSelf);
		Assert.InRange((road.traffic_cars[f].transform.position.x - x) * side, 2.1f, 2.3f);
	}
}
