using UnityEngine;

public class RotateTrafficCarWheels : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
	}
	
	private float rot=0;
	
	// Update is called once per frame
	void Update () {
		
		// A fixed step per frame, so spin speed follows frame rate rather than car speed.
		rot+=3f;
		if(rot>=360){
			rot=0;
		}
		
		transform.localRotation=Quaternion.Euler(-rot, 0, 0);
	}
}
