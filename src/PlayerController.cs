/*
 * Runs the deer: OnGUI turns a press on the middle of the screen into a jump request, and
 * FixedUpdate consumes it, steers by accelerometer tilt between x -80 and 80, animates jumps, pins
 * the shadow and leaves footprints. Kill and Crash set isDead, which stops input, steering and
 * footprints, but a jump in progress still finishes. The antler methods show or hide the antlers,
 * and AntlersWarn makes them blink each physics step until AntlersOff.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour {
	
	private GameController gameController;
	private CharacterController controller;
	
	private Animation deerAnim;
	
	//moves to the sides
	private float speed = 30;
	private float jumpSpeed;
	//default jump velocity
	private float jumpVel = 15;
	//current jump velocity, returns to jump velocity after every jump
	private float currentJumpVel;

	//whether avatar is currently in jumping mode
	private bool isJumping = false;
	private bool isFalling = false;
	//where does avatar normally stay
	private float groundY;
	//direct jumping values
	private float currentY;
	//current left and right bounds
	private float[] bounds = new[]{-80.0f,80.0f};
	private bool isDead = false;
	
	//sounds
	public AudioClip jumpSound;
	public AudioClip dieSound;
	
	//buttons
	public GUIStyle jumpStyle;
	public GUIStyle leftStyle;
	public GUIStyle rightStyle;
	public Texture2D leftTex, rightTex; //left and right arrows
	private bool leftButt, rightButt, jumpButt;
	
	//for making feet prints
	private int feetCount = 0;
	
	private bool antlersWarn = false;
	
	public PlayerController(){
		// Sideways speed while airborne is half the ground speed, 15.
		jumpSpeed = speed * 0.5f;
	}
	
	public virtual void  Start (){
		gameController = (GameController) GameObject.FindGameObjectsWithTag("Game")[0].GetComponent("GameController");
		controller = (CharacterController) gameObject.GetComponent("CharacterController");
		deerAnim = (Animation)GameObject.Find("deer").GetComponent("Animation");
		
		deerAnim["run"].speed = 1.7f;
		deerAnim["run"].layer = 1;
		deerAnim["run"].wrapMode = WrapMode.Loop;
		
		deerAnim["charging"].speed = 1.7f;
		deerAnim["charging"].layer = 1;
		deerAnim["charging"].wrapMode = WrapMode.Loop;
		
		deerAnim["run-headturn"].speed = 1.7f;
		deerAnim["run-headturn"].layer = 2;
		deerAnim["run-headturn"].wrapMode = WrapMode.Once;
		
		deerAnim["crash-tree"].layer = 1;
		deerAnim["crash-tree"].speed = 1.8f;
		deerAnim["crash-tree"].wrapMode = WrapMode.ClampForever;
		
		deerAnim["crash-log"].layer = 1;
		deerAnim["crash-log"].speed = 1.8f;
		deerAnim["crash-log"].wrapMode = WrapMode.ClampForever;
		
		deerAnim["killed"].layer = 1;
		deerAnim["killed"].wrapMode = WrapMode.ClampForever;
		
		deerAnim["jump"].layer = 2;
		deerAnim["jump"].speed = 0.93f;
		
		deerAnim.Play("run");
		deerAnim.CrossFade("run-headturn",0.1f);
		
		// groundY is the starting height, and every grounded step snaps back to it.
		currentY = groundY = controller.transform.position.y;
	}
	
	public virtual void OnGUI(){
		if(gameController.isRunning && (!gameController.isPaused) && !isDead){	
			// The button spans the middle three quarters of the width at full height, 100 to 700
			// on an 800-wide screen. RepeatButton stays true while held, so holding it requests
			// another jump as soon as the deer lands.
			if(GUI.RepeatButton( new Rect(Screen.width/8,0,Screen.width-Screen.width/4,Screen.height) , "", jumpStyle )){
				if(!isJumping){
					jumpButt = true;
				}
			}
		}
	}
	
	public virtual void  FixedUpdate ()
	{	
		if(!isDead){
			//jumping mechanism
			if(jumpButt && !isJumping){			
				// Stopping the clip first makes the crossfade restart the jump from its beginning.
				deerAnim.Stop("jump");
				deerAnim.CrossFade("jump",0.1f);
				
				gameObject.audio.Stop();
				gameObject.audio.PlayOneShot(jumpSound);
				isJumping = true;
				jumpButt = false;
				currentJumpVel = jumpVel;
			}
		
			//warn antlers mechanic -- flashing
			if(antlersWarn){
				// Flipping visibility every physics step makes the antlers blink.
				var isVisible = gameObject.transform.Find("deer/COG1/spine/chest/neckbase/neckmid/necktop/head/antlers").gameObject.renderer.enabled;
				gameObject.transform.Find("deer/COG1/spine/chest/neckbase/neckmid/necktop/head/antlers").gameObject.renderer.enabled = !isVisible;
			}
			
			//accelerometer based movement
			var tilt = Input.acceleration.y;

			// Steers only outside a dead zone of ±0.05 and only inward at a bound: tilt below
			// -0.05 moves while x is under 80, and tilt above 0.05 moves while x is over -80.
			if((!(tilt >= -0.05f) && controller.transform.position.x < bounds[1]) || (!(tilt <= 0.05f) && !(controller.transform.position.x <= bounds[0]))){
				// Example: tilt -0.3 on the ground moves 9 units toward +x this step and turns the
				// heading to -90 + 30 = -60 degrees.
				controller.Move(Vector3.left * tilt * ((!isJumping) ? speed : jumpSpeed));
				var movementAngle = -90 - (tilt*100);
				Vector3 deerAngles = deerAnim.transform.eulerAngles;
				deerAngles.y = movementAngle;
				deerAnim.transform.eulerAngles = deerAngles;
			}else{
				Vector3 deerAngles = deerAnim.transform.eulerAngles;
				deerAngles.y = -90;
				deerAnim.transform.eulerAngles = deerAngles;
			}
			
			Transform shadow = gameObject.transform.Find("shadow");
			Vector3 shadowPosition = shadow.position;
			shadowPosition.y = -1.519058f;
			shadow.position = shadowPosition;
			
			// Integer Range gives 0 to 999, so about one grounded step in a thousand plays the
			// head turn.
			if(!isJumping && Random.Range(0,1000) == 50){
				deerAnim.CrossFade("run-headturn",0.1f);
			}
		}
		
		
		if(!isJumping){
			Vector3 groundPosition = controller.transform.position;
			groundPosition.y = groundY;
			controller.transform.position = groundPosition;
		}
		
		if(isJumping){
			// Move takes a displacement, so the jump rises 15, 12.5, 10 and so on per step;
			// without collisions it peaks 52.5 above groundY and returns to it on the 13th step.
			controller.Move(Vector3.up * currentJumpVel);
			currentJumpVel = currentJumpVel-2.5f;
			
			if(controller.transform.position.y <= groundY){
				isJumping = false;
				Vector3 landPosition = controller.transform.position;
				landPosition.y = groundY;
				controller.transform.position = landPosition;
			}
			
		}else if(!isDead){
			feetCount++;
		
			// Every fourth grounded step leaves a print at the shadow's spot.
			if((feetCount % 4) == 0){
				var position = gameObject.transform.Find("shadow").position;
				
				var feetGO = (GameObject)Instantiate(Resources.Load("Props/feetPrint"));
				feetGO.transform.parent = gameObject.transform;
				feetGO.transform.position = position;
				
				Transform ground = GameObject.Find("Ground").transform;
				// Reparenting under Ground keeps the print behind instead of following the deer.
				feetGO.transform.parent = ground;
				
				var origColor = feetGO.renderer.material.color;
				origColor.a = 0.7f;
				feetGO.renderer.material.color = origColor;
			}
		}
	}
	
	public virtual void  Kill (){
		deerAnim.Stop("jump");
		isDead = true;
		
		deerAnim.CrossFade("killed");
		
		gameObject.audio.Stop();
		gameObject.audio.PlayOneShot(dieSound);
		
		gameObject.particleEmitter.Emit();
	}
	
	public virtual void  Crash ( string type  ){
		deerAnim.Stop("jump");
		isDead = true;
		
		//play the deer crash sound
		gameObject.audio.Stop();
		gameObject.audio.PlayOneShot(dieSound);
		
		ParticleEmitter blood = gameObject.transform.Find("deer").gameObject.particleEmitter;
		// Turns off continuous blood from the deer child, then emits one burst from the root
		// emitter.
		blood.emit = false;
		gameObject.particleEmitter.Emit();
		
		//differ between horizontal and vertical crash -- stuck to tree or log
		if(type == "Vertical"){
			deerAnim.CrossFade("crash-tree",0.2f);
		}else if(type == "Horizontal"){
			deerAnim.CrossFade("crash-log",0.2f);
		}
	}
	
	public virtual void  AntlersOn (){
		deerAnim.CrossFade("charging",0.2f);
		gameObject.transform.Find("deer/COG1/spine/chest/neckbase/neckmid/necktop/head/antlers").gameObject.renderer.enabled = true;
	}
	
	public virtual void  AntlersOff (){
		deerAnim.CrossFade("run",0.2f);
		gameObject.transform.Find("deer/COG1/spine/chest/neckbase/neckmid/necktop/head/antlers").gameObject.renderer.enabled = false;
		// Clears the warning so the blinking stops with the antlers hidden.
		antlersWarn = false;
	}
	
	public virtual void  AntlersWarn (){
		antlersWarn = true;
	}
}
