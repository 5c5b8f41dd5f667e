using UnityEngine;

public class CarDirectFollow : MonoBehaviour {

	/// <summary>
	/// Raised on a crash so the following camera shakes.
	/// </summary>
	public static bool do_shake=false;
}
