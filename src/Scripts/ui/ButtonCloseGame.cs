using UnityEngine;

[RequireComponent(typeof(GenericButton))]
public class ButtonCloseGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Quits on mouse release over the button, not on press.
		GetComponent<GenericButton> ().releaseHandler += new ReleaseEventHandler (CloseGame);
	}

	void CloseGame(int buttonID){
		Application.Quit ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
