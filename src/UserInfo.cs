using UnityEngine;

public class UserInfo : MonoBehaviour {

    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Read every frame, so the label picks up the id once sign-in completes.
        GetComponent<UILabel>().text =  "ID : " + Social.localUser.id;
	}
}
