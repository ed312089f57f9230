/*
 * Turns player commands into one ship action per turn. Each public button method passes an eAction
 * to DoAThing, which acts only while the clock is paused. It unpauses the clock and stores the
 * requested turn, strafe, throttle or shot, which the base Update reads through the overridden
 * hooks during that turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CShipControlPlayer : CShipControl
{
	
	public float throttle;
	private float x;
	private float y;
	private float z;
	private float nx;
	private float ny;
	private float nz;
	
	private bool fire;
	
	public void thrustL(){
		DoAThing (eAction.ThrustL);
	}
	public void thrustU(){
		DoAThing (eAction.ThrustU);
	}
	public void thrustF(){
		DoAThing (eAction.ThrustF);
	}
	public void thrustB(){
		DoAThing (eAction.ThrustB);
	}
	public void thrustD(){
		DoAThing (eAction.ThrustD);
	}
	public void thrustR(){
		DoAThing (eAction.ThrustR);
	}
	public void shoot(){
		DoAThing (eAction.Shoot);
	}
	public void doNothing(){
		DoAThing (eAction.DoNothing);
	}
	public void turnL(){
		DoAThing (eAction.TurnL);
	}
	public void turnR(){
		DoAThing (eAction.TurnR);
	}
	public void turnU(){
		DoAThing (eAction.TurnU);
	}
	public void turnD(){
		DoAThing (eAction.TurnD);
	}
	public void rollL(){
		DoAThing (eAction.RollL);
	}
	public void rollR(){
		DoAThing (eAction.RollR);
	}
	
    public enum eAction
    {
        ThrustL,
		ThrustU,
		ThrustF,
		ThrustB,
		ThrustD,
		ThrustR,
		Shoot,
		DoNothing,
		TurnL,
		TurnU,
		RollL,
		RollR,
		TurnD,
        TurnR,
    };
	
	public void DoAThing(eAction Action) {
		if (!alive) {
			return;
		}
		Timeywimey timey;
		timey = (Timeywimey)FindObjectOfType(typeof(Timeywimey));
		// Commands are ignored while a turn is running, so only one action lands per turn.
		if (!timey.IsPaused())return;
		timey.UnPause ();
		
		// Turn, strafe and fire inputs reset on every action but throttle does not, so the last
		// thrust keeps applying in later turns.
		x = 0f;
		y = 0f;
		z = 0f;
		
		nx = 0f;
		ny = 0f;
		nz = 0f;
		
		fire = false;

		float ndelta = 0.5f;
		
		switch(Action)
		{
		case eAction.ThrustL:
				nx = -ndelta;
				break;
		case eAction.ThrustU:
				ny = ndelta;
				break;
		case eAction.ThrustF:
				// The base class clamps throttle to 0..maxspeed, so ThrustF gives full speed and
				// ThrustB stops forward motion.
				throttle = 1;
				break;
		case eAction.ThrustB:
				throttle = -1;
				break;
		case eAction.ThrustD:
				ny = -ndelta;
				break;
		case eAction.ThrustR:
				nx = ndelta;
				break;
		case eAction.Shoot:
				// fire stays true for the whole turn, but Pause set timeSinceFire to 10, so the
				// base gate fires once and its 4-second cooldown then outlasts the 2-second turn.
				fire = true;
				break;
		case eAction.TurnL:
				x = -0.5f;
				break;
		case eAction.TurnR:
				x = 0.5f;
				break;
		case eAction.TurnU:
				y = 1f;
				break;
		case eAction.TurnD:
				y = -1f;
				break;
		case eAction.RollL:
				z = 1f;
				break;
		case eAction.RollR:
				z = -1f;
				break;
		}
	}
	public override Vector4 flyTowards(){
		return new Vector4 (x,y,z,throttle);
	}
	public override bool Fire () {
		return fire;
	}
	public override Vector3 strafe () {
		return new Vector3 (nx, ny, 0);
	}
	public override bool Boost () {
		return false;
	}
	/// <summary>
	/// The player object stays in the scene; dying only removes the body1 and body2 children and
	/// zeroes throttle.
	/// </summary>
	public override void Die () {
		Transform bod1 = this.transform.Find("body1");
		if (bod1 != null && bod1.gameObject != null) {
			Destroy(this.transform.Find("body1").gameObject);
			Destroy(this.transform.Find("body2").gameObject);
		}
		throttle = 0;
	}
	/// <summary>
	/// Waits 2 seconds, removes the player and spawns the Overcam prefab.
	/// </summary>
	IEnumerator destroyPlayer () {
		yield return new WaitForSeconds(2);
		Destroy(this.gameObject);
		Instantiate(Resources.Load("Prefabs/Overcam"));
	}
}
