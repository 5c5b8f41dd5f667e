using UnityEngine;

public class ShareScoreFacebook : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Does nothing when clicked.
	/// </summary>
	void OnClick(){
	}
}
