// The three scenes, built in code under the names the scripts look up, with their Inspector values.
using System.Linq;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Program.Modes tests a button's color against this exact value to report green.
	/// </summary>
	public static readonly Color green = new Color(0f, 1f, 0f, 1f);
	public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f, 1f);
	public static readonly Color red = new Color(1f, 0f, 0f, 1f);
	public static readonly Color[] trafficColors = { new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 1f, 1f), new Color(1f, 1f, 0f, 1f) };
	/// <summary>
	/// Lane x positions, handed to TrafficAndRoad as cy_x.
	/// </summary>
	public static readonly float[] lanes = { -3.45f, -1.15f, 1.15f, 3.45f };

	/// <summary>
	/// Every object joins GameObject.all in its constructor, so creation order is the order in
	/// which Find searches and Host sends messages.
	/// </summary>
	public static GameObject Make(string name, GameObject parent = null, bool active = true) {
		GameObject g = new GameObject(name);
		if (parent != null) {
			g.transform.parent = parent.transform;
		}
		// An object made inactive, or placed under an inactive parent, gets no Awake, Start or
		// Update from Host, and Find cannot reach it until it is shown.
		g.SetActive(active);
		return g;
	}

	private static GameObject Label(string name, GameObject parent) {
		GameObject g = Make(name, parent);
		g.AddComponent<UILabel>();
		return g;
	}

	private static GameObject Painted(string name, GameObject parent) {
		GameObject g = Make(name, parent);
		// One material on a fresh shader gives scripts a materials[0] to paint.
		g.AddComponent<Renderer>().materials = new[] { new Material(new Shader()) };
		return g;
	}

	private static void ControlButtons(GameObject parent) {
		string[] names = { "Btn_Sensor", "Btn_Steering", "Btn_Touch" };
		for (int i = 0; i < 3; i++) {
			GameObject button = Make(names[i], parent);
			button.AddComponent<UIWidget>();
			SelectControlMode mode = button.AddComponent<SelectControlMode>();
			// Ids run from 1 to 3: Btn_Sensor is 1, Btn_Steering 2 and Btn_Touch 3.
			mode.control_mode_id = i + 1;
			mode.green = green;
			mode.gray = gray;
		}
	}

	public static Menu MenuScene() {
		// Made first, so in each frame Menu gets its messages before the buttons and the back
		// plug-in.
		Menu menu = Make("Menu").AddComponent<Menu>();
		GameObject settings = Make("Settings");
		menu.labels = new[] { "Lbl_MoreGames", "Lbl_Settings", "Lbl_Sound", "Lbl_Language", "Lbl_Controls" }
			.Select(n => Label(n, settings)).ToArray();
		menu.lang_panel = Make("lang_panel", null, false);
		menu.mad_level = Make("mad_level");
		ControlButtons(settings);
		Make("StartAppBackPlugin").AddComponent<StartAppBackPlugin>();
		return menu;
	}

	/// <summary>A level: the player's car at the origin, the road, traffic, the HUD and the end panel,
	/// and the camera with its effects. The level map sets lvl_current first.</summary>
	public static SpeedAndDistanceAndScore LevelScene(float finish_z) {
		// The car is made first, at the origin, so its scripts get each frame's messages before
		// the HUD, traffic and camera.
		GameObject car = Make("Car");
		car.AddComponent<Rigidbody>();
		Painted("BBody_1", car);
		// One spoiler object per price in Garage.requiredSpoiler, four in all, tagged so
		// Program.Spoiler can list them.
		for (int i = 0; i < Garage.requiredSpoiler.Length; i++) {
			Make("Spoiler_" + i, car).tag = "Car1Spoilers";
		}
		RotateCarWheels wheels = car.AddComponent<RotateCarWheels>();
		wheels.w1 = Make("Wheel_FL", car).transform;
		wheels.w2 = Make("Wheel_FR", car).transform;
		// The tires are children of the front wheels, but Transform does no parent math, so their
		// rotations stay separate from the wheels'.
		wheels.w1_t = Make("Tire_FL", wheels.w1.gameObject).transform;
		wheels.w2_t = Make("Tire_FR", wheels.w2.gameObject).transform;
		wheels.w3 = Make("Tire_RL", car).transform;
		wheels.w4 = Make("Tire_RR", car).transform;
		WheelCollider[] wc = Enumerable.Range(0, 4).Select(i => Make("WheelCollider_" + i, car).AddComponent<WheelCollider>()).ToArray();
		// RotateCarWheels gets only the first of the four colliders.
		wheels.wc = wc[0];
		car.AddComponent<ModifiedSettings>().currentColor = red;
		car.AddComponent<ModifiedSpoilerSettings>();

		SpeedAndDistanceAndScore s = car.AddComponent<SpeedAndDistanceAndScore>();
		s.wc1 = wc[0];
		s.wc2 = wc[1];
		s.wc3 = wc[2];
		s.wc4 = wc[3];
		GameObject hud = Make("HUD");
		s.lbl_speed = Label("lbl_speed", hud);
		s.lbl_damage = Label("lbl_damage", hud);
		s.lbl_text_speed = Label("lbl_text_speed", hud);
		s.lbl_text_damage = Label("lbl_text_damage", hud);
		s.lbl_text_time = Label("lbl_text_time", hud);
		s.lbl_time = Label("lbl_time", hud);
		s.lbl_bonus_points = Label("lbl_bonus_points", hud);
		s.pb_damage = Make("pb_damage", hud);
		s.pb_damage.AddComponent<UISlider>();
		s.pb_time = Make("pb_time", hud, false);
		s.pb_time.AddComponent<UISlider>();
		// The control board starts hidden and holds the mode buttons, so Host.Click finds
		// Btn_Steering only after a script shows the board.
		s.control_board = Make("ControlBoard", null, false);
		s.lbl_select_control = Label("lbl_select_control", s.control_board);
		ControlButtons(s.control_board);

		// The end panel and everything in it stay hidden until shown; the four stars and two
		// buttons also start inactive in themselves.
		s.endgame = Make("EndGame", null, false);
		Make("v_end_game", s.endgame);
		s.lbl_end_total = Label("lbl_end_total", s.endgame);
		s.lbl_end_t1 = Label("lbl_end_t1", s.endgame);
		s.lbl_end_t2 = Label("lbl_end_t2", s.endgame);
		s.lbl_end_t3 = Label("lbl_end_t3", s.endgame);
		s.lbl_next = Label("lbl_next", s.endgame);
		s.lbl_eg_gohome = Label("lbl_eg_gohome", s.endgame);
		s.lbl_eg_garage = Label("lbl_eg_garage", s.endgame);
		s.lbl_eg_tryagain = Label("lbl_eg_tryagain", s.endgame);
		s.eg_star1 = Make("eg_star1", s.endgame, false);
		s.eg_star2 = Make("eg_star2", s.endgame, false);
		s.eg_star3 = Make("eg_star3", s.endgame, false);
		s.eg_star4 = Make("eg_star4", s.endgame, false);
		s.btn_try_again = Make("btn_try_again", s.endgame, false);
		s.btn_next = Make("btn_next", s.endgame, false);
		// Instantiate copies the active flag, so copies of this inactive template start inactive
		// too.
		s.particle = Make("CrashParticle", null, false);
		s.levels = Enumerable.Range(0, 5).Select(i => Make("Level_" + i, null, false)).ToArray();

		foreach (string name in new[] { "Audio_Game_Loop", "Audio_End_Game", "Audio_Warning", "Audio_Crash", "Audio_Wind" }) {
			Make(name).AddComponent<AudioSource>();
		}
		// Found by name right after being made; Find returns the first active match.
		s.audio_crash_sound = GameObject.Find("Audio_Crash");
		s.audio_wind = GameObject.Find("Audio_Wind");
		Make("Directional light").AddComponent<Light>();
		Make("CsharpToJs_input_values");
		Make("road").AddComponent<Collider>();
		// Host.Drive compares the car's z with this object's z to decide when to send
		// OnTriggerEnter.
		Make("Finish").AddComponent<Collider>().transform.position = new Vector3(0, 0, finish_z);

		TrafficAndRoad traffic = Make("Traffic").AddComponent<TrafficAndRoad>();
		traffic.road_grass_1 = Make("road_grass_1");
		traffic.road_grass_2 = Make("road_grass_2");
		// The second grass road starts 136.4 ahead of the first, and the other road pieces start
		// at the origin.
		traffic.road_grass_2.transform.position = new Vector3(0, 0, 136.4f);
		traffic.road_sea_1 = Make("road_sea_1");
		traffic.road_sea_2 = Make("road_sea_2");
		traffic.road_sand_1 = Make("road_sand_1");
		traffic.road_sand_2 = Make("road_sand_2");
		traffic.cy_x = lanes;
		// Eight traffic cars, each with a "col_enemy" collider, four wheels and two hidden
		// signals; signal i belongs to car i.
		traffic.traffic_cars = new GameObject[8];
		traffic.cs_l = new GameObject[8];
		traffic.cs_r = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			GameObject t = traffic.traffic_cars[i] = Make("TrafficCar_" + i);
			t.AddComponent<Rigidbody>();
			Make("col_enemy", t).AddComponent<Collider>();
			RandomColorTrafficCar paint = t.AddComponent<RandomColorTrafficCar>();
			paint.bodys = new[] { Painted("TrafficBody_" + i, t) };
			// Body 0 is painted through its material index 0.
			paint.material_indis = new[] { 0 };
			paint.colors = trafficColors;
			for (int w = 0; w < 4; w++) {
				Make("TrafficWheel_" + i + "_" + w, t).AddComponent<RotateTrafficCarWheels>();
			}
			traffic.cs_l[i] = Make("Signal_L_" + i, t, false);
			traffic.cs_r[i] = Make("Signal_R_" + i, t, false);
		}

		GameObject camera = Make("Main Camera");
		camera.transform.eulerAngles = new Vector3(20, 0, 0);
		camera.AddComponent<Camera>();
		ColorCorrectionEffect ramp = camera.AddComponent<ColorCorrectionEffect>();
		ramp.shader = new Shader();
		ramp.textureRamp = new Texture();
		// Each effect's material is made from this shader the first time it is read.
		camera.AddComponent<EdgeDetectEffect>().shader = new Shader();
		camera.AddComponent<MouseOrbitImproved>().target = car.transform;
		return s;
	}

	/// <summary>The garage with car 1 and a button for each spoiler, its price label and its lock.</summary>
	public static SpoilerSystem GarageScene() {
		SpoilerSystem system = Make("Car1").AddComponent<SpoilerSystem>();
		int count = Garage.requiredSpoiler.Length;
		// Here the spoilers are plain children of Car1, with no tag.
		system.spoilers = Enumerable.Range(0, count).Select(i => Make("Spoiler_" + i, system.gameObject)).ToArray();
		for (int i = 0; i < count; i++) {
			GameObject button = Make("Btn_Spoiler_" + i);
			button.AddComponent<SelectSpoiler>().spoiler_id = i;
			// Both scripts sit on the same button, and messages reach components in the order they
			// were added, so SelectSpoiler's OnClick runs before BuySpoiler's on each click.
			button.AddComponent<BuySpoiler>().spoiler_id = i;
			GameObject label = Label("Lbl_Spoiler_" + i, button);
			label.AddComponent<SpoilerLabel>().spoiler_id = i;
			// The lock is a child of its button, and Program.Shop finds it through GameObject.all.
			Make("Lock_Spoiler_" + i, button).AddComponent<SpoilerLock>().spoiler_id = i;
		}
		return system;
	}
}
