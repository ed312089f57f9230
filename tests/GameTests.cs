using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The game as the start joins it: example/'s scene and prefabs, run frame by frame.</summary>
public class GameTests {
	public GameTests() => Game.Start();

	static void Run(int frames) {
		for (int i = 0; i < frames; i++) Engine.Frame(Game.frame);
	}
	static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
	static string Text(GameObject g) => g.GetComponent<UnityEngine.UI.Text>().text;
	static Vector3 At(GameObject g) => g.transform.position;
	/// <summary>A ship from a prefab, facing -z.</summary>
	static CShipControlAI Spawn(string prefab, Vector3 at) => ((GameObject)Object.Instantiate(
		Resources.Load("Prefabs/" + prefab), at, Quaternion.AngleAxis(180, Vector3.up))).GetComponent<CShipControlAI>();
	/// <summary>A far Foe that neither moves nor shoots keeps the game on its level.</summary>
	static void Hold() {
		var foe = Spawn("EnemyShip", new Vector3(0, 2000, 0));
		foe.maxspeed = 0;
		foe.canShoot = false;
	}

	[Fact]
	public void TurnRunsTwoSecondsThenPausesCountsAndFreezes() {
		Hold();
		Game.player.thrustF();
		int frames = 0;
		for (; !Game.clock.IsPaused(); frames++) Run(1);
		Assert.Equal(61, frames);
		Game.Command("shoot");
		Assert.Equal("Turns so far: II", Text(Game.clock.turnsText));
		var ship = At(Game.player.gameObject);
		var bullet = GameObject.FindGameObjectsWithTag("FriendBullet")[0];
		var shot = At(bullet);
		Run(30);
		Assert.Equal(ship, At(Game.player.gameObject));
		Assert.Equal(shot, At(bullet));
	}

	[Fact]
	public void ActionsStartATurnOnlyWhilePausedAndOnlyThrottleCarriesOver() {
		Hold();
		Game.Command("thrustF");
		float z = At(Game.player.gameObject).z;
		Assert.True(z > 20);
		Game.player.doNothing();
		Game.player.turnL();
		Assert.Equal(0, Game.player.flyTowards().x);
		Game.Command("doNothing");
		Assert.True(At(Game.player.gameObject).z > z + 20);
		var moving = At(Game.player.gameObject);
		Game.Command("thrustB");
		Assert.Equal(moving, At(Game.player.gameObject));
		Game.Command("thrustL");
		Assert.True(At(Game.player.gameObject).x < 0);
		Game.Command("turnL");
		Assert.Equal(Vector3.zero, Game.player.strafe());
		Assert.Equal(-0.5f, Game.player.flyTowards().x);
		Game.Command("rollL");
		Assert.Equal(0, Game.player.flyTowards().x);
		Assert.Equal(1, Game.player.flyTowards().z);
		Game.Command("doNothing");
		Assert.Equal(0, Game.player.flyTowards().z);
	}

	[Fact]
	public void ShotsComeInPairsTheSecondSlowerThePlayerEachTurnAiAfterTwoTurns() {
		Spawn("EnemyShip", new Vector3(0, 0, 700)).canShoot = false;
		Game.player.shoot();
		Run(1);
		var bullets = GameObject.FindGameObjectsWithTag("FriendBullet");
		var starts = new[] { At(bullets[0]), At(bullets[1]) };
		Assert.True((starts[0] - new Vector3(-2, 0, 3)).sqrMagnitude < 1e-6f && (starts[1] - new Vector3(2, 0, 3)).sqrMagnitude < 1e-6f);
		Run(1);
		Assert.Equal(0.81, (At(bullets[1]) - starts[1]).sqrMagnitude / (At(bullets[0]) - starts[0]).sqrMagnitude, 3);
		Game.Command("doNothing");
		Game.Command("shoot");
		Assert.Equal(4, Count("FriendBullet"));

		Game.Start();
		Spawn("EnemyShip", new Vector3(0, 0, 700)).maxspeed = 0;
		Game.Command("doNothing");
		Assert.Equal(2, Count("FoeBullet"));
		Game.Command("doNothing");
		Game.Command("doNothing");
		Assert.Equal(4, Count("FoeBullet"));

		Game.Start();
		Spawn("Round", new Vector3(0, 0, 700));
		Game.Command("doNothing");
		Assert.Equal(2, Count("Foe"));
		Assert.Equal(0, Count("FoeBullet"));
	}

	[Fact]
	public void AiTargetsTheNearestFoeFiresInReachAndItsBulletsExpire() {
		var foe = Spawn("EnemyShip", new Vector3(20, 0, 0));
		Run(1);
		Assert.True(foe.target == Game.player.transform);
		Assert.True(foe.flyTowards().x > 0.99f);
		Assert.True(foe.Fire());
		Game.clock.turnsSoFar = 1;
		Assert.False(foe.Fire());
		foe.transform.localRotation = Quaternion.AngleAxis(-80, Vector3.up);
		Assert.True(foe.Fire());
		foe.transform.localPosition = new Vector3(800, 0, 0);
		Assert.False(foe.Fire());

		Game.Start();
		Game.player.shoot();
		Run(3);
		Assert.Equal(0, Count("FriendBullet"));

		Game.Start();
		Hold();
		Game.Command("shoot");
		for (int turn = 0; turn < 3; turn++) Game.Command("doNothing");
		Assert.Equal(2, Count("FriendBullet"));
		Game.Command("doNothing");
		Assert.Equal(0, Count("FriendBullet"));
	}

	[Fact]
	public void CollisionsRemoveAiShipsStripThePlayerAndExplodeOnce() {
		var hit = Spawn("EnemyShip", new Vector3(0, 0, 1.5f)).gameObject;
		Spawn("EnemyShip", new Vector3(0, 0, -1.5f));
		Game.player.throttle = 1;
		Run(1);
		Assert.True(hit == null);
		Assert.Equal(3, Count("Explosion"));
		Assert.False(Game.player.alive);
		Assert.True(Game.player.transform.Find("body1") == null && Game.player.transform.Find("body2") == null);
		Assert.Equal(0, Game.player.throttle);
		Assert.True(Game.player != null);
		Run(29);
		Assert.Equal(3, Count("Explosion"));
		Run(1);
		Assert.Equal(0, Count("Explosion"));

		var bullet = new GameObject("bullet");
		bullet.AddComponent<CBullet>();
		bullet.AddComponent<SphereCollider>().radius = 0.5f;
		bullet.transform.localPosition = new Vector3(0, 100, 0);
		Run(2);
		Assert.Equal(new Vector3(0, 100, 0), At(bullet));
		Game.clock.UnPause();
		Run(1);
		Assert.Equal(5, At(bullet).z, 3);
		bullet.transform.localPosition = new Vector3(0, 0, -4);
		Run(1);
		Assert.True(bullet == null);
	}

	[Fact]
	public void EachLevelSpawnsItsWaveAndAClearedLevelStartsTheNext() {
		Assert.Equal("Level I", Text(Game.clock.levelNumberText));
		Assert.Equal(4, Count("Friend"));
		var pod = (CShipControlAI)Object.FindObjectOfType(typeof(CShipControlAI));
		Game.Command("doNothing");
		Assert.True(pod == null);
		Assert.Equal("Level II", Text(Game.clock.levelNumberText));
		Assert.Equal("Turns so far: ", Text(Game.clock.turnsText));
		Assert.Equal(8, Count("Friend"));
		Game.Command("doNothing");
		Assert.Equal(1, Count("Friend"));
		Assert.Equal(1, Count("Foe"));
		((Persist)Object.FindObjectOfType(typeof(Persist))).level = 5;
		Game.Command("space");
		Assert.Equal("Level V", Text(Game.clock.levelNumberText));
		Assert.Equal(2, Count("Foe"));
		Assert.Single(Object.FindObjectsOfType(typeof(CShipControlAI)), ship => ((CShipControlAI)ship).bossFight);
	}

	[Fact]
	public void AHitPlayerEndsTheGameAndAReloadKeepsTheLevel() {
		Game.Command("doNothing");
		Spawn("EnemyShip", new Vector3(0, 0, 6));
		Game.Command("doNothing");
		Assert.Contains("Ludum finita", Game.Command("thrustF"));
		Assert.Equal(0, Game.player.throttle);
		foreach (var key in new[] { "space", "escape" }) {
			var before = Game.player;
			Assert.StartsWith("Level II | ", Game.Command(key));
			Assert.NotSame(before, Game.player);
			Assert.True(Game.player.alive);
			Assert.False(Game.clock.ludumFinita.activeInHierarchy);
		}
	}

	[Fact]
	public void RightDragTurnsTheRigAndTheWheelZoomsWithinLimits() {
		var start = Game.cam.position;
		Input.axes["Mouse X"] = 10;
		Input.axes["Mouse Y"] = 10;
		Run(1);
		Assert.Equal(start, Game.cam.position);
		Game.Command("drag 10 0");
		var turned = Game.cam.position;
		Assert.NotEqual(start, turned);
		Assert.Equal(start.y, turned.y, 3);
		Game.Command("drag 0 10");
		Assert.NotEqual(turned.y, Game.cam.position.y, 3);
		Game.Command("scroll 1");
		Assert.Equal(-18, Game.cam.localPosition.z, 3);
		Game.Command("scroll -1");
		Assert.Equal(-19.8, Game.cam.localPosition.z, 3);
		for (int i = 0; i < 30; i++) Game.Command("scroll 1");
		Assert.InRange(Game.cam.localPosition.z, -3, -2.7f);
		for (int i = 0; i < 40; i++) Game.Command("scroll -1");
		Assert.InRange(Game.cam.localPosition.z, -55, -50);
	}

	[Fact]
	public void ClickLogsBeep() {
		var log = new StringWriter();
		var console = System.Console.Out;
		System.Console.SetOut(log);
		Game.Command("click");
		System.Console.SetOut(console);
		Assert.Equal("Beep", log.ToString().Trim());
	}

	[Theory]
	[InlineData(3, "IV")]
	[InlineData(8, "IX")]
	[InlineData(13, "XIV")]
	[InlineData(46, "XLVII")]
	[InlineData(399, "CCCC")]
	public void TurnsShowInRomanNumerals(int before, string shown) {
		Hold();
		Game.clock.turnsSoFar = before;
		Game.Command("doNothing");
		Assert.Equal("Turns so far: " + shown, Text(Game.clock.turnsText));
	}

	class Steered : CShipControl {
		public Vector4 steer;
		public override Vector4 flyTowards() => steer;
	}

	[Fact]
	public void TurnRatesClampToOneAndThrottleToMaxspeed() {
		Hold();
		var hard = new GameObject("hard").AddComponent<Steered>();
		hard.steer = new Vector4(5, -5, 5, 5);
		var full = new GameObject("full").AddComponent<Steered>();
		full.steer = new Vector4(1, -1, 1, 0.2f);
		Game.Command("doNothing");
		Assert.NotEqual(Vector3.zero, At(full.gameObject));
		Assert.Equal(full.transform.localRotation, hard.transform.localRotation);
		Assert.Equal(At(full.gameObject), At(hard.gameObject));
	}
}
