/*
 * Shows one spoiler model on a car object, chosen by the index saved for that car, and swaps it
 * when SelectSpoiler raises change_spoiler.
 */
using UnityEngine;

public class SpoilerSystem : MonoBehaviour {

	public GameObject[] spoilers;
	
	public static bool change_spoiler=false;

	// Use this for initialization
	void Start () {
		// The car number is the text after the first 'r'. For example, "Car3" splits into "Ca" and
		// "3", giving 3.
		string[] name=gameObject.name.Split('r');
		
		for(int i=0;i<spoilers.Length;i++){
			spoilers[i].SetActive(false);
		}
		
		spoilers[PlayerPrefs.GetInt("selected_spoiler_car_"+int.Parse(name[1])+"_")].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(change_spoiler){
			for(int i=0;i<spoilers.Length;i++){
				spoilers[i].SetActive(false);
			}
			
			spoilers[PlayerPrefs.GetInt("selected_spoiler_car_"+Garage.current_car+"_",0)].SetActive(true);
			
			// Cleared by the first instance that handles it, so later instances skip it until the
			// flag is raised again.
			change_spoiler=false;
		}
	}
}
