/*
 * A mouse-driven 3D button. Each frame it raycasts from MenuCamera through the cursor. If the hit
 * is this object and it is tagged MenuButton, it plays a hover sound and scales up. It raises
 * click, release and repeated hold events to subscribers, such as the scene-loading and quit
 * buttons.
 */
using UnityEngine;

public delegate void ClickEventHandler(int buttonID);
public delegate void ReleaseEventHandler(int buttonID);
public delegate void HoldEventHandler(int buttonID);

public class GenericButton : MonoBehaviour {
	
	public event ClickEventHandler clickHandler;
	public event ReleaseEventHandler releaseHandler;
	public event HoldEventHandler holdHandler;

	public float totalHoldTime;
	public int buttonID;

	private Camera hudCamera;
	private float holdTime;

	[HideInInspector]
	public bool isHovering = false;

	/// <summary>
	/// Set only by a press on this button, so a release fires only if the press began here.
	/// </summary>
	bool clickedButton = false;

	Vector3 initalScale;

	protected virtual void OnClickButton(int buttonID){// called when left mouse clicked
		if(clickHandler != null)
			clickHandler.Invoke(buttonID);
	}

	protected virtual void OnReleaseButton(int buttonID){
		if(releaseHandler != null)
			releaseHandler.Invoke(buttonID);
	}

	protected virtual void OnHoldButton(int buttonID){
		if(holdHandler != null)
			holdHandler.Invoke(buttonID);
	}

	void Start () {
		hudCamera = GameObject.Find("MenuCamera").GetComponent<Camera>();
		initalScale = transform.localScale;
	}

	void OnEnable(){
		// Re-enabling restarts the hold countdown from full.
		holdTime = totalHoldTime;
	}

	void OnDisable(){
		isHovering = false;
	}

	void Update () {
	
		Ray ray = hudCamera.ScreenPointToRay( Input.mousePosition );
		RaycastHit hit;

		// Objects farther than 50 units from the camera are never hit.
		if(Physics.Raycast(ray, out hit,50.0f))
		{
			if(hit.transform.tag == "MenuButton" && hit.transform == this.transform)
			{
				// The sound plays only on the frame the cursor first enters.
				if(!isHovering)
					AudioController.Instance().PlaySound(AudioController.SoundNames.ButtonClick);
				isHovering = true;

				if(Input.GetMouseButtonDown(0))
				{
					holdTime = totalHoldTime;
					AudioController.Instance().PlaySound(AudioController.SoundNames.ButtonClick);
					OnClickButton(buttonID);
					clickedButton = true;
				}else if(Input.GetMouseButtonUp(0) && clickedButton){
					OnReleaseButton(buttonID);
				}


				if(Input.GetMouseButton(0))
				{
					// A totalHoldTime of zero disables hold events. At 0.5, holding fires the
					// first hold after about half a second, then repeats about every half second.
					if(totalHoldTime != 0.0f)
					{
						if(holdTime <= 0)
						{
							holdTime = totalHoldTime;
							OnHoldButton(buttonID);
						}else{
							holdTime -= Time.deltaTime;
						}
					}


					// The button is scaled 1.2 while pressed and 1.1 while only hovered.
					transform.localScale = initalScale * 1.2f;
				}else{
					transform.localScale = initalScale * 1.1f;
				}
				
			}else{
				isHovering = false;
				transform.localScale = initalScale;
			}
		}else{
			transform.localScale = initalScale;
			isHovering = false;
	
	}

		// This must follow the release check: clearing it earlier in the frame would stop release
		// events from ever firing.
		if(Input.GetMouseButtonUp(0))
			clickedButton = false;
	}
}
