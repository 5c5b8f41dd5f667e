// The start: plays the engine's part for the menu, a level, the garage and a second level, and
// prints what each scene shows after each step.
using System;
using System.Linq;
using MadLevelManager;
using StartApp;
using UnityEngine;

public static class Program {
	public static void Main() {
		// Application.Quit only raises this event and returns, so a quit prints this line and Main
		// goes on with the next scenes.
		Application.quitting += () => Console.WriteLine("   the game quits");

		Console.WriteLine("== Menu, first launch: no language saved");
		Menu menu = Scenes.MenuScene();
		// The first frame sends Awake and Start to every active object of the new scene, so the
		// state printed next is what those messages left.
		Host.Frame();
		Say("music on " + Menu.musicState + ", screen sleep " + Screen.sleepTimeout + ", lang_panel "
			+ Shown(menu.lang_panel) + ", mad_level " + Shown(menu.mad_level));
		Modes();
		Say("-- click Btn_Touch");
		Host.Click("Btn_Touch");
		Modes();
		Say("-- Escape held: Menu quits");
		// With held true, Key puts Escape in Input.held for exactly one frame. With false it goes
		// into Input.released, which Frame empties at its end, so each call is one frame of input.
		Host.Key(KeyCode.Escape, true);
		Say("-- Back released with no ad open: the Back plug-in quits");
		Host.Key(KeyCode.Escape, false);
		Say("-- an ad is shown (the one the plug-in loaded), Back released: the ad takes the press");
		// showAd opens an ad only if loadAd was called since the last one opened. onBackPressed
		// clears adOpen and reports whether it was set, which the two prints around this Back
		// release show.
		StartAppWrapper.showAd();
		Say("ad open " + StartAppWrapper.adOpen);
		Host.Key(KeyCode.Escape, false);
		Say("ad open " + StartAppWrapper.adOpen);

		Console.WriteLine("== Menu, language 2 saved");
		// Unload destroys every object and forgets which ones had Awake and Start. PlayerPrefs and
		// static fields live on, so the language saved next, the cash and the level flags reach
		// the later scenes.
		Host.Unload();
		PlayerPrefs.SetInt("lang", 2);
		menu = Scenes.MenuScene();
		Host.Frame();
		Say("labels: " + string.Join(", ", menu.labels.Select(Text)) + "; lang_panel " + Shown(menu.lang_panel));
		Modes();

		Console.WriteLine("== Level 1, the first game");
		Host.Unload();
		// The level index and name are set before the scene is built and before its first frame,
		// as the level map would leave them.
		SpeedAndDistanceAndScore.lvl_current = 0;
		MadLevel.currentLevelName = "Level 1";
		// 700 is the z of the Finish collider; the car starts at z 0.
		SpeedAndDistanceAndScore car = Scenes.LevelScene(700);
		Host.Frame();
		Say("control board " + Shown(car.control_board) + " (" + Text(car.lbl_select_control) + "), time scale " + Time.timeScale);
		Say("texts: " + Text(car.lbl_text_speed) + ", " + Text(car.lbl_text_time) + ", " + Text(car.lbl_text_damage)
			+ "; star times " + Text(car.lbl_end_t1) + ", " + Text(car.lbl_end_t2) + ", " + Text(car.lbl_end_t3));
		GameObject camera = GameObject.Find("Main Camera");
		Say("BBody_1 " + Body(), "spoiler shown: " + Spoiler(), "camera at " + camera.transform.position);
		Say("-- click Btn_Steering");
		Host.Click("Btn_Steering");
		Say("time scale " + Time.timeScale + ", saved control_mode " + PlayerPrefs.GetInt("control_mode"));
		Say("-- the camera renders a frame");
		// Render passes two new textures through OnRenderImage of each component on the camera
		// object, in the order they were added. Each effect's material read next is made from its
		// shader on first use.
		camera.GetComponent<Camera>().Render();
		Say("ramp material _RampTex set " + (camera.GetComponent<ColorCorrectionEffect>().material.GetTexture("_RampTex") != null)
			+ ", edge material _Treshold " + camera.GetComponent<EdgeDetectEffect>().material.GetFloat("_Treshold"));
		Say("-- steering 15 degrees, driving at 50 for 2 s");
		GameObject.Find("CsharpToJs_input_values").transform.position = new Vector3(15, 15, 0);
		// At time scale 1 a frame lasts 0.02 s, so 100 frames at speed 50 move the car 100 units
		// in z. Each wheel's rpm is 50 * 60 / (2π * 0.35), about 1364. A time scale of 0 would
		// keep the car still.
		Host.Drive(car, 50, 100);
		Road(car);
		Say("front wheels " + car.GetComponent<RotateCarWheels>().w1.localEulerAngles + ", tire " + GameObject.Find("Tire_FL").transform.localEulerAngles
			+ "; traffic wheel " + GameObject.Find("TrafficWheel_0_0").transform.localEulerAngles);
		Say("-- a finger drags the camera");
		// The touch lasts one frame, since Frame resets Input.touches to empty at its end.
		Host.Drag(0.5f, 1f);
		Say("camera at " + camera.transform.position + ", angles " + camera.transform.eulerAngles);
		Say("-- off the road for 1 s");
		// The road's Collider is passed as the message's argument, as a physics trigger exit would
		// pass it.
		Host.Trigger(car.gameObject, "OnTriggerExit", "road");
		Host.Drive(car, 50, 50);
		Say("penalty " + Text(car.lbl_damage) + ", warning playing " + GameObject.Find("Audio_Warning").audio.isPlaying);
		Say("-- back on the road for 1 s");
		Host.Trigger(car.gameObject, "OnTriggerEnter", "road");
		Host.Drive(car, 50, 50);
		Say("penalty " + Text(car.lbl_damage));
		Say("-- on to the finish at z 700");
		// If speed and time scale held, the 200 frames so far leave the car near z 200, and 510
		// more take it to about 710. Drive then sends OnTriggerEnter for "Finish" in the frame it
		// passes z 700.
		Host.Drive(car, 50, 510);
		Road(car);
		End(car);
		Say("Level 1 completed " + MadLevelProfile.IsCompleted("Level 1") + ", star_3 " + MadLevelProfile.GetLevelBoolean("Level 1", "star_3")
			+ ", banner " + StartAppWrapper.bannerShown + ", full-screen ad open " + StartAppWrapper.adOpen);

		Console.WriteLine("== Garage, car 1");
		Host.Unload();
		// PlayerPrefs carry the cash saved by the level into the garage.
		Scenes.GarageScene();
		Host.Frame();
		Shop();
		Say("-- click spoiler 1: bought");
		Host.Click("Btn_Spoiler_1");
		// Each click is followed by a frame, so scripts that act in Update on a purchase have run
		// before Shop prints.
		Host.Frame();
		Shop();
		Say("-- click spoiler 1 again: fitted");
		Host.Click("Btn_Spoiler_1");
		Host.Frame();
		Shop();
		Say("-- click spoiler 2, too dear: nothing changes");
		Host.Click("Btn_Spoiler_2");
		Host.Frame();
		Shop();

		Console.WriteLine("== Level 2, night mode, a car colour saved by the paint shop");
		Host.Unload();
		// The mode, level index and name are statics read as the scene starts, so they are set
		// before LevelScene.
		GameModes.game_mode = GameModes.GameMode.NightMode;
		SpeedAndDistanceAndScore.lvl_current = 1;
		MadLevel.currentLevelName = "Level 2";
		// These keys are saved with SetFloat, and GetInt on them gives its default, so only
		// GetFloat reads them back.
		PlayerPrefs.SetFloat("cb_1", 1f);
		PlayerPrefs.SetFloat("ca_1", 1f);
		car = Scenes.LevelScene(1000);
		Host.Frame();
		Say("control board " + Shown(car.control_board) + ", BBody_1 " + Body() + ", spoiler shown: " + Spoiler());
		Host.Drive(car, 50, 20);
		Road(car);
		Say("-- a crash into a traffic car");
		// Find returns the first active "col_enemy" in creation order, the one under TrafficCar_0
		// while that car is active.
		Host.Crash(car.gameObject, GameObject.Find("col_enemy"));
		Host.Frame();
		End(car);
		Say("camera shake " + CarDirectFollow.do_shake + ", crash sound " + GameObject.Find("Audio_Crash").audio.isPlaying
			+ ", particles " + GameObject.all.Count(g => g.name == "CrashParticle(Clone)"));
	}

	private static void Say(params string[] parts) {
		Console.WriteLine("   " + string.Join("; ", parts));
	}

	/// <summary>
	/// Uses activeInHierarchy, so a child of a hidden panel counts as hidden even when it is active
	/// itself.
	/// </summary>
	private static string Shown(GameObject g) {
		return g.activeInHierarchy ? "shown" : "hidden";
	}

	private static string Text(GameObject g) {
		// g must carry a UILabel; otherwise GetComponent gives null.
		return g.GetComponent<UILabel>().text;
	}

	private static void Modes() {
		// Color.Equals compares the four channels exactly, so any color other than Scenes.green,
		// Scenes.gray included, prints gray.
		Say(string.Join(", ", new[] { "Btn_Sensor", "Btn_Steering", "Btn_Touch" }.Select(n =>
			n + " " + (GameObject.Find(n).GetComponent<UIWidget>().color.Equals(Scenes.green) ? "green" : "gray"))));
	}

	private static string Body() {
		// Material.GetColor gives all zeros for a property never set, so RGBA(0.000, 0.000, 0.000,
		// 0.000) means no script painted the body.
		return GameObject.Find("BBody_1").renderer.materials[0].GetColor("_Color").ToString();
	}

	private static string Spoiler() {
		// Scans every object, hidden parents included, by tag and activeSelf, so it shows which
		// spoiler is switched on even where Find would not see it.
		return string.Join(", ", GameObject.all.Where(g => g.tag == "Car1Spoilers" && g.activeSelf).Select(g => g.name));
	}

	private static void Road(SpeedAndDistanceAndScore car) {
		TrafficAndRoad road = GameObject.Find("Traffic").GetComponent<TrafficAndRoad>();
		Say("car at " + car.transform.position + ", " + Text(car.lbl_speed) + ", " + Text(car.lbl_time) + ", world " + road.current_world
			+ ", grass road at z " + road.road_grass_1.transform.position.z + " and " + road.road_grass_2.transform.position.z
			+ ", sea road at z " + road.road_sea_1.transform.position.z + " and " + road.road_sea_2.transform.position.z);
		// Only traffic cars ahead of z 0 are listed, and a signal counts when its own active flag
		// is set.
		Say("traffic: " + string.Join(" ", road.traffic_cars.Where(t => t.transform.position.z > 0).Select(t => t.transform.position
			+ " v" + t.rigidbody.velocity.z.ToString("F1") + " " + t.GetComponent<RandomColorTrafficCar>().bodys[0].renderer.materials[0].GetColor("_Color")))
			+ "; signals on: " + string.Join(", ", road.cs_l.Concat(road.cs_r).Where(g => g.activeSelf).Select(g => g.name)));
	}

	private static void End(SpeedAndDistanceAndScore car) {
		string[] stars = { "3 stars", "2 stars", "1 star", "lost" };
		GameObject[] shown = { car.eg_star1, car.eg_star2, car.eg_star3, car.eg_star4 };
		// The first star object active in itself picks the text: eg_star1 gives "3 stars" and
		// eg_star4 gives "lost".
		Say("end panel " + Shown(car.endgame) + ": " + stars[Array.FindIndex(shown, g => g.activeSelf)] + ", " + Text(car.lbl_end_total)
			+ ", next " + Shown(car.btn_next) + ", try again " + Shown(car.btn_try_again) + ", saved cash " + PlayerPrefs.GetInt("cash"));
	}

	private static void Shop() {
		Say("cash " + PlayerPrefs.GetInt("cash") + ", car shows " + string.Join(", ", GameObject.Find("Car1").GetComponent<SpoilerSystem>().spoilers.Where(g => g.activeSelf).Select(g => g.name)));
		// The lock is looked up through GameObject.all because Find skips inactive objects, and a
		// hidden lock would give null.
		Say(string.Join(", ", Enumerable.Range(0, Garage.requiredSpoiler.Length).Select(i => "spoiler " + i + " label '"
			+ Text(GameObject.Find("Lbl_Spoiler_" + i)) + "' lock " + Shown(GameObject.all.First(g => g.name == "Lock_Spoiler_" + i)))));
	}
}
