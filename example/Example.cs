// The start: builds what Unity's scene "Game" and its prefabs would hold (blank placeholders, no art), then plays from typed lines.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Example {
	// Registers the prefabs and the scene "Game"
	public static void Setup () {
		Resources.builders ["Planet"] = Planet;
		foreach (string shape in new [] { "GeoCube", "GeoCylinder", "GeoSphere", "GeoTriangle", "GeoTube" })
			Resources.builders [shape] = () => Shape (shape);
		// A small spinning sphere of radius 0.05; as a trigger it reports OnTriggerEnter instead
		// of pushing the ball.
		Resources.builders ["TimePowerup"] = () => Spin (Sphere (new GameObject ("TimePowerup"), 0.05f, true).AddComponent<TimePowerup> ().gameObject);
		SceneManager.builders ["Game"] = Game;
	}

	static GameObject Sphere (GameObject go, float radius, bool isTrigger = false) {
		SphereCollider collider = go.AddComponent<SphereCollider> ();
		collider.radius = radius;
		collider.isTrigger = isTrigger;
		return go;
	}

	static GameObject Spin (GameObject go) {
		Rotate rotate = go.AddComponent<Rotate> ();
		rotate.rotateAxis = Vector3.up;
		rotate.rotateAmount = 45;
		return go;
	}

	static GameObject Child (GameObject parent, string name) {
		var go = new GameObject (name);
		go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Planet () {
		GameObject go = Sphere (Sphere (new GameObject ("Planet"), 0.4f), 0.8f, true);
		go.tag = "Enviroment";
		Planet planet = go.AddComponent<Planet> ();
		planet.planetBase = go.AddComponent<MeshRenderer> ();
		planet.planetColours = new [] { new Color (0.9f, 0.4f, 0.3f), new Color (0.3f, 0.7f, 0.9f), new Color (0.5f, 0.9f, 0.4f) };
		// Both start inactive; the tests expect exactly one of them to be active on each planet
		// once the scene has run.
		planet.planetTypes = new [] { Spin (Child (go, "Rings")), Child (go, "Hills") };
		foreach (GameObject type in planet.planetTypes)
			type.SetActive (false);
		return go;
	}

	static GameObject Shape (string name) {
		var go = new GameObject (name);
		go.AddComponent<Rigidbody> ();
		Sphere (go, 0.3f).AddComponent<Gravity> ();
		go.AddComponent<GrabObject> ();
		return go;
	}

	static tk2dTextMesh Text (GameObject parent, string name) => Child (parent, name).AddComponent<tk2dTextMesh> ();

	// A button at screen point (x, 0) of MenuCamera
	static GameObject Button (GameObject parent, string label, float x) {
		GameObject go = Sphere (Child (parent, label), 0.5f);
		go.AddComponent<tk2dTextMesh> ().text = label;
		go.tag = "MenuButton";
		// MenuCamera sits at z -1000 looking along +z, so a click at (x, 0) casts from (x, 0,
		// -1000) and meets this sphere of radius 0.5 at distance 9.5.
		go.transform.position = new Vector3 (x, 0, -990);
		go.AddComponent<GenericButton> ();
		return go;
	}

	static void Game () {
		var audio = new GameObject ("AudioController");
		AudioController audioController = audio.AddComponent<AudioController> ();
		audioController.audioSource = audio.AddComponent<AudioSource> ();
		// One named clip per SoundNames entry, so the names printed after ~ are the enum's names.
		audioController.audioSounds = Enum.GetNames (typeof (AudioController.SoundNames)).Select (n => new AudioClip { name = n }).ToArray ();

		var ball = new GameObject ("Player");
		ball.tag = "Player";
		ball.AddComponent<Rigidbody> ();
		Player player = Sphere (ball, 0.5f).AddComponent<Player> ();
		player.movingAudio = ball.AddComponent<AudioSource> ();

		var view = new GameObject ("Main Camera");
		view.tag = "MainCamera";
		player.mainCam = view.AddComponent<Camera> ();
		CameraFollow follow = view.AddComponent<CameraFollow> ();
		follow.player = player;
		follow.targetFollow = follow.scaleTransform = ball.transform;

		new GameObject ("MenuCamera").AddComponent<Camera> ().transform.position = new Vector3 (0, 0, -1000);

		GameManager gameManager = new GameObject ("GameManager").AddComponent<GameManager> ();
		gameManager.player = player;
		gameManager.hudObject = new GameObject ("HUD");
		gameManager.timeRemaining = Text (gameManager.hudObject, "Time");
		gameManager.objectsOnPlayer = Text (gameManager.hudObject, "Objects");
		gameManager.gameOverObject = new GameObject ("GameOver");
		gameManager.gameOverScored = Text (gameManager.gameOverObject, "Scored");
		Button (gameManager.gameOverObject, "Retry", -2).AddComponent<ButtonLoadScene> ().sceneName = "Game";
		Button (gameManager.gameOverObject, "Quit", 2).AddComponent<ButtonCloseGame> ();
		gameManager.gameOverObject.SetActive (false);

		new GameObject ("PlanetGeneration").AddComponent<PlanetGeneration> ();
	}

	static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame ();
	}

	static void Main () {
		Setup ();
		// LoadScene only marks the scene as pending; this frame builds it at its end, so the
		// scene's Start calls come in the next frame.
		SceneManager.LoadScene ("Game");
		Engine.Frame ();
		for (string line; !Application.quitCalled && (line = Console.ReadLine ()) != null; ) {
			// Either "click x y" with numbers that may be negative or decimal, or a key name or
			// "wait" with an optional frame count of up to six digits, such as "D 30".
			Match match = Regex.Match (line, @"^click (-?\d+(?:\.\d+)?) (-?\d+(?:\.\d+)?)$|^(wait|W|A|S|D|Space|Escape)(?: (\d{1,6}))?$");
			if (match.Groups [1].Success) {
				Input.mousePosition = new Vector3 (float.Parse (match.Groups [1].Value), float.Parse (match.Groups [2].Value), 0);
				// Down for one frame, then up for one, so both the press and the release show as
				// edges.
				Input.SetMouse (true);
				Frames (1);
				Input.SetMouse (false);
				Frames (1);
			} else if (match.Success) {
				bool wait = match.Groups [3].Value == "wait";
				// For wait the key is 0 and SetKey gets false, so no key is pressed during its
				// frames.
				KeyCode key = wait ? 0 : Enum.Parse<KeyCode> (match.Groups [3].Value);
				Input.SetKey (key, !wait);
				Frames (match.Groups [4].Success ? int.Parse (match.Groups [4].Value) : 1);
				Input.SetKey (key, false);
			} else {
				Console.WriteLine ("can't read: " + line);
				continue;
			}
			// One line per command: the text of every active tk2dTextMesh joined by " | ", then "
			// ~" and the name of each clip played; clearing the list keeps each line to this
			// command's sounds.
			Console.WriteLine (string.Join (" | ", UnityEngine.Object.FindObjectsOfType<tk2dTextMesh> ().Select (t => t.text)) + string.Concat (AudioSource.played.Select (c => " ~" + c.name)));
			AudioSource.played.Clear ();
		}
	}
}
