/*
 * Moves one vulture that chases the player, swoops at them, and ends by catching them, missing, or
 * crashing. FixedUpdate queues the player's direction every physics step and steers by the sample
 * from 14 steps earlier, so the chase lags behind the player. Once the vulture reaches z -30 it
 * starts Kill, which plays the wind-up and stores killVector, and FixedUpdate's other branch then
 * flies along it. The flags isKilling, isMissed and isKilled choose the branch; FinishKill (from
 * the trigger) and Crash set isKilled, after which FixedUpdate no longer moves the vulture or its
 * shadow.
 */
using UnityEngine;
using System.Collections;

public class MonsterController : MonoBehaviour {

	private GameController gameController;
	/// <summary>
	/// Scales the delayed z direction in FixedUpdate, as hSpeed does for x;
	/// MonstersController.Spawn overwrites both with random values.
	/// </summary>
	public float vSpeed = 20f;
	public float hSpeed = 80f;
	
	private GameObject player;
	private Animation monsterAnim;
	
	/// <summary>
	/// Queue of direction samples in arrival order; index 0 is the oldest.
	/// </summary>
	private ArrayList playerMoveBuffer;
	/// <summary>
	/// Latches true at 15 samples; from then one sample is removed each step as one is added, so
	/// the sample used was queued 14 steps earlier.
	/// </summary>
	private bool bufferLoaded = false;
	private Vector3 killVector;
	
	public AudioClip squawkSound;
	
	private bool isEntering = true;
	private bool started = false;
	private bool isKilling = false;
	private bool isKilled = false;
	private bool isMissed = false;
	
	public virtual void  Start (){
		gameController = (GameController) GameObject.FindGameObjectsWithTag("Game")[0].GetComponent("GameController");
		
		var vulture = gameObject.transform.Find("vulture");
		monsterAnim = vulture.animation;
		
		monsterAnim["swooping"].speed = 2;
		monsterAnim["crash"].speed = 4;
		monsterAnim["eating"].speed = .6f;
		monsterAnim["flapping"].speed = .65f;
		
		monsterAnim.Play("flapping");
		
		player = GameObject.FindGameObjectsWithTag("Player")[0];
		playerMoveBuffer = new ArrayList();
		// Drops any vertical velocity the vulture starts with and keeps its horizontal motion.
		Vector3 startVelocity = gameObject.rigidbody.velocity;
		startVelocity.y = 0;
		gameObject.rigidbody.velocity = startVelocity;
	}
	
	public virtual void  FixedUpdate (){
		
		if(!started){
			// Plays the squawk once, on the first physics step.
			gameObject.audio.PlayOneShot(squawkSound);
			started = true;
		}

		if(!isKilled){

			if(!isKilling){
				// Normalized and then scaled by the step length, so its size depends on the step
				// time, not on the distance to the player.
				var moveVector = (player.transform.position - gameObject.transform.position).normalized * Time.deltaTime;
				playerMoveBuffer.Add(moveVector);
				
				if(playerMoveBuffer.Count >= 15){
					bufferLoaded = true;
				}
				
				if(bufferLoaded){
					var moveVectorDelayed = (Vector3)playerMoveBuffer[0];
					playerMoveBuffer.RemoveAt(0);
					
					if(!isEntering){
						Vector3 velocity = gameObject.rigidbody.velocity;
						// Example with a 0.02 s step and vSpeed 20: a straight-ahead sample gives
						// a z speed of 0.02 × 30 × 20 = 12, while the entering branch below uses
						// 600 and gives 240.
						velocity.z = moveVectorDelayed.z * 30 * vSpeed;
						gameObject.rigidbody.velocity = velocity;
						
						velocity = gameObject.rigidbody.velocity;
						velocity.x = moveVectorDelayed.x * 100 * hSpeed;
						gameObject.rigidbody.velocity = velocity;
						
						Transform vultureMesh = gameObject.transform.Find("vulture");
						Vector3 vultureAngles = vultureMesh.eulerAngles;
						// Banks the mesh against sideways speed: an x velocity of 40 gives a roll
						// of -20 degrees.
						vultureAngles.z = -gameObject.rigidbody.velocity.x * .5f;
						vultureMesh.eulerAngles = vultureAngles;
					}else{
						Vector3 velocity = gameObject.rigidbody.velocity;
						velocity.z = moveVectorDelayed.z * 600 * vSpeed;
						gameObject.rigidbody.velocity = velocity;
					}			
	
					// Entering ends at z -55 and the swoop starts at -30, so between them the
					// vulture follows with the smaller multipliers.
					if(gameObject.transform.position.z >= -55){
						isEntering = false;
					}
					
					if(gameObject.transform.position.z >= -30){
						// Kill sets isKilling before its first yield, so the next step already
						// takes the swoop branch.
						StartCoroutine(Kill());
					}
						
				}
			}else{
				// During the swoop the stored kill direction replaces all velocity, including what
				// Kill() and Stop() set; after a miss the climb and the flapping sound are left to Miss().
				if(!isMissed){
					// killVector is still zero until Kill finishes its wind-up, so this holds the
					// vulture still through the pre-swoop animation.
					gameObject.audio.Stop();
					gameObject.rigidbody.velocity = killVector * 150;
				}
				
				// Keeps the swoop from going below y 2: once there, vertical speed is forced to
				// +2.
				if(gameObject.transform.position.y <= 2){
					Vector3 velocity = gameObject.rigidbody.velocity;
					velocity.y = 2;
					gameObject.rigidbody.velocity = velocity;
				}
				
				// Reaching z 55 without a catch counts as a miss, and the isMissed check starts
				// Miss only once.
				if(gameObject.transform.position.z >= 55 && !isKilled && !isMissed){
					StartCoroutine(Miss());
				}
				
				// Renderer.isVisible is false when no camera renders the body, so a vulture that
				// has flown out of view during or after its swoop is destroyed.
				if(!gameObject.transform.Find("vulture/boneCOG").renderer.isVisible){
					Destroy(gameObject);
				}
				Vector3 angles = gameObject.transform.eulerAngles;
				// Pitches the whole vulture with its vertical speed: -60 gives an x angle of 12.
				angles.x = -gameObject.rigidbody.velocity.y * 0.2f;
				gameObject.transform.eulerAngles = angles;
			}
				
			Transform shadow = gameObject.transform.Find("shadow");
			Vector3 shadowPosition = shadow.position;
			// Holds the shadow at a fixed height so it stays on the ground while the vulture moves
			// up and down.
			shadowPosition.y = -2.187073f;
			shadow.position = shadowPosition;
		}
	}
	
	public virtual IEnumerator  Miss (){
		// With isMissed set, the swoop branch stops rewriting velocity, so the climb set here is
		// kept.
		isMissed = true;
		Vector3 velocity = gameObject.rigidbody.velocity;
		velocity.y = 50;
		gameObject.rigidbody.velocity = velocity;
		
		monsterAnim.CrossFade("miss",.1f);
		yield return new WaitForSeconds(monsterAnim["miss"].length);
		monsterAnim.CrossFade("flapping",.1f);
		
		// Restarts the AudioSource that the swoop branch stopped every step.
		gameObject.audio.Play();
		
		// Hides the shadow, which the per-step pinning would otherwise keep drawn on the ground.
		gameObject.transform.Find("shadow").gameObject.renderer.enabled = false;
	}
	
	public virtual IEnumerator  Kill (){
		// Keeps a second start from replaying the wind-up.
		if(isKilling) yield break;
		
		isKilling = true;
		monsterAnim.CrossFade("pre-swoop",.5f);
		yield return new WaitForSeconds(monsterAnim["pre-swoop"].length);
		
		monsterAnim.Play("swooping");
		
		Vector3 localAngles = gameObject.transform.localEulerAngles;
		// Clears roll on the root before aiming.
		localAngles.z = 0;
		gameObject.transform.localEulerAngles = localAngles;
		// Aims at the player's killPoint child from wherever the vulture is after the wind-up.
		killVector = (player.transform.Find("killPoint").position - gameObject.transform.position).normalized;
		// Faces only the horizontal part of the aim; pitch is set later in FixedUpdate from
		// vertical speed.
		gameObject.transform.forward = new Vector3(killVector.x, 0, killVector.z);
		
		Vector3 velocity = gameObject.rigidbody.velocity;
		velocity.y = -60;
		gameObject.rigidbody.velocity = velocity;
	}
	
	public virtual IEnumerator  FinishKill (){
		// A vulture that has already caught the player or crashed cannot catch again.
		if(isKilled) yield break;
		
		isKilled = true;
		
		// The player's death is started only while the controller reports scoring; the vulture
		// plays its catch either way.
		if(gameController.isScoring){
			gameController.StartCoroutine(gameController.PlayerKill());
		}
		
		gameObject.audio.PlayOneShot(squawkSound);
		
		gameObject.rigidbody.velocity = Vector3.zero;
		Vector3 localAngles = gameObject.transform.localEulerAngles;
		localAngles.z = 0;
		gameObject.transform.localEulerAngles = localAngles;
		Vector3 position = gameObject.transform.position;
		// Zero velocity and a fixed height of 6 park the vulture on the player for the hit and
		// eating animations.
		position.y = 6;
		gameObject.transform.position = position;
		
		monsterAnim.CrossFade("hit", 0.2f);
		yield return new WaitForSeconds(monsterAnim["hit"].length);
		monsterAnim.CrossFade("eating", 0.1f);
	}
	
	public virtual IEnumerator  Crash (){
		// Shares isKilled with FinishKill, so whichever runs first wins and the other returns at
		// once.
		if(isKilled) yield break;
		
		isKilled = true;
		
		monsterAnim.Play("crash");
		gameObject.particleEmitter.Emit();
		gameObject.audio.PlayOneShot(squawkSound);
		
		GameObject ground = GameObject.Find("Ground");
		// Reparents the vulture under Ground for the crash.
		gameObject.transform.parent = ground.transform;
		
		gameObject.rigidbody.velocity = Vector3.zero;
		
		gameController.score += 20;
		
		yield return new WaitForSeconds(monsterAnim["crash"].length);
		
		// The score was added at impact, but vultureCount rises only after the crash animation,
		// just before the vulture is removed.
		gameController.vultureCount++;
		Destroy(gameObject);
	}
	
	public virtual void  Stop (){

		// isKilling sends FixedUpdate into the swoop branch, which ends the chase.
		isKilling = true;
		Vector3 velocity = gameObject.rigidbody.velocity;
		velocity.y = 1000;
		gameObject.rigidbody.velocity = velocity;
		velocity = gameObject.rigidbody.velocity;
		velocity.x = 0;
		gameObject.rigidbody.velocity = velocity;
		velocity = gameObject.rigidbody.velocity;
		velocity.z = 0;
		gameObject.rigidbody.velocity = velocity;
		
		monsterAnim.Play("flapping");
	}
	
	public virtual void  OnTriggerEnter ( Collider collider  ){
		if(( collider.gameObject.tag == "Player" )||( collider.gameObject.tag == "PlayerKillRange" )){
			// Contact catches the player only after Kill or Stop has set isKilling.
			if(isKilling) StartCoroutine(FinishKill());
		}
	}
	
}
