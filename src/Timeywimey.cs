/*
 * Runs the turn clock and the level flow; ship and projectile scripts skip their updates while
 * IsPaused is true. Play runs for turnTime seconds, then Pause freezes particles, advances the
 * turn count, grants the player a fresh shot and starts the next level once no Foe-tagged AI ship
 * remains. The player's next command calls UnPause, and the level number lives on the Persist
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Timeywimey : MonoBehaviour {
	
	/// <summary>
	/// Seconds of play per turn; CShipControl's fire cooldown is twice this value.
	/// </summary>
	public static float turnTime = 2;
	
	public bool paused;
	public float timeUntilPause;
	public int turnsSoFar;
	public GameObject levelNumberText;
	public GameObject turnsText;
	public GameObject ludumFinita;
	public bool IsPaused(){
		return paused;
	}
	Persist persist;
	/// <summary>
	/// Builds hundreds as repeated C, then appends tens and units from the two switch lookups; 14
	/// gives X then IV, so XIV.
	/// </summary>
	string ToRomanNumerals(int number)
     {
       string s = string.Empty;
 
       for (int i=0; i < number / 100; i++) {
             s += "C";
       }

        switch ((number - ((number / 100) * 100)) / 10) {
             case 1: 
              s += "X";
              break;
             case 2:
              s += "XX";
              break;
             case 3:
              s += "XXX";
              break;
             case 4:
              s += "XL";
              break;
             case 5:
              s += "L";
              break;
             case 6:
              s += "LX";
              break;
             case 7:
              s += "LXX";
              break;
             case 8:
              s += "LXXX";
              break;
             case 9:
              s += "XC";
              break;
        }

       switch (number % 10) {
             case 1: 
              s += "I";
              break;
             case 2:
              s += "II";
              break;
             case 3:
              s += "III";
              break;
             case 4:
              s += "IV";
              break;
             case 5:
              s += "V";
              break;
             case 6:
              s += "VI";
              break;
             case 7:
              s += "VII";
              break;
             case 8:
              s += "VIII";
              break;
             case 9:
              s += "IX";
              break;
        }

        return s;
     }
	
	void Start () {
		persist = (Persist)FindObjectOfType(typeof(Persist));
		ludumFinita.SetActive(false);
		levelNumberText.GetComponent<Text>().text = "Level " + ToRomanNumerals(persist.level);
		// The level is lowered because NextLevel raises it again, so this call sets up the stored
		// level rather than skipping one.
		persist.level = persist.level - 1;
		NextLevel();
	}
	
	public void Pause () {
		turnsSoFar = turnsSoFar + 1;
		timeUntilPause = 0;
		paused = true;
		
		ParticleSystem [] particles = FindObjectsOfType (typeof(ParticleSystem)) as ParticleSystem[];
        foreach(ParticleSystem particle in particles) {
			// Explosion-tagged particles keep playing during the pause; UnPause later resumes
			// every system.
			if (particle.gameObject.tag != "Explosion") {
				particle.Pause(true);
			}
        }
		
		CShipControlPlayer player1;
		player1 = (CShipControlPlayer)FindObjectOfType(typeof(CShipControlPlayer));

		// 10 exceeds the 2*turnTime cooldown, so the player may fire in the coming turn.
		player1.timeSinceFire = 10;

		CShipControlAI [] aiShips;
		aiShips = (CShipControlAI [])FindObjectsOfType (typeof(CShipControlAI));
		int countFoes = 0;
        foreach(CShipControlAI aiShip in aiShips) {
			if (aiShip.gameObject.tag == "Foe") {
				countFoes=countFoes+1;
			}
        }
		
		// NextLevel resets turnsSoFar to 0 before the turns text below is written.
		if ((countFoes == 0) && player1.alive) {
			NextLevel ();
		}
		
		if (!player1.alive) {
			ludumFinita.SetActive(true);
		}
		
		turnsText.GetComponent<Text>().text = "Turns so far: " + ToRomanNumerals (turnsSoFar);
	}
	
	public void NextLevel () {
		CShipControlAI [] aiShips;
		aiShips = (CShipControlAI [])FindObjectsOfType (typeof(CShipControlAI));
        foreach(CShipControlAI aiShip in aiShips) {
			Destroy (aiShip.gameObject);
        }
		
		persist.level = persist.level + 1;
		Text levelUI = levelNumberText.GetComponent<Text>();
		Debug.Log(levelUI);
		levelNumberText.GetComponent<Text>().text = "Level " + ToRomanNumerals (persist.level);

		CShipControlPlayer player1;
		player1 = (CShipControlPlayer)FindObjectOfType(typeof(CShipControlPlayer));

		// Pods spawned: 3 on level 1, 7 on level 2, none on level 3, 11 on level 4, and 2*level+3
		// after that.
		int survivors = 2*persist.level+3;
		if (persist.level == 1) {
			survivors = 3;
		}
		if (persist.level == 3) {
			survivors = 0;
		}
		for (int jj = 0; jj < survivors; jj++) {
			// Each spawn lands in a random direction 100 to 120 units from the player.
			Vector3 pos = (100+Random.value*20) * Random.onUnitSphere;
			pos = player1.transform.position + pos;
			Instantiate(Resources.Load("Prefabs/Pod"), pos, Random.rotation);
		}

		// Enemy ships: the loop bound sqrt(level-1)-1 gives none on levels 1 and 2, one on levels
		// 3 to 5 and two on levels 6 to 10.
		for (int jj = 0; jj < Mathf.Sqrt (persist.level-1)-1 ; jj++) {
			Vector3 pos = (100+Random.value*20) * Random.onUnitSphere;
			pos = player1.transform.position + pos;
			Instantiate(Resources.Load("Prefabs/EnemyShip"), pos, Random.rotation);

		}
		// From level 5 on, a single Round prefab also appears 200 to 220 units away.
		if (persist.level >= 5) {
			Vector3 pos = (200+Random.value*20) * Random.onUnitSphere;
			pos = player1.transform.position + pos;
			Instantiate(Resources.Load("Prefabs/Round"), pos, Random.rotation);
		}
		turnsSoFar = 0;
	}
	
	public void UnPause (){
		paused = false;
		// Update counts this down and calls Pause once it drops below zero.
		timeUntilPause = turnTime;
		
		ParticleSystem [] particles = FindObjectsOfType (typeof(ParticleSystem)) as ParticleSystem[];
        foreach(ParticleSystem particle in particles) {
          particle.Play();
        }
	}
	
	void Update () {
		
		if (!paused) {
			timeUntilPause = timeUntilPause - Time.deltaTime;
			if (timeUntilPause < 0) {
				Pause();
			}
		}
		
		// Space or Escape reloads the scene at build index 0.
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape)){
			SceneManager.LoadScene(0);
		}
	}
	void OnKeyDown(){
		Debug.Log("BEEEEEP");
	}
}
