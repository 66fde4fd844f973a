/*
 * Moves the player with a CharacterController, picks an animation name, applies jump, fly and
 * gravity, and tilts the body to match the ground below. Input comes one of three ways, chosen by
 * axesInputType: FixedUpdate polls the touch joystick (falling back to the Vertical and Horizontal
 * axes), a callback bound to the joystick, or outside calls to GetPlayerAxes. Each way ends in
 * MoveCharacter unless is_stop is set. fly_up and fly_down raise flags that MoveCharacter reads
 * for half a second, until a coroutine clears them. Start must run before FixedUpdate so that
 * controller and playerbrain are set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_Movement : MonoBehaviour {
	public float speed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	private Vector3 moveDirection = Vector3.zero;
	public float angular_speed = 10;
	private RaycastHit hit;
	Vector3 surfaceNormal;
	Vector3 forwardRelativeToSurfaceNormal;

    public enum AxesInputType : byte { GetAxis = 0, BindAxes, Broadcasting }

    public bool is_stop;
    public Animator_Object animator;
	public Terrain terrain;

	public GameObject Wings_queen;
	public GameObject Wings_male;

    public AxesInputType axesInputType;

    private bool binded;
    private CharacterController controller;
    private Player_Brain playerbrain;
	private bool is_flying;
	private bool fly_up_ok;
    public Vector3 local_position;
	public bool fly_down_ok;

    /// <summary>
    /// Callback registered with TCKInput.BindAxes in FixedUpdate. The joystick y goes in as
    /// vertical and x as horizontal, which matches MoveCharacter's parameter order.
    /// </summary>
    void BindPlayerAxes( float x, float y, TouchControlsKit.ETouchPhase tPhase ) { if (is_stop != true) MoveCharacter(y,x); }

    public void GetPlayerAxes(float x, float y, TouchControlsKit.ETouchPhase tPhase)
    {
        // Only Broadcasting mode moves the character here, and not while is_stop holds it. The other
        // modes take input through the binding or through polling in FixedUpdate.
        if( axesInputType != AxesInputType.Broadcasting || is_stop == true) return;

		MoveCharacter(y,x);
    }

	// Use this for initialization
	void Start () {
		controller = GetComponent<CharacterController>();
		playerbrain = GetComponent<Player_Brain>();
        local_position = this.transform.localPosition;

    }
	void Update(){
		if (is_stop == true) {
			
		}
	}
	void LateUpdate(){
		if (is_stop == true) {

		}
	}
	void FixedUpdate () {

		// Runs every physics step, so any speed set in the inspector is overwritten: energy at or
		// above 0.5 gives speed 7 and the run flag, and anything lower gives 3.5.
		if (playerbrain.enegy_level >= 0.5) {
			speed = 7;
			animator.is_run = true;
		} else {
			speed = 3.5f;

			animator.is_run = false;
		}
		// A step that binds or unbinds returns at once without moving or aligning, so a mode
		// change takes effect on the next step.
		if( axesInputType == AxesInputType.BindAxes && !binded )
		{
			TouchControlsKit.TCKInput.BindAxes("Joystick", BindPlayerAxes);
			binded = true;
			return;
		}
		else if( axesInputType != AxesInputType.BindAxes && binded )
		{
			TouchControlsKit.TCKInput.UnbindAxes("Joystick", BindPlayerAxes);

			binded = false;
			return;
		}
		else if( axesInputType != AxesInputType.GetAxis ) { CharacterFaceRelativeToSurface (); return; }
		float vertical = TouchControlsKit.TCKInput.GetAxis("Joystick").y;
		float horizontal = TouchControlsKit.TCKInput.GetAxis("Joystick").x;
		// A joystick at rest falls back to the keyboard or gamepad axes.
		if( vertical == 0 && horizontal == 0 )
		{
			vertical = Input.GetAxis("Vertical");
			horizontal = Input.GetAxis("Horizontal");
		}


		if (is_stop != true) {
			
			MoveCharacter (vertical, horizontal);
		}

		CharacterFaceRelativeToSurface ();

	}
	/// <summary>
	/// fly_up_ok makes MoveCharacter act as if Jump were held for 0.5 seconds. Calling this twice
	/// starts two coroutines, and the first one to finish clears the flag.
	/// </summary>
	public void fly_up(){
		is_flying = true;
		if (is_flying == true) {
			fly_up_ok = true;
			gravity = 100;
			StartCoroutine(stop_flying());
		}
	}
	public void fly_down(){
		is_flying = true;
		if (is_flying == true) {
			fly_down_ok = true;
			gravity = 100;
			StartCoroutine(stop_flying_down());
		}
	}
	IEnumerator stop_flying(){
		yield return new WaitForSeconds (0.5f);
		fly_up_ok = false;
	}

	IEnumerator stop_flying_down(){
		yield return new WaitForSeconds (0.5f);
		fly_down_ok = false;
	}

	void MoveCharacter(float vertical, float horizontal) {
		
        // Only forward and back along local z; horizontal input turns the body further down
        // instead of strafing.
        moveDirection = new Vector3(0, 0, vertical);

		// With input of 0.1 or more on either axis: airborne with the ground 1.7 or more below
		// gives "run", otherwise "walk2". With no input: grounded gives "idle" and airborne gives
		// "run". A ray that hits nothing leaves distance at 1000, which counts as high.
		if(Mathf.Abs(horizontal) >= 0.1f || Mathf.Abs(moveDirection.z) >= 0.1f){
		if (controller.isGrounded == false) {

			float distance = 1000;

			if (Physics.Raycast(transform.position, -Vector3.up, out hit)){
				distance = hit.distance;
			}
			if (distance >= 1.7f) {
				animator.animate_string = "run";
			} else {
		
				animator.animate_string = "walk2";
			
			}
		}else{
		      
            animator.animate_string = "walk2";
		}
		}else{
			if (controller.isGrounded == true) {
				animator.animate_string = "idle";
			}else{
				animator.animate_string = "run";
			}
		}
        // Example: vertical 1 at speed 7 gives 7 units per second along the current facing.
        moveDirection = transform.TransformDirection(moveDirection);
        moveDirection *= speed;

        if (Input.GetButton("Jump") || fly_up_ok == true)
        {
			// Jump speed is jumpSpeed below z 26 and 18 from z 26 on.
			if (this.transform.position.z < 26) {
				moveDirection.y = jumpSpeed;
			} else {
				moveDirection.y = 18;
			}
        }
		// Example: horizontal 1, speed 7 and deltaTime 0.02 give 1 × 0.02 × 7 × 30 = 4.2 degrees
		// of yaw per call.
		transform.Rotate (new Vector3(0,(horizontal*Time.deltaTime*speed)*30,0));
		// This overrides the gravity that fly_up and fly_down set.
		if (is_flying == true && controller.isGrounded == false) {
			gravity = 100;

		} else {
			gravity = 20;
		}
		
		if (fly_down_ok == true) {
			moveDirection.y -=(jumpSpeed*1);
			
		}	
		// moveDirection is rebuilt on every call, so vertical velocity does not build up across
		// frames. Grounded with no jump, gravity 20 and deltaTime 0.02, y is −0.4, which moves the
		// controller down by 0.008.
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection*Time.deltaTime);

    }
	void CharacterFaceRelativeToSurface()
	{
		// A 10-unit ray along local down takes the normal only from "environment" or "terrain"
		// tags; otherwise world up is used. Crossing right with that normal keeps the heading
		// while the up axis follows the surface. The Lerp factor of deltaTime × angular_speed
		// (0.02 × 10 = 0.2) closes a fifth of the gap each step.
		surfaceNormal = new Vector3 (0, 1, 0);
		if (Physics.Raycast (transform.position, -transform.up, out hit ,10)) {
			if (hit.transform.gameObject.tag == "environment" || hit.transform.gameObject.tag == "terrain") {
				surfaceNormal = hit.normal;
			}
		}


		forwardRelativeToSurfaceNormal = Vector3.Cross (transform.right, surfaceNormal);
		Quaternion newRotation = Quaternion.LookRotation (forwardRelativeToSurfaceNormal, surfaceNormal);
		transform.rotation = Quaternion.Lerp (transform.rotation, newRotation, Time.deltaTime * angular_speed);
	}
	protected Quaternion lookRotation;
	public void update_roation(Vector3 direct){
		// For z up to 29, a 2.1-long ray from 2 units above the player reads "environment"
		// normals; beyond that the terrain's own normal is used.
		Vector3 normal = new Vector3 (0, 1, 0);
		Vector3 lookDirection = direct;
		if (this.transform.position.z <= 29) {



			Debug.DrawRay (this.transform.position + new Vector3 (0, 2, 0), (-this.transform.up) * 6.1f, Color.red);
			if (Physics.Raycast (this.transform.position + new Vector3 (0, 2, 0), -this.transform.up, out hit , 2.1f)) {
				if (hit.transform.gameObject.tag == "environment") {
					normal = hit.normal;
				} 
			}
		} else {
			normal = GetTerrainNormal ();
		}
		
		lookDirection.y = 0f;

		// If the flattened direction or the normal is too short, the previous lookRotation is
		// kept. The Slerp factor deltaTime / 0.2 is 0.1 at a 0.02 step.
		if ((lookDirection.magnitude > 0.1f)&&(normal.magnitude > 0.1f)) 
		{

			Quaternion look_rot = Quaternion.LookRotation (lookDirection, Vector3.up);
			Quaternion normal_rot = Quaternion.FromToRotation (Vector3.up, normal);

			this.lookRotation = normal_rot*look_rot;
		}
		transform.rotation = Quaternion.Slerp (transform.rotation, this.lookRotation, Time.deltaTime / 0.2f);
	}

	private Vector3 GetTerrainNormal()
	{
		// Converts world position to normalized terrain coordinates. For example, 50 units in on a
		// 200-wide terrain gives 0.25.
		Vector3 playerRelativePosition = transform.position - terrain.transform.position;
		Vector2 pos = new Vector2 ( playerRelativePosition.x / terrain.terrainData.size.x, playerRelativePosition.z/ terrain.terrainData.size.z);
		Vector3 normal = terrain.terrainData.GetInterpolatedNormal (pos.x, pos.y);
		return normal;
	}


}
