using UnityEngine;

/// <summary>
/// Pickup trigger on an apple or antlers prop; scores 10 for any player contact and then applies
/// the effect matching this object's tag.
/// </summary>
public class PowerupController : MonoBehaviour {
	GameController gameController;
	public AudioClip pickupSound;

	// Use this for initialization
	public virtual void Start(){
		gameController = GameObject.FindGameObjectsWithTag("Game")[0].GetComponent("GameController") as GameController;
	}

	public virtual void OnTriggerEnter (Collider collider) {
		if(collider.gameObject.tag == "Player"){
			gameController.score += 10;
			gameObject.audio.PlayOneShot(pickupSound);
			switch (gameObject.tag) {
				case "Apple":
					gameController.appleCount++;
					gameController.BoostOn();
					break;
				case "Antlers":
					gameController.antlerCount++;
					gameController.AntlersOn();
					break;
			} 
			
			// Hides the apple mesh under the parent even for antlers; the collider is disabled so a
			// picked-up prop cannot trigger again.
			gameObject.collider.enabled = false;
			gameObject.transform.parent.Find("anim/apple 1").gameObject.renderer.enabled = false;

	    }
	}
	
}
