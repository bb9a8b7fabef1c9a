/*
 * Reacts to triggers on an obstacle. With antlers active the player smashes it, with sound and
 * particles, and the mesh is hidden and the collider disabled so it cannot fire again; otherwise
 * the player crashes and PlayerCrash gets the obstacle's type. A MonsterCollide contact crashes
 * the vulture whose MonsterController sits on that collider's parent.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour {

	private GameController gameController;

	//obstacle properties
	public string type = "Vertical";
	public int width = 1;
	
	private float opac;
	private Renderer render;

	public virtual void  Start (){
		gameController = (GameController) GameObject.FindGameObjectsWithTag("Game")[0].GetComponent("GameController");
	}

	public virtual void  OnTriggerEnter ( Collider collider  ){
		//standard obstacle collision
		if(collider.gameObject.tag == "Player"){
			if(gameController.antlers){
				gameController.PlayBoosh();
				gameObject.particleEmitter.emit = true;
				gameObject.collider.enabled = false;
				gameObject.transform.Find("obs").gameObject.renderer.enabled = false;
			}else{
				gameController.StartCoroutine(gameController.PlayerCrash(type));
			}
		}
		
		//fix for vultures with wolves
		if(collider.gameObject.tag == "MonsterCollide"){
			MonsterController monster = (MonsterController)collider.transform.parent.gameObject.GetComponent("MonsterController");
			monster.StartCoroutine(monster.Crash());
		}
	}

}
