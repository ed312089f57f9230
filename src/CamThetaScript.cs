using UnityEngine;

public class CamThetaScript : MonoBehaviour {

	public GameObject go;
	public float sens = 5;
	// Use this for initialization
	void Start () {
        go = this.gameObject;
        transform.position = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
        // Negated here and again below, so the yaw follows the mouse's direction.
        float camY = Input.GetAxisRaw("Mouse X") * -sens;
		if(Input.GetMouseButton(1))
        {
            transform.Rotate(new Vector3(0, -camY, 0));
        }
	}
}
