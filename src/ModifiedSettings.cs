/*
 * Paints the body of car car_id with its saved RGBA color from PlayerPrefs, or with currentColor
 * when nothing is saved.
 */
using UnityEngine;

public class ModifiedSettings : MonoBehaviour {

		
	public Color currentColor;

	public int car_id=1;
	// Use this for initialization
	void Start () {
		Color color=new Color();
		color.r=PlayerPrefs.GetFloat("cr_"+car_id);
		color.g=PlayerPrefs.GetFloat("cg_"+car_id);
		color.b=PlayerPrefs.GetFloat("cb_"+car_id);
		color.a=PlayerPrefs.GetFloat("ca_"+car_id);
		// Missing keys read as 0, so an all-zero color is treated as not saved.
		if(color.r==0 && color.b==0 && color.a==0 && color.g==0){
			color=currentColor;
		}
		GameObject.Find("BBody_"+car_id).renderer.materials[0].SetColor("_Color", color);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
