/*
 * On click, if spoiler spoiler_id is owned, saves it as the current car's selected spoiler and
 * flags SpoilerSystem to swap the spoiler shown.
 */
using UnityEngine;

public class SelectSpoiler : MonoBehaviour {

	public int spoiler_id=0;
	public GameObject[][] spoilers=new GameObject[13][];
	
	public bool start=false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick(){
		if(PlayerPrefs.GetInt("spoiler_"+spoiler_id,0)==1){
			SpoilerSystem.change_spoiler=true;	
			PlayerPrefs.SetInt("selected_spoiler_car_"+Garage.current_car+"_", spoiler_id);
		}
	}
}
