/*
 * One button among three control modes: 1 lights Btn_Sensor, 2 Btn_Steering, 3 Btn_Touch. Start
 * reads the saved mode and colors the active button green and the other two gray. OnClick stores
 * this button's control_mode_id in the shared static field and in PlayerPrefs, then recolors all
 * three buttons. The default mode is 1.
 */
using UnityEngine;

public class SelectControlMode : MonoBehaviour {
	
	public Color green;
	public Color gray;
	
	/// <summary>
	/// A static shared by every instance and read elsewhere. Menu also loads it at startup.
	/// </summary>
	public static int control_mode=1;
	
	private UIWidget uiw_sensor;
	private UIWidget uiw_steering;
	private UIWidget uiw_touch;
	
	public int control_mode_id=1;

	// Use this for initialization
	void Start () {
		
		// A saved value other than 1, 2 or 3 leaves all three buttons at their editor colors.
		control_mode=PlayerPrefs.GetInt("control_mode",1);
		
		uiw_sensor=GameObject.Find("Btn_Sensor").GetComponent<UIWidget>();
		uiw_steering=GameObject.Find("Btn_Steering").GetComponent<UIWidget>();
		uiw_touch=GameObject.Find("Btn_Touch").GetComponent<UIWidget>();
		
		if(control_mode==1){
			uiw_steering.color=gray;
			uiw_touch.color=gray;
			uiw_sensor.color=green;
		}
		
		if(control_mode==2){
			uiw_touch.color=gray;
			uiw_sensor.color=gray;
			uiw_steering.color=green;
		}
		
		if(control_mode==3){
			uiw_steering.color=gray;
			uiw_sensor.color=gray;
			uiw_touch.color=green;
		}
	}
	
	void OnClick(){
		// Choosing a mode ends the first game's slowed time.
		Time.timeScale=1;
		// Only the branch matching this button's id runs, so each button sets its own mode.
		if(control_mode_id==1){
			
			control_mode=1;
			PlayerPrefs.SetInt("control_mode",1);
			
			uiw_sensor.color=green;
			uiw_steering.color=gray;
			uiw_touch.color=gray;
			
		}
		if(control_mode_id==2){
			control_mode=2;
			PlayerPrefs.SetInt("control_mode",2);
			uiw_steering.color=green;
			uiw_sensor.color=gray;
			uiw_touch.color=gray;
		}
		if(control_mode_id==3){
			control_mode=3;
			PlayerPrefs.SetInt("control_mode",3);
			uiw_touch.color=green;
			uiw_steering.color=gray;
			uiw_sensor.color=gray;
		}
	}
	
}
