using UnityEngine;

public class Garage : MonoBehaviour {

	/// <summary>
	/// Cars are numbered from 1, as in "Car1" and "BBody_1".
	/// </summary>
	public static int selected_car=1;
	public static int current_car=1;
	
	/// <summary>
	/// Price in saved "cash" of each spoiler, indexed by spoiler id; spoiler 0 is the one shown when
	/// nothing is saved.
	/// </summary>
	public static int[] requiredSpoiler={0,150,300,450};
}
