/*
 * Hides every object tagged as a spoiler of car car_id, then shows the one whose index is saved
 * for that car.
 */
using UnityEngine;

public class ModifiedSpoilerSettings : MonoBehaviour {

	private GameObject[] spoilers;
	
	public int car_id=1;
	
	// Use this for initialization
	void Start () {
		spoilers=GameObject.FindGameObjectsWithTag("Car"+car_id+"Spoilers");
		
		for (int i=0;i<spoilers.Length;i++){
			spoilers[i].SetActive(false);
		}
		
		spoilers[PlayerPrefs.GetInt("selected_spoiler_car_"+car_id+"_")].SetActive(true);
	}
}
