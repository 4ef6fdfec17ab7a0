// Tests: the example's scene "Game" played on the engine's stand-in, one frame at a time.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
using Xunit;

/// <summary>
/// Engine, audio and gamepad state are static and shared by every test; Load resets the sounds, the
/// random seed and the pad, and the scene load clears the old objects.
/// </summary>
public class GameTests {
	Player player;
	Rigidbody ball;
	GameManager game;

	/// <summary>
	/// The fixed seed makes the random choices repeatable; the extra frame is needed because the
	/// first one only builds the scene at its end, so Load (10) runs 11 frames and the scene lives
	/// through 10.
	/// </summary>
	void Load (int frames) {
		AudioSource.played.Clear ();
		Random.InitState (3);
		GamePad.state = new GamePadState ();
		Example.Setup ();
		SceneManager.LoadScene ("Game");
		Run (frames + 1);
		player = Object.FindObjectOfType<Player> ();
		ball = player.GetComponent<Rigidbody> ();
		game = Object.FindObjectOfType<GameManager> ();
	}

	/// <summary>
	/// With hold false this just plays frames with no key; a held key shows in GetKeyDown only on
	/// the first frame and is let go after the last.
	/// </summary>
	static void Run (int frames, KeyCode key = KeyCode.W, bool hold = false) {
		Input.SetKey (key, hold);
		for (int i = 0; i < frames; i++)
			Engine.Frame ();
		Input.SetKey (key, false);
	}

	static string Played () {
		string names = string.Join (" ", AudioSource.played.Select (c => c.name));
		AudioSource.played.Clear ();
		return names;
	}

	Vector3 Away => (player.transform.position - player.currentPlanet.transform.position).normalized;

	/// <summary>
	/// The change of angular velocity along the axis over one frame, divided by the number of
	/// objects on the ball.
	/// </summary>
	float Spin (Vector3 axis, KeyCode key, bool hold = true) {
		Vector3 before = ball.angularVelocity;
		Run (1, key, hold);
		return Vector3.Dot (ball.angularVelocity - before, axis) / player.numberOfObjects;
	}

	[Fact]
	public void PlanetsAreLaidOutAndTheBallStartsOnOne () {
		Load (10);
		Assert.Equal ("SuckSound", Played ());
		Planet[] planets = Object.FindObjectsOfType<Planet> ();
		Planet start = planets.Single (p => p.startPlanet);
		foreach (Planet p in planets) {
			// The predicate also matches p itself, so Single means no other planet lies within 10
			// units of it.
			Assert.Single (planets, q => Vector3.Distance (p.transform.position, q.transform.position) <= 10);
			Assert.Contains (p.planetBase.material.color, p.planetColours);
			Assert.Single (p.planetTypes, t => t.activeSelf);
			Assert.Equal (p.planetWidth, Object.FindObjectsOfType<Gravity> ().Count (g => g.rigidBodyPlanet == p));
		}
		Assert.InRange (Object.FindObjectsOfType<TimePowerup> ().Length, 1, planets.Length / 3);
		Assert.Equal (start, player.currentPlanet);
		Assert.Equal (start.planetWidth * 0.4f + 0.5f, Vector3.Distance (player.transform.position, start.transform.position), 1);
		Assert.Equal (start.planetColour * 0.4f, Camera.main.backgroundColor);
	}

	[Fact]
	public void KeysRollTheBallAndGravityPullsItAndTheShapes () {
		Load (70);
		Assert.Equal (0, player.movingAudio.volume);
		Transform cam = player.mainCam.transform;
		Assert.All (new [] { Spin (cam.right, KeyCode.W), Spin (-cam.right, KeyCode.S), Spin (cam.up, KeyCode.A), Spin (-cam.up, KeyCode.D) }, f => Assert.Equal (0.1f, f, 3));
		Run (26, KeyCode.W, true);
		Assert.Equal (0.25f, player.movingAudio.volume, 2);

		player.numberOfObjects = 2;
		// The ball is lifted 3 units and the shape's offset from its planet doubled, then both
		// velocities zeroed so one frame shows only the pulls.
		player.transform.position += Away * 3;
		Gravity shape = Object.FindObjectsOfType<Gravity> ().First (g => g.enabled);
		shape.transform.position += shape.transform.position - shape.rigidBodyPlanet.transform.position;
		Rigidbody body = shape.GetComponent<Rigidbody> ();
		body.velocity = ball.velocity = new Vector3 ();
		Run (1);
		Assert.Equal (-2 * 301.84f / 3600, Vector3.Dot (ball.velocity, Away), 3);
		Assert.Equal (203.84f / 3600, body.velocity.magnitude, 3);
	}

	[Fact]
	public void SpaceJumpsOnlyFromThePlanet () {
		Load (30);
		Vector3 away = Away;
		Played ();
		Run (1, KeyCode.Space, true);
		Assert.True (player.isJumping);
		// Rounded to whole units, the jump's speed straight away from the planet is 4.
		Assert.Equal (4, Vector3.Dot (ball.velocity, away), 0);
		Run (5);
		// A second press five frames later, still in the air, plays no second Jump.
		Run (1, KeyCode.Space, true);
		Assert.Equal ("Jump", Played ());
	}

	[Fact]
	public void ShapesStickToTheBallAndToShapesOnIt () {
		Load (30);
		int count = player.numberOfObjects;
		// A shape that sticks takes the Player tag, so the ones not tagged so are still free.
		Transform[] free = Object.FindObjectsOfType<GrabObject> ().Where (g => g.tag != "Player").Select (g => g.transform).ToArray ();
		Played ();
		free [0].position = player.transform.position + Away * 0.7f;
		Run (1);
		Assert.Equal ("Player", free [0].tag);
		Assert.False (free [0].GetComponent<Gravity> ().enabled);
		Assert.Equal ("ConnectShape", Played ());
		Assert.Equal ("objects " + (count + 1) + "x", game.objectsOnPlayer.text);
		free [1].position = free [0].position + Away * (0.6f * free [0].localScale.x);
		Run (1);
		Assert.Equal (count + 2, player.numberOfObjects);
	}

	[Fact]
	public void OnlyAJumpingBallChangesPlanetInItsPullZone () {
		Load (30);
		Planet other = Object.FindObjectsOfType<Planet> ().First (p => p != player.currentPlanet);
		// Moved far from the other planets so the ball reaches its pull zone only where the test
		// puts it.
		other.transform.position = new Vector3 (0, -500, 0);
		Played ();
		foreach (bool jumping in new [] { false, true }) {
			player.transform.position = new Vector3 ();
			Run (1);
			Assert.NotEqual (other, player.currentPlanet);
			player.isJumping = jumping;
			// 0.6 of the planet's width from its centre; only the round with the ball jumping ends
			// with the switch.
			player.transform.position = other.transform.position + Vector3.up * (other.planetWidth * 0.6f);
			Run (1);
		}
		Assert.Equal (other, player.currentPlanet);
		Assert.Equal ("SuckSound", Played ());
	}

	[Fact]
	public void TimePowerupAddsFifteenSecondsAndGoes () {
		Load (1);
		TimePowerup powerup = Object.FindObjectOfType<TimePowerup> ();
		player.transform.position = powerup.transform.position;
		Run (1);
		Assert.Equal ("2:14", game.timeRemaining.text);
		Assert.DoesNotContain (powerup, Object.FindObjectsOfType<TimePowerup> ());
	}

	[Fact]
	public void ClockCountsDownAndEscapeEndsTheGame () {
		Load (90);
		// The scene has run 90 frames here, 1.5 s at 1/60 s each.
		Assert.Equal ("1:58", game.timeRemaining.text);
		Run (2, KeyCode.Escape, true);
		Assert.False (game.hudObject.activeSelf);
		Assert.Equal ("YOU SCORED " + player.numberOfObjects + "x!", game.gameOverScored.text);
		// Once the game is over, W no longer spins the ball.
		Assert.Equal (0, Spin (Vector3.up, KeyCode.W));
	}

	static void Click (float x, int frames) {
		Input.mousePosition = new Vector3 (x, 0, 0);
		Input.SetMouse (true);
		Run (frames);
		Input.SetMouse (false);
		Run (1);
	}

	[Fact]
	public void RetryStartsAgainAndQuitQuits () {
		Load (1);
		Run (3, KeyCode.Escape, true);
		GenericButton retry = GameObject.Find ("Retry").GetComponent<GenericButton> ();
		string events = "";
		retry.clickHandler += id => events += "click ";
		retry.holdHandler += id => events += "hold ";
		retry.releaseHandler += id => events += "release";
		// 0.05 s is three frames of 1/60 s, fewer than the four frames the click below holds, so
		// the hold event can come before the release.
		retry.totalHoldTime = 0.05f;
		Played ();
		Click (-2, 4);
		Assert.Equal ("ButtonClick ButtonClick", Played ());
		Assert.Equal ("click hold release", events);
		Assert.NotEqual (game, Object.FindObjectOfType<GameManager> ());

		Run (3, KeyCode.Escape, true);
		// The flag is static and outlives scene loads, so it is cleared before the Quit click is
		// checked.
		Application.quitCalled = false;
		Click (2, 1);
		Assert.True (Application.quitCalled);
	}

	[Fact]
	public void GamepadStickRollsAndReleasingAJumps () {
		Load (30);
		var pad = new GamePadState { IsConnected = true };
		pad.ThumbSticks.Left.Y = 1;
		pad.Buttons.A = ButtonState.Pressed;
		GamePad.state = pad;
		// W is not held here, so the 0.1 spin comes from the stick alone.
		Assert.Equal (0.1f, Spin (player.mainCam.transform.right, KeyCode.W, false), 3);
		pad.Buttons.A = ButtonState.Released;
		GamePad.state = pad;
		Assert.False (player.isJumping);
		// The jump comes on the frame after A is released.
		Run (1);
		Assert.True (player.isJumping);
	}

	[Fact]
	public void CameraFollowsTheBallAndBacksOffAsItGrows () {
		Load (60);
		Transform cam = player.mainCam.transform;
		// The camera looks straight at the planet: its forward is opposite to Away.
		Assert.Equal (-1, Vector3.Dot (cam.forward, Away), 3);
		player.numberOfObjects = 30;
		Run (60);
		// With 30 objects the camera settles about 12 units from the ball, to whole units.
		Assert.Equal (12, Vector3.Distance (cam.position, player.transform.position), 0);
		Rotate rotate = Object.FindObjectOfType<Rotate> ();
		Vector3 forward = rotate.transform.forward;
		Run (1);
		Assert.NotEqual (forward, rotate.transform.forward);
	}
}
