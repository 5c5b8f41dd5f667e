/*
 * Shows the price of spoiler spoiler_id from Garage.requiredSpoiler, or nothing once it is owned.
 */
using UnityEngine;

public class SpoilerLabel : MonoBehaviour {

	public int spoiler_id;
	
	private UILabel lbl;
	
	public static bool change=false;
	// Use this for initialization
	void Start () {
		lbl=GetComponent<UILabel>();
		
		if(PlayerPrefs.GetInt("spoiler_"+spoiler_id,0)==1){
			lbl.text=string.Empty;
		}else{
			lbl.text=Garage.requiredSpoiler[spoiler_id] + " $";
		}
	}
	
	// Update is called once per frame
	void Update () {
		// After a purchase, only the label matching BuySpoiler.buyed_spoiler clears itself and
		// then lowers the shared flag for every instance.
		if(SpoilerLabel.change){
			if(PlayerPrefs.GetInt("spoiler_"+spoiler_id,0)==1 
				&& BuySpoiler.buyed_spoiler==spoiler_id){
				lbl.text=string.Empty;
				SpoilerLabel.change=false;
			}
		}
	}
}
