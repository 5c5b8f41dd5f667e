/*
 * Hides a spoiler's lock once that spoiler is owned. After a purchase, the matching lock hides at
 * once and lowers the shared flag for every instance.
 */
using UnityEngine;

public class SpoilerLock : MonoBehaviour {

	public int spoiler_id;
	
	public static bool change=false;
	
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("spoiler_"+spoiler_id,0)==1){
			gameObject.SetActive(false);
		}
	}
	
	void Update () {
		if(SpoilerLock.change){
			if(PlayerPrefs.GetInt("spoiler_"+spoiler_id,0)==1 
				&& BuySpoiler.buyed_spoiler==spoiler_id){
				gameObject.SetActive(false);
				SpoilerLock.change=false;
			}
		}
	}
}
