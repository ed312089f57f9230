/*
 * Autopilot for ships and guided projectiles: it hunts the nearest object of the opposing tag,
 * turns toward it at full throttle and fires when it is near and roughly ahead. Projectiles tagged
 * FriendBullet or FoeBullet die after 9.5 seconds or when no opponent is found.
 */
using UnityEngine;

public class CShipControlAI : CShipControl
{
	public Transform target;
	
	private float timeSinceTargetCheck;
	
	public override void Init(){
		target = pickTarget();
		timeSinceTargetCheck = 0;
	}
	
	public override void Tick(){
		if ((this.gameObject.tag == "FriendBullet") || (this.gameObject.tag == "FoeBullet")) {
			if (aliveFor > 9.5f) {
				Die ();
			}
		}
		timeSinceTargetCheck = timeSinceTargetCheck + Time.deltaTime;
		if (timeSinceTargetCheck >= 9) {
			target = pickTarget();
		}
	}
	
	Transform pickTarget(){
		//die if I'm a bullet and there is nobody
		GameObject [] prospects;
		GameObject best = null;
		float bestValue = float.PositiveInfinity;
		// Friend and FriendBullet hunt Foe, and every other tag hunts Friend; squared distances
		// rank the same as distances without needing a square root.
		if ((this.gameObject.tag == "Friend") || (this.gameObject.tag == "FriendBullet")){
			prospects = GameObject.FindGameObjectsWithTag("Foe");
		}
		else{
			prospects = GameObject.FindGameObjectsWithTag("Friend");
		}
		
		foreach(GameObject prospect in prospects) {
			Vector3 distance = prospect.transform.position - this.transform.position;
			float sqrDist = distance.sqrMagnitude;
			if (sqrDist < bestValue){
				best = prospect;
				bestValue = sqrDist;
			}
        }
		if (best == null) {
			if ((this.gameObject.tag == "FriendBullet") || (this.gameObject.tag == "FoeBullet")){
				Die ();
				return null;
			}
			return null;
		}
		return best.transform;
	}
	
	public override Vector4 flyTowards(){
		
		if (target == null) {
			target = pickTarget ();
		}
		if (target == null) {
			return Vector4.zero;
		}
		// The target in local space, normalized: x drives yaw and y pitch, so a target straight to
		// the right, (1,0,0), gives full right yaw, and throttle 1 is clamped by the base class to
		// maxspeed.
		var targpos = this.transform.InverseTransformPoint (target.position);
		targpos.Normalize();
		var ret = new Vector4 ();
		ret.x = targpos.x;
		ret.y = targpos.y;
		ret.z = 0.0f; 
		ret.w = 1.0f;
		return ret;
	}
	
	public override bool Fire () {
		if (target == null) {
			target = pickTarget ();
		}
		if (target == null) {
			return false;
		}

		if (bossFight) {
			return true;
		}

		// On the first turn of a level the AI fires regardless of range or bearing.
		if (((Timeywimey)FindObjectOfType(typeof(Timeywimey))).turnsSoFar == 0) {
			return true;
		}
		var targpos = this.transform.InverseTransformPoint (target.position);
		if (targpos.sqrMagnitude > 750*750) {
			return false;
		}

		targpos.Normalize();
		
		
		// targpos.z is the cosine of the angle off the nose, so shots go only within 0.75 radians
		// (about 43 degrees) and 750 units.
		float fromFront = Mathf.Abs(Mathf.Acos (targpos.z));
		
		return (fromFront < 0.75f);
	}
	
	public override void Die () {
		Destroy (this.gameObject);
	}
}
