using UnityEngine;

public class RandomColorTrafficCar : MonoBehaviour {

	public Color[] colors;
	public int[] material_indis;
	public GameObject[] bodys;
	/// <summary>
	/// A request for every instance, raised by TrafficAndRoad on a new wave and cleared at its next
	/// Update, so each instance sees it once.
	/// </summary>
	public static bool change_color=false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(change_color){
			for(int i=0;i<bodys.Length;i++){
				// material_indis must be at least as long as bodys; each body gets its own random
				// pick from colors.
				bodys[i].renderer.materials[material_indis[i]].SetColor("_Color", colors[Random.Range(0,colors.Length)]);
			}
		}
	}
}
