using UnityEngine;

/// <summary>
/// Only logs on mouse down; the Action field is never read here.
/// </summary>
public class ClickButton : MonoBehaviour {
	
	public CShipControlPlayer.eAction Action;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnMouseDown() {
		
			Debug.Log("Beep");
        
    }
}
