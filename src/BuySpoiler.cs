using UnityEngine;

public class BuySpoiler : MonoBehaviour {

	public int spoiler_id=0;
	
	/// <summary>
	/// The spoiler bought last; SpoilerLabel and SpoilerLock clear only the one with this id.
	/// </summary>
	public static int buyed_spoiler=0;
	
	void OnClick(){
		// Only an unowned spoiler can be bought, and only when the saved cash covers its price.
		int cash=PlayerPrefs.GetInt("cash",0);
		if(PlayerPrefs.GetInt("spoiler_"+spoiler_id,0)==0 && cash>=Garage.requiredSpoiler[spoiler_id]){
			PlayerPrefs.SetInt("cash",cash-Garage.requiredSpoiler[spoiler_id]);
			PlayerPrefs.SetInt("spoiler_"+spoiler_id,1);
			buyed_spoiler=spoiler_id;
			SpoilerLabel.change=true;
			SpoilerLock.change=true;
		}
	}
}
