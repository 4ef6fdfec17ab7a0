/*
 * Counts the match down and shows the remaining time and object count each frame. When time runs
 * out it swaps the HUD for the game-over panel and sets the static isFinished flag, which stops
 * Player input. Then it disables itself.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	private static GameManager inst;
	public static bool isFinished = false;

	public tk2dTextMesh timeRemaining;
	public tk2dTextMesh objectsOnPlayer;
	public tk2dTextMesh gameOverScored;

	public Player player;

	public GameObject hudObject;
	public GameObject gameOverObject;

	private float timeLeft;
	public float matchTime = 120.0f;

	public static GameManager Instance(){
		return inst;
	}

	void Awake(){
		inst = this;
		// The flag is static and outlives a scene reload, so each new match must clear it.
		isFinished = false;
		timeLeft = matchTime;
	}
	
	/// <summary>
	/// Truncates to hundredths, then splits into whole minutes and seconds: 125.7 becomes 12570,
	/// giving 2 minutes and 5 seconds, shown as "2:05".
	/// </summary>
	string FormatSeconds(float elapsed) {
		int d = (int)(elapsed * 100.0f);
		int minutes = d / (60 * 100);
		int seconds = (d % (60 * 100)) / 100;
		
		return System.String.Format("{0:0}:{1:00}", minutes, seconds);
	}

	public void AddTime(){
		timeLeft += 15;
	}

	void Update () {
		// The else branch runs on only one frame, because disabling the component stops further
		// Update calls.
		if(timeLeft >= 0)
		{
			timeLeft -= Time.deltaTime;
			timeRemaining.text = FormatSeconds(timeLeft);
		}else{
			hudObject.SetActive(false);
			gameOverObject.SetActive(true);
			isFinished = true;

			gameOverScored.text = "YOU SCORED " + player.numberOfObjects.ToString() + "x!";

			this.enabled = false;
		}

		// Escape forces the game-over branch on the next frame.
		if(Input.GetKeyDown(KeyCode.Escape))
			timeLeft = -1;

		objectsOnPlayer.text = "objects " + player.numberOfObjects.ToString()+"x";
	}
}
