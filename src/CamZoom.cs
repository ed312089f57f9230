/*
 * Zooms a camera along its local z axis with the scroll wheel, moving by a sensitivity fraction of
 * the current distance. With sensitivity 0.1 and z = -20, scrolling in gives -18 and scrolling out
 * gives -22.
 */
using UnityEngine;

public class CamZoom : MonoBehaviour {
	
	public float sensitivity = 0.1f;
	public float upperLimit = 50;
	public float lowerLimit = 3;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        
        if (transform.localPosition.z < -lowerLimit && Input.GetAxis("Mouse ScrollWheel") > 0 )
        {
            transform.localPosition += new Vector3(0, 0,-transform.localPosition.z * sensitivity);
        }

        if (transform.localPosition.z > -upperLimit && Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            transform.localPosition += new Vector3(0, 0,transform.localPosition.z * sensitivity);
        }
	}
}
