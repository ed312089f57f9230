using UnityEngine;

/// <summary>
/// Keeps the level count across scene loads by surviving the load.
/// </summary>
public class Persist : MonoBehaviour {
	
	public int level = 1;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
