using UnityEngine;

public class CamPhiScript : MonoBehaviour {
	
	public float sens = 5;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        
        // Vertical mouse movement pitches the camera only while the right button is held.
        float camX = Input.GetAxisRaw("Mouse Y") * sens;
		if(Input.GetMouseButton(1))
        {
            transform.Rotate(new Vector3(-camX, 0, 0));
        }
	}
}
