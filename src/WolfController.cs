/*
 * Drives a wolf that waits, dashes sideways once it comes close along z, and on touching the
 * player stops beside it, starts the game's PlayerKill coroutine and loops its eating animation.
 * Start must run first, since it caches the GameController, the animation and the player; Kill
 * begins the dash, and only a dashing wolf lets a trigger contact call FinishKill.
 */
using UnityEngine;

public class WolfController : MonoBehaviour {
	public float speed;
	GameController gameController;
	GameObject player;
	Animation wolfAnim;
	public bool isKilling;
	bool isKilled;
	
	// Use this for initialization
	public WolfController() {
		speed = 60;
	}
	
	public virtual void Start(){
		gameController = GameObject.FindGameObjectsWithTag("Game")[0].GetComponent("GameController") as GameController;
		wolfAnim = gameObject.transform.Find("wolf").animation;
		wolfAnim["run-start"].wrapMode = WrapMode.Once;
		wolfAnim["eat-start"].wrapMode = WrapMode.Once;
		wolfAnim["eating"].wrapMode = WrapMode.Loop;
		
		wolfAnim["run-start"].speed = 2;
		wolfAnim["running"].speed = 2.5f;
		wolfAnim["laugh"].speed = 1.5f;
		wolfAnim.Play("laugh");
		// Overwrites the constructor's 60 with a float from 0 to 60, which Kill adds to the base
		// dash speed.
		speed = Random.Range(0,60);
		player = GameObject.FindGameObjectsWithTag("Player")[0];
	}
	
	public virtual void FixedUpdate(){
		// The threshold is rolled again each step, from 71 to 85, because the integer Random.Range
		// excludes 15.
		if(gameObject.transform.position.z > 85 - Random.Range(0,15)){
			Kill();
		}
		
		// A wolf whose inner mesh is not being drawn is counted and scores 20 before it is
		// removed.
		if(!gameObject.transform.Find("wolf/wolf").renderer.isVisible){
			gameController.wolfCount++;
			gameController.score += 20;
			Destroy( gameObject);
		}
	}
	
	public virtual void Kill(){
		if(isKilling) return;
		
		isKilling = true;
		wolfAnim.Play("run-start");
		wolfAnim.PlayQueued("running");
		Vector3 velocity = gameObject.rigidbody.velocity;
		// Dash toward the other side: with speed 30, a wolf at x >= 0 gets -280 and one at x < 0
		// gets 280.
		if(gameObject.transform.position.x >= 0){
			velocity.x = -250 - speed;
		}else{
			velocity.x = 250 + speed;
		}
		gameObject.rigidbody.velocity = velocity;
	}
	
	public virtual void FinishKill(){
		// Guard so touching both the kill range and the player finishes the kill once.
		if(isKilled) return;
		
		isKilled = true;
		gameController.StartCoroutine("PlayerKill");
		// The kill sound is the second AudioSource on the wolf.
		AudioSource kill = (AudioSource)gameObject.GetComponents(typeof(AudioSource))[1];
		kill.Play();
		Vector3 killPosition = gameObject.transform.position;
		killPosition.y = 12;
		gameObject.transform.position = killPosition;
		gameObject.transform.forward = player.transform.position - gameObject.transform.position;
		gameObject.transform.up = Vector3.up;
		gameObject.rigidbody.velocity = Vector3.zero;
		wolfAnim.CrossFade("eat-start", 0.2f);
		wolfAnim.PlayQueued("eating");
	}
	
	public virtual void OnTriggerEnter (Collider collider) {
		if((collider.gameObject.tag == "Player") || (collider.gameObject.tag == "PlayerKillRange")){
			if(isKilling) FinishKill();
		}
	}
	
}
