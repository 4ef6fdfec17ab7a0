/*
 * Rolls the player ball with camera-relative torque from the gamepad's left stick or WASD. It
 * jumps away from the current planet when touching its surface and pulls itself toward that planet
 * each frame. All forces scale with numberOfObjects. Input stops once GameManager.isFinished is
 * set. A looping roll sound fades in while moving and out when idle.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	private static Player inst;

	public Camera mainCam;

	[HideInInspector]
	public bool isJumping = false;

	private Rigidbody rigidBody;
	public Planet currentPlanet;

	private bool isColliding = false;
	
	/// <summary>
	/// Keeping the previous pad state lets Update spot the frame the A button is let go.
	/// </summary>
	private XInputDotNetPure.GamePadState state;
	private XInputDotNetPure.GamePadState prevState;

	[HideInInspector]
	public int numberOfObjects = 1;

	public AudioSource movingAudio;

	public static Player Instance(){
		return inst;
	}

	void Awake(){
		inst = this;
		rigidBody = GetComponent<Rigidbody> ();
	}

	// Use this for initialization
	void Start () {
		// Spawns on a sphere of radius 0.4 times the current planet's width, matching the
		// collectable shapes.
		transform.position = currentPlanet.transform.position + (Random.onUnitSphere * (currentPlanet.planetWidth*0.4f));
	}
	
	// Update is called once per frame
	void Update () {

		bool isMoving = false;

		if(!GameManager.isFinished)
		{
			// Torque grows by 6 per attached object so a bigger ball still rolls.
			float addTorque = 6 * numberOfObjects;
			Vector3 downDirection = (currentPlanet.transform.position - transform.position).normalized;

			XInputDotNetPure.GamePadState tempState = XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One);
			if(tempState.IsConnected)
			{
				prevState = state;
				state = XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One);

				rigidBody.AddTorque(mainCam.transform.right * addTorque * state.ThumbSticks.Left.Y);
				rigidBody.AddTorque(mainCam.transform.up * addTorque * -state.ThumbSticks.Left.X);

				if(Mathf.Abs(state.ThumbSticks.Left.X) > 0.0f ||Mathf.Abs(state.ThumbSticks.Left.Y) > 0.0f )
				{
					isMoving = true;
				}

				// A jump fires on the release of A, not the press, and only while touching the
				// surface.
				if(prevState.Buttons.A == XInputDotNetPure.ButtonState.Pressed)
				{
					if(state.Buttons.A == XInputDotNetPure.ButtonState.Released && isColliding){
						// The impulse is 4 per object, capped at 160 from 40 objects on.
						float newJumpForce = Mathf.Clamp(4 * numberOfObjects,0,160);
						rigidBody.AddForce (-downDirection * newJumpForce,ForceMode.Impulse);
						isJumping = true;
						
						AudioController.Instance().PlaySound(AudioController.SoundNames.Jump);
					}
				}
			}

			if(Input.GetKey(KeyCode.W))
			{
				rigidBody.AddTorque(mainCam.transform.right * addTorque);
				isMoving = true;
			}else if(Input.GetKey(KeyCode.S)){
				rigidBody.AddTorque(-mainCam.transform.right * addTorque);
				isMoving = true;
			}

			if(Input.GetKey(KeyCode.A))
			{
				rigidBody.AddTorque(mainCam.transform.up * addTorque);
				isMoving = true;
			}else if(Input.GetKey(KeyCode.D)){
				rigidBody.AddTorque(-mainCam.transform.up * addTorque);
				isMoving = true;
			}
			
			if(Input.GetKeyDown(KeyCode.Space) && isColliding){
				float newJumpForce = Mathf.Clamp(4 * numberOfObjects,0,160);
				rigidBody.AddForce (-downDirection * newJumpForce,ForceMode.Impulse);
				isJumping = true;

				AudioController.Instance().PlaySound(AudioController.SoundNames.Jump);
			}

			// Extra pull toward the planet, 301.84 per object per second, keeps the
			// heavier-jumping ball on the surface.
			rigidBody.AddForce (downDirection * numberOfObjects * 301.84f * Time.deltaTime);
		}

		if(!isMoving){
			// Volume falls at 0.9 per second and rises at 0.5, so silence to full takes two
			// seconds.
			movingAudio.volume -= 0.9f *Time.deltaTime;
		}else{
			movingAudio.volume += 0.5f *Time.deltaTime;
		}

		movingAudio.volume = Mathf.Clamp(movingAudio.volume,0,1);
	}

	void FixedUpdate(){
		// Cleared before each physics step and set again by OnCollisionStay, so Update sees
		// contact from the latest step only.
		isColliding = false;
	}

	void OnCollisionEnter(Collision collision){
		if (collision.transform.tag == "Enviroment") {
			// Landing ends the jump, after which Planet triggers stop capturing the player.
			isJumping = false;
		}
	}

	void OnCollisionStay(Collision collision){
		if (collision.transform.tag == "Enviroment") {
			isColliding = true;
		}
	}
}
