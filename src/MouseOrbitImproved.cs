/*
 * Orbits a camera around target using touch drags. Start places the camera from its starting
 * angles. LateUpdate applies each touch's delta to yaw x and pitch y, clamps the pitch, and puts
 * the camera behind the target along that rotation. Because distance is reset to c_distance each
 * time, the scroll and linecast adjustments do not change where the camera ends up.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]

public class MouseOrbitImproved : MonoBehaviour
{

	public Transform target;
	private float distance = 5.0f;
	private float x = 0.0f;
	private float y = 0.0f;
	public float c_distance=7.0f;
	
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	public float distanceMin = 0.5f;
	public float distanceMax = 15f;
	
	void Start () {
		
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody> ())
			GetComponent<Rigidbody> ().freezeRotation = true;
		
		if(target!=null){
			// Multiplied by zero, these leave x and y unchanged, so Start only clamps the initial
			// pitch.
			x += 0*  xSpeed * distance * 0.02f;
			y-= 0 * ySpeed * 0.02f;

			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel")*5, distanceMin, distanceMax);
			
			RaycastHit hit;
			if (Physics.Linecast (target.position, transform.position, out hit)) 
			{
				distance -=hit.distance;
			}
			// Replaces the values from the scroll and hit steps above, so the camera always sits
			// c_distance away.
			distance=c_distance;
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			Vector3 position = rotation * negDistance + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	void LateUpdate () {
		
		foreach(Touch touch in Input.touches){
			
			if(target!=null){
		
				// The yaw step grows with distance. A 10-pixel drag at distance 7 with xSpeed 120
				// adds 10·120·7·0.02 = 168 degrees.
				x += touch.deltaPosition.x *  xSpeed * distance * 0.02f;
				y -= touch.deltaPosition.y * ySpeed * 0.02f;
		
				y = ClampAngle(y, yMinLimit, yMaxLimit);
				
				Quaternion rotation = Quaternion.Euler(y, x, 0);
				distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel")*5, distanceMin, distanceMax);
				
				RaycastHit hit;
				if (Physics.Linecast (target.position, transform.position, out hit)) 
				{
					distance -=hit.distance;
				}
				distance=c_distance;
				Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
				Vector3 position = rotation * negDistance + target.position;
				
				transform.rotation = rotation;
				transform.position = position;
			}
			
		}
	}
	
	/// <summary>
	/// Wraps the angle once by 360 and then clamps it. For example, 370 becomes 10 and stays 10
	/// within the range -20 to 80.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
