/*
 * Steers and moves a ship from requests that subclasses return through the virtual hooks, and does
 * nothing while the Timeywimey clock reports paused. Each frame the turn request is clamped and
 * folded into a target attitude that the transform eases toward. The ship then moves along its own
 * axes, and tag-named projectiles spawn when the fire gate opens. A collision explodes the ship
 * once and calls Die.
 */
using UnityEngine;

public class CShipControl : MonoBehaviour {

	public int faction;
	
	public float sensitivityX = 3f;
	public float sensitivityY = 3f;
	public float rotationSpeed = 3f;
	public float maxspeed = 0.2f;
	public float speed;
	public bool canShoot;
	public float timeSinceFire;

	public bool alive = true;
	public float aliveFor;

	public bool bossFight;
	
	private Quaternion attitude;
	public Vector3 shootpoint1;
	public Vector3 shootpoint2;
	// Use this for initialization
	void Start () {
		alive = true;
		aliveFor = 0f;
		timeSinceFire = 10.0f;
		Quaternion yaw = Quaternion.AngleAxis(0, Vector3.up);
		Quaternion pitch = Quaternion.AngleAxis(0, Vector3.left);
		Quaternion roll = Quaternion.AngleAxis(0, Vector3.forward);
		// All three angles are zero, so attitude starts as the identity rotation; Init then lets a
		// subclass set itself up.
		attitude = roll * yaw * pitch;
		Init ();
	}
	
	public virtual void Init(){
	}
	
	public virtual void Tick(){
	}
	public virtual Vector4 flyTowards(){
		return Vector4.zero;
	}
	public virtual Vector3 strafe () {
		return Vector3.zero;
	}
	public virtual bool Fire () {
		return false;
	}
	public virtual bool Boost () {
		return false;
	}
	public virtual void Die () {
		Destroy (this.gameObject);
	}
	// Update is called once per frame
	void Update () {
		Timeywimey timey;
		timey = (Timeywimey)FindObjectOfType(typeof(Timeywimey));
		if (timey.IsPaused())return;
		if (alive) {
			aliveFor = aliveFor + Time.deltaTime;
			Tick ();
			var t = flyTowards ();
			var strafing = strafe ();
			// flyTowards packs the yaw, pitch and roll rates in x, y and z, and the throttle in w.
			float yaw = t.x; //z
			float pitch = t.y; //x
			float roll = t.z; //y
			float throttle = t.w;
			
			if (yaw > 1) {
				yaw = 1;
			}
			if (yaw < -1) {
				yaw = -1;
			}
			if (pitch > 1) {
				pitch = 1;
			}
			if (pitch < -1) {
				pitch = -1;
			}
			if (roll > 1) {
				roll = 1;
			}
			if (roll < -1) {
				roll = -1;
			}
			// Throttle is kept in 0..maxspeed, so a negative request just stops forward motion;
			// with maxspeed 0.2 the ship covers at most 0.2*60 = 12 units per second.
			if (throttle > maxspeed) {
				throttle = maxspeed;
			}
			if (throttle < 0) {
				throttle = 0;
			}
			
			yaw = yaw*sensitivityX;
			pitch = pitch*sensitivityY;
			roll = roll*rotationSpeed;
			// Yaw turns about up and pitch about left.
			Quaternion yaw2 = Quaternion.AngleAxis(yaw, Vector3.up);
	        Quaternion pitch2 = Quaternion.AngleAxis(pitch, Vector3.left);
	        Quaternion roll2 = Quaternion.AngleAxis(roll, Vector3.forward);
	        Quaternion delta = roll2 * yaw2 * pitch2;
			attitude = attitude * delta;

			if (alive) {

				// The transform turns a deltaTime fraction of the way toward attitude, then
				// attitude is pulled 10% back toward the transform, so the target cannot run far
				// ahead of the visible rotation.
				this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, attitude, Time.deltaTime);
				attitude = Quaternion.Slerp(attitude, this.transform.localRotation, 0.1f);
				this.transform.Translate(0,0,throttle*60*Time.deltaTime);
				this.transform.Translate(0.2f*strafing);
		
				// A ship tagged Friend fires Prefabs/FriendBullet and tags the copies
				// FriendBullet.
				string prefabname = "Prefabs/" + this.gameObject.tag + "Bullet";
				string tagname = this.gameObject.tag + "Bullet";
				if (bossFight){
					prefabname = "Prefabs/Pod";
					tagname = "Foe";
				}

				// With turnTime 2, more than 4 seconds must pass between shots; && short-circuits,
				// so Fire is only asked once canShoot and the cooldown pass.
				if (canShoot && (timeSinceFire > (Timeywimey.turnTime*2)) && Fire ()) {
					GameObject bull;
					bull = (GameObject)Instantiate(Resources.Load(prefabname), this.transform.position+this.transform.rotation*this.shootpoint1, this.transform.rotation);
					bull.tag = tagname;
					if (!bossFight){
						bull = (GameObject)Instantiate(Resources.Load(prefabname), this.transform.position+this.transform.rotation*this.shootpoint2, this.transform.rotation);
						bull.tag = tagname;
						bull.GetComponent<CShipControlAI>().maxspeed = bull.GetComponent<CShipControlAI>().maxspeed * 0.9f;
					}
					timeSinceFire = 0;
				}
				timeSinceFire = timeSinceFire + Time.deltaTime;
			}
		}
	}

	void OnCollisionEnter (Collision collision) {
		if (alive) {
			GameObject explosion;
			// The explosion and Die run only on the first collision; alive is cleared afterwards,
			// so later contacts add nothing and Update stops moving the ship.
			explosion = (GameObject)Instantiate(Resources.Load("Prefabs/ShipExplosion"), transform.position, transform.rotation); 
			Destroy(explosion, 1);
			Die();
		}
		alive = false;
	}
	 
}
