/*
 * Keeps the game mode in one static field, DayMode until set.
 */
using UnityEngine;

public class GameModes : MonoBehaviour {

	public enum GameMode {DayMode, NightMode};
	
	public static GameMode game_mode=GameMode.DayMode;
}
