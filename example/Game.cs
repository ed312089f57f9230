// The start: builds scene 0 and the prefabs in code (blank placeholders, no art), registers them
// with the engine's stand-in, runs frames of 1/30 s and turns typed lines into the player's input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game {
	public const float frame = 1 / 30f;
	const string actions = "thrustL thrustU thrustF thrustB thrustD thrustR shoot doNothing turnL turnR turnU turnD rollL rollR";
	public static Timeywimey clock;
	public static CShipControlPlayer player;
	public static Transform cam;
	public static GameObject button;

	public static void Main() {
		Start();
		Console.WriteLine(Status());
		for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Command(line));
	}

	/// <summary>Registers the prefabs and scene 0, makes Persist, and runs the first frames.</summary>
	public static void Start() {
		Prefab("Pod", "Friend", 1, 0.2f, false, false);
		Prefab("EnemyShip", "Foe", 1, 0.2f, true, false);
		Prefab("Round", "Foe", 1, 0.2f, true, true);
		Prefab("FriendBullet", "FriendBullet", 0.5f, 1, false, false);
		Prefab("FoeBullet", "FoeBullet", 0.5f, 1, false, false);
		var explosion = new GameObject("ShipExplosion") { tag = "Explosion" };
		explosion.AddComponent<ParticleSystem>();
		Resources.Add("Prefabs/ShipExplosion", explosion);
		SceneManager.scenes[0] = Scene;
		var old = (Persist)UnityEngine.Object.FindObjectOfType(typeof(Persist));
		if (old != null) UnityEngine.Object.Destroy(old.gameObject);
		new GameObject("Persist").AddComponent<Persist>();
		SceneManager.LoadScene(0);
		Engine.Frame(frame);
		Engine.Frame(frame);
	}

	/// <summary>A ship or bullet: a collider smaller than the distance to its shoot points.</summary>
	static T Ship<T>(string name, string tag, float radius) where T : CShipControl, new() {
		var ship = new GameObject(name) { tag = tag };
		ship.AddComponent<SphereCollider>().radius = radius;
		var control = ship.AddComponent<T>();
		control.shootpoint1 = new Vector3(-2, 0, 3);
		control.shootpoint2 = new Vector3(2, 0, 3);
		return control;
	}

	static void Prefab(string name, string tag, float radius, float maxspeed, bool canShoot, bool bossFight) {
		var ai = Ship<CShipControlAI>(name, tag, radius);
		ai.maxspeed = maxspeed;
		ai.canShoot = canShoot;
		ai.bossFight = bossFight;
		Resources.Add("Prefabs/" + name, ai.gameObject);
	}

	static GameObject Child(string name, Transform parent) {
		var child = new GameObject(name);
		child.transform.parent = parent;
		return child;
	}

	static GameObject Label(string name, string text) {
		var label = new GameObject(name);
		label.AddComponent<Text>().text = text;
		return label;
	}

	static void Scene() {
		clock = new GameObject("Timeywimey").AddComponent<Timeywimey>();
		clock.paused = true;
		clock.levelNumberText = Label("LevelNumber", "");
		clock.levelNumberText.AddComponent<LevelNumber>();
		clock.turnsText = Label("Turns", "");
		clock.ludumFinita = Label("ludumFinita", "Ludum finita");
		player = Ship<CShipControlPlayer>("Player", "Friend", 1);
		player.canShoot = true;
		Child("body1", player.transform);
		Child("body2", player.transform);
		// The rig rides on the player's ship, which is kept when it dies so that the camera stays.
		var theta = Child("CamTheta", player.transform);
		theta.AddComponent<CamThetaScript>();
		var phi = Child("CamPhi", theta.transform);
		phi.AddComponent<CamPhiScript>();
		var camera = Child("Camera", phi.transform);
		camera.AddComponent<CamZoom>();
		cam = camera.transform;
		cam.localPosition = new Vector3(0, 0, -20);
		button = new GameObject("Button");
		button.AddComponent<ClickButton>();
	}

	/// <summary>Carries out one typed line and returns what the host prints for it.</summary>
	public static string Command(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.FirstOrDefault() ?? "";
		if (actions.Split(' ').Contains(command)) {
			player.gameObject.SendMessage(command);
			for (int i = 0; i < 300 && !clock.IsPaused(); i++) Engine.Frame(frame);
		} else if (command == "drag" && words.Length == 3 && float.TryParse(words[1], out float dx) && float.TryParse(words[2], out float dy)) {
			Input.buttons.Add(1);
			Input.axes["Mouse X"] = dx;
			Input.axes["Mouse Y"] = dy;
			Engine.Frame(frame);
		} else if (command == "scroll" && words.Length == 2 && float.TryParse(words[1], out float n)) {
			Input.axes["Mouse ScrollWheel"] = n;
			Engine.Frame(frame);
		} else if (command == "click") {
			button.SendMessage("OnMouseDown");
		} else if (command == "space" || command == "escape") {
			Input.keys.Add(command == "space" ? KeyCode.Space : KeyCode.Escape);
			Engine.Frame(frame);
			// The scene that the key reloads starts on the next frame.
			Engine.Frame(frame);
		} else {
			return "commands: " + actions + " drag DX DY, scroll N, click, space, escape";
		}
		return Status();
	}

	public static string Status() {
		string TextOf(GameObject g) => g.GetComponent<Text>().text;
		var counts = new[] { "Friend", "Foe", "FriendBullet", "FoeBullet" }.Select(t => t + " " + GameObject.FindGameObjectsWithTag(t).Length);
		return string.Join(" | ", TextOf(clock.levelNumberText), TextOf(clock.turnsText),
			clock.ludumFinita.activeInHierarchy ? TextOf(clock.ludumFinita) : "-",
			"player " + player.transform.position + (player.alive ? " alive" : " dead"),
			string.Join(" ", counts), "camera " + cam.position);
	}
}
