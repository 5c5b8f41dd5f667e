/*
 * Drives the example's menu, garage and level scenes through the test host, one test per
 * player-facing job, and checks the saved prefs, widget states and scene objects each job leaves
 * behind. Every test starts from the reset in SceneTest's constructor, builds a scene through
 * Scenes, advances it with Host.Frame or Host.Frames, and feeds it clicks, keys, drags or position
 * changes before reading the result. Most level tests go through SceneTest.Level, which skips the
 * first-game control board. The first-game test builds its level directly, so it sees that board
 * and sets its own finish.
 */
using System.Linq;
using MadLevelManager;
using StartApp;
using UnityEngine;
using Xunit;

/// <summary>One test a job, through the example's scenes.</summary>
public class JobTests : SceneTest {

	[Fact]
	public void MenuShowsTheLanguagePanelFirstAndQuitsOnEscape() {
		// The quitting event is static, so the counting handler is detached right after the key
		// press and before the asserts; a failing assert therefore cannot leave it attached for
		// later tests.
		int quits = 0;
		System.Action quit = () => quits++;
		Application.quitting += quit;
		// A saved music flag of 1 leaves musicState false once the menu runs. With no language
		// saved, the language panel is shown and the level map stays hidden.
		PlayerPrefs.SetInt("music", 1);
		Menu menu = Scenes.MenuScene();
		Host.Frame();
		Host.Key(KeyCode.Escape, true);
		Application.quitting -= quit;
		Assert.False(Menu.musicState);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.True(menu.lang_panel.activeSelf);
		Assert.False(menu.mad_level.activeSelf);
		Assert.Equal(1, quits);
	}

	[Fact]
	public void ControlModeButtonShowsTheSavedModeAndSavesAClick() {
		// Saved mode 2 lights Btn_Steering green and greys Btn_Sensor. A click on Btn_Touch saves
		// 3 and moves the green to that button.
		PlayerPrefs.SetInt("control_mode", 2);
		Scenes.MenuScene();
		Host.Frame();
		Assert.Equal(Scenes.green, GameObject.Find("Btn_Steering").GetComponent<UIWidget>().color);
		Assert.Equal(Scenes.gray, GameObject.Find("Btn_Sensor").GetComponent<UIWidget>().color);
		Host.Click("Btn_Touch");
		Assert.Equal(3, PlayerPrefs.GetInt("control_mode"));
		Assert.Equal(Scenes.green, GameObject.Find("Btn_Touch").GetComponent<UIWidget>().color);
		Assert.Equal(Scenes.gray, GameObject.Find("Btn_Steering").GetComponent<UIWidget>().color);
	}

	[Fact]
	public void BackQuitsUnlessAnOpenAdTakesThePress() {
		int quits = 0;
		System.Action quit = () => quits++;
		Application.quitting += quit;
		Scenes.MenuScene();
		Host.Frame();
		StartAppWrapper.showAd();
		Host.Key(KeyCode.Escape, false);
		Assert.Equal(0, quits);
		Host.Key(KeyCode.Escape, false);
		Application.quitting -= quit;
		Assert.Equal(1, quits);
	}

	[Fact]
	public void CarPaintIsTheSavedColourOrTheInspectorOne() {
		// With nothing saved, the body keeps its inspector red. Once cg_1 holds 0.5 the paint
		// becomes (0, 0.5, 0, 0), so channels without a saved value, alpha included, read as 0.
		Level();
		Assert.Equal(Scenes.red, Paint("BBody_1"));
		Host.Unload();
		PlayerPrefs.SetFloat("cg_1", 0.5f);
		Level();
		Assert.Equal(new Color(0f, 0.5f, 0f, 0f), Paint("BBody_1"));
	}

	[Fact]
	public void LevelCarShowsOnlyTheSavedSpoiler() {
		// Of the objects tagged Car1Spoilers, only the one named for the saved index 2 stays
		// active.
		PlayerPrefs.SetInt("selected_spoiler_car_1_", 2);
		Level();
		Assert.Equal(new[] { "Spoiler_2" }, GameObject.all.Where(g => g.tag == "Car1Spoilers" && g.activeSelf).Select(g => g.name));
	}

	[Fact]
	public void GarageFitsAnOwnedSpoilerAndIgnoresAnUnownedOne() {
		// Spoiler 1 is the saved pick and spoiler 2 is owned, so spoilers index 1 is active first.
		// A click on unowned spoiler 3 leaves the pick at 1, while a click on owned spoiler 2
		// saves 2 and activates index 2 instead.
		PlayerPrefs.SetInt("selected_spoiler_car_1_", 1);
		PlayerPrefs.SetInt("spoiler_2", 1);
		SpoilerSystem car = Scenes.GarageScene();
		Host.Frame();
		Assert.Equal(new[] { false, true, false, false }, car.spoilers.Select(s => s.activeSelf));
		Host.Click("Btn_Spoiler_3");
		Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("selected_spoiler_car_1_"));
		Host.Click("Btn_Spoiler_2");
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("selected_spoiler_car_1_"));
		Assert.Equal(new[] { false, false, true, false }, car.spoilers.Select(s => s.activeSelf));
	}

	[Fact]
	public void ShopSellsASpoilerForSavedCashOnlyWhenItCovers() {
		// 200 cash covers spoiler 1's price of 150, leaving 50, clearing its price label and
		// hiding its lock. Spoiler 2 costs 300, more than the 50 left, so cash, ownership, label
		// and lock all stay as they were.
		PlayerPrefs.SetInt("cash", 200);
		Scenes.GarageScene();
		Host.Frame();
		Assert.Equal("150 $", Text(GameObject.Find("Lbl_Spoiler_1")));
		GameObject lock1 = GameObject.Find("Lock_Spoiler_1");
		Host.Click("Btn_Spoiler_1");
		Host.Frame();
		Assert.Equal(50, PlayerPrefs.GetInt("cash"));
		Assert.Equal(1, PlayerPrefs.GetInt("spoiler_1"));
		Assert.Equal("", Text(GameObject.Find("Lbl_Spoiler_1")));
		Assert.False(lock1.activeSelf);
		Host.Click("Btn_Spoiler_2");
		Host.Frame();
		Assert.Equal(50, PlayerPrefs.GetInt("cash"));
		Assert.Equal(0, PlayerPrefs.GetInt("spoiler_2"));
		Assert.Equal("300 $", Text(GameObject.Find("Lbl_Spoiler_2")));
		Assert.True(GameObject.Find("Lock_Spoiler_2").activeSelf);
	}

	[Fact]
	public void OrbitCameraStartsAtItsDistanceAndTurnsWithADragClampedInPitch() {
		// The camera sits 7 from the car before and after the drag. The vertical drag of -100
		// pushes pitch past its limit and is held at 80 degrees, while the small horizontal drag
		// gives a yaw of 1.68.
		SpeedAndDistanceAndScore car = Level();
		Transform camera = GameObject.Find("Main Camera").transform;
		Assert.Equal(7f, (camera.position - car.transform.position).magnitude, 3);
		Host.Drag(0.1f, -100f);
		Assert.Equal(80f, camera.eulerAngles.x, 2);
		Assert.Equal(1.68f, camera.eulerAngles.y, 2);
		Assert.Equal(7f, (camera.position - car.transform.position).magnitude, 3);
	}

	[Fact]
	public void TrafficCarIsRepaintedFromItsListOnANewWave() {
		SpeedAndDistanceAndScore car = Level();
		// Moving the car to z 10 brings a new traffic wave, after which the first traffic body
		// carries one of the colours in Scenes.trafficColors.
		car.transform.position = new Vector3(0, 0, 10);
		Host.Frame();
		Assert.Contains(Paint("TrafficBody_0"), Scenes.trafficColors);
	}

	[Fact]
	public void PlayerWheelsSpinByRpmAndTheFrontOnesSteerByTheInput() {
		SpeedAndDistanceAndScore car = Level();
		// The input object's position carries the control values: x 15 turns the first wheel to 15
		// degrees about z, and y -10 shows on the second wheel as 350, the same angle wrapped into
		// 0 to 360. The third wheel turns rpm / 60 revolutions a second, times 360 degrees, times
		// the 0.02 s frame.
		GameObject.Find("CsharpToJs_input_values").transform.position = new Vector3(15, -10, 0);
		Host.Drive(car, 10, 1);
		RotateCarWheels wheels = car.GetComponent<RotateCarWheels>();
		Assert.Equal(15f, wheels.w1.localEulerAngles.z, 3);
		Assert.Equal(350f, wheels.w2.localEulerAngles.z, 3);
		Assert.Equal(wheels.wc.rpm / 60 * 360 * 0.02f, wheels.w3.localEulerAngles.x, 3);
	}

	[Fact]
	public void TrafficWheelsTurnThreeDegreesAFrameAndWrap() {
		Level();
		// After the level's first frame the wheel has turned -3 degrees, read back as 357. 119
		// more frames make 120 steps of 3, a whole 360, so the angle returns to 0.
		Transform wheel = GameObject.Find("TrafficWheel_0_0").transform;
		Assert.Equal(357f, wheel.localEulerAngles.x, 3);
		Host.Frames(119);
		Assert.Equal(0f, wheel.localEulerAngles.x % 360, 3);
	}

	[Fact]
	public void RoadSegmentsLeapfrogAheadOfTheCar() {
		SpeedAndDistanceAndScore car = Level();
		TrafficAndRoad road = Traffic();
		// With the car at z 101 the grass segments swap order: the second stays at 136.4 and the
		// first jumps ahead of it to 272.8, twice that distance.
		car.transform.position = new Vector3(0, 0, 101);
		Host.Frame();
		Assert.Equal(272.8f, road.road_grass_1.transform.position.z, 3);
		Assert.Equal(136.4f, road.road_grass_2.transform.position.z, 3);
	}

	[Fact]
	public void FirstGameWaitsForAModeThenAFinishInTimeGivesStarsAndCash() {
		// Without first_select_control saved, the first game shows the control board with time
		// almost stopped until a mode is picked; the click restores a time scale of 1.
		PlayerPrefs.SetInt("cash", 10);
		SpeedAndDistanceAndScore car = Scenes.LevelScene(300);
		Host.Frame();
		Assert.True(car.control_board.activeSelf);
		Assert.True(Time.timeScale < 0.001f);
		Host.Click("Btn_Steering");
		Assert.Equal(1f, Time.timeScale);
		// Finishing the run to z 300 in time shows eg_star1, the three-star result, as the saved
		// star_3 flag confirms. It also adds 200 to the 10 cash for 210, marks Level 1 completed
		// and shows the banner.
		Host.Drive(car, 50, 320);
		Assert.Equal("400 KMH", Text(car.lbl_speed));
		Assert.True(car.eg_star1.activeSelf);
		Assert.True(car.btn_next.activeSelf);
		Assert.Equal(210, PlayerPrefs.GetInt("cash"));
		Assert.True(MadLevelProfile.IsCompleted("Level 1"));
		Assert.True(MadLevelProfile.GetLevelBoolean("Level 1", "star_3"));
		Assert.True(StartAppWrapper.bannerShown);
	}

	[Fact]
	public void ColourRampEffectSetsTheRampOnItsMaterial() {
		Level();
		GameObject camera = GameObject.Find("Main Camera");
		// Rendering passes the effect's ramp texture to its material as _RampTex, checked as the
		// very same object.
		camera.GetComponent<Camera>().Render();
		ColorCorrectionEffect effect = camera.GetComponent<ColorCorrectionEffect>();
		Assert.Same(effect.textureRamp, effect.material.GetTexture("_RampTex"));
	}

	[Fact]
	public void EdgeEffectSetsTheSquaredThresholdOnItsMaterial() {
		Level();
		GameObject camera = GameObject.Find("Main Camera");
		// The threshold of 0.3 reaches the material squared, as 0.09 in _Treshold.
		camera.GetComponent<EdgeDetectEffect>().threshold = 0.3f;
		camera.GetComponent<Camera>().Render();
		Assert.Equal(0.09f, camera.GetComponent<EdgeDetectEffect>().material.GetFloat("_Treshold"), 5);
	}
}
