using UnityEngine;

/// <summary>
/// Moves forward at 150 units per second only while time runs.
/// </summary>
public class CBullet : MonoBehaviour {

	
	private float time;
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
		Timeywimey timey;
		timey = (Timeywimey)FindObjectOfType(typeof(Timeywimey));
		// Frozen while the turn clock is paused.
		if (timey.IsPaused())return;
		time = time + 150 * Time.deltaTime;
		this.transform.position += this.transform.rotation * (150 * Time.deltaTime * Vector3.forward);
	}
	
	void OnCollisionEnter (Collision collision){
		
		Destroy (this.gameObject);
	}
}
