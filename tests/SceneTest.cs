/*
 * Gives every test the state of a fresh launch: no scene, no saves, default time and input, and
 * the scripts' statics at their start values. xUnit builds a new instance for each test, so the
 * constructor reset runs before every test. Parallel runs are switched off because all tests share
 * these statics and the one Host scene. The helpers build a level past the control board and read
 * traffic, label text and body paint from the running scene.
 */
using MadLevelManager;
using StartApp;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh launch: no scene, no save, the scripts' statics reset.</summary>
public abstract class SceneTest {
	protected SceneTest() {
		Host.Unload();
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
		// Frames last 0.02 s unless a test sets 1 s; JobTests' expected wheel turn uses the same
		// 0.02.
		Time.unscaledDeltaTime = 0.02f;
		Input.held.Clear();
		Input.released.Clear();
		StartAppWrapper.onBackPressed("test");
		// Statics return to their first-launch values: Level 1, day mode, control mode 1, no
		// language chosen, and every change, end and shake flag off.
		MadLevel.currentLevelName = "Level 1";
		SpeedAndDistanceAndScore.lvl_current = 0;
		Menu.selected_lang = 0;
		SelectControlMode.control_mode = 1;
		GameControlsNew.end_game_state = false;
		GameControlsNew.complete_game = false;
		GameModes.game_mode = GameModes.GameMode.DayMode;
		CarDirectFollow.do_shake = false;
		Garage.current_car = 1;
		RandomColorTrafficCar.change_color = false;
		SpoilerSystem.change_spoiler = false;
		SpoilerLabel.change = false;
		SpoilerLock.change = false;
		BuySpoiler.buyed_spoiler = 0;
	}

	/// <summary>A level past the first game's control board, after its first frame.</summary>
	protected static SpeedAndDistanceAndScore Level(float finish_z = 100000) {
		// Saving first_select_control skips the control board and its stopped time. The default
		// finish at z 100000 stays out of reach unless a test moves the car there or triggers
		// Finish.
		PlayerPrefs.SetInt("first_select_control", 1);
		SpeedAndDistanceAndScore car = Scenes.LevelScene(finish_z);
		Host.Frame();
		return car;
	}

	protected static TrafficAndRoad Traffic() {
		return GameObject.Find("Traffic").GetComponent<TrafficAndRoad>();
	}

	protected static string Text(GameObject g) {
		return g.GetComponent<UILabel>().text;
	}

	protected static Color Paint(string body) {
		// Reads _Color from the named body's first material.
		return GameObject.Find(body).renderer.materials[0].GetColor("_Color");
	}
}
