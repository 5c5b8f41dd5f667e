/*
 * Spins the player car's wheel meshes each frame from the WheelCollider's rpm. It sets the local z
 * angles of w1 and w2 from the x and y position of the scene object named CsharpToJs_input_values.
 */
using UnityEngine;

public class RotateCarWheels : MonoBehaviour {
	
	public Transform w1,w2,w3,w4;
	
	public Transform w1_t;
	public Transform w2_t;

	public WheelCollider wc;
	
	// Use this for initialization
	void Start () {
	
	}
	
	float wheelx_rotation;

	bool chng1=false;
	
	// Update is called once per frame
	void Update () {
	
		// Cars 3 and below, and car 5, count wheelx_rotation down; the other cars count it up.
		if(Garage.selected_car<=3 || Garage.selected_car==5){
			wheelx_rotation -= wc.rpm * Time.deltaTime;
		}else{
			wheelx_rotation += wc.rpm * Time.deltaTime;
		}

		w1.localEulerAngles=new Vector3(w1.localEulerAngles.x,w1.localEulerAngles.y,GameObject.Find("CsharpToJs_input_values").transform.position.x);
		w2.localEulerAngles=new Vector3(w2.localEulerAngles.x,w2.localEulerAngles.y,GameObject.Find("CsharpToJs_input_values").transform.position.y);

		// rpm/60 gives turns per second, and ×360 converts that to degrees. At 600 rpm the wheel
		// turns 3600 degrees per second, scaled by the frame time.
		w1_t.transform.Rotate( ( wc.rpm / 60 ) * 360 * Time.deltaTime, 0, 0);
		w2_t.transform.Rotate( ( wc.rpm / 60 ) * 360 * Time.deltaTime, 0, 0);

		w3.transform.Rotate(  (wc.rpm / 60) * 360 *  Time.deltaTime, 0, 0);
		w4.transform.Rotate(  (wc.rpm / 60) * 360 *  Time.deltaTime, 0, 0);
	}
}
