using UnityEngine;

public class GameControlsNew : MonoBehaviour {

	/// <summary>
	/// Raised when a run ends, won or lost; complete_game tells which.
	/// </summary>
	public static bool end_game_state=false;
	public static bool complete_game=false;
}
