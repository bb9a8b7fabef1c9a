/*
 * Spawns vultures and wolves and applies group changes to every vulture present. The bulk methods
 * find objects tagged Vulture and climb two parents to the object carrying MonsterController, so
 * each tagged object must sit two levels below it. Each On/Off pair restores vSpeed only for
 * vultures that saw both calls; one spawned in between gets only the Off change.
 */
using UnityEngine;

public class MonstersController : MonoBehaviour {
	
	private GameController gameController;
	private GameObject monsterSpawn;
	private GameObject wolfSpawnL;
	private GameObject wolfSpawnR;
	
	public virtual void  Start (){
		gameController = (GameController) GameObject.FindGameObjectsWithTag("Game")[0].GetComponent("GameController");
		monsterSpawn = gameObject;
		
		GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("WolfSpawn");
		// Needs at least two WolfSpawn objects; the first one found becomes the right spawn.
		wolfSpawnR = spawnPoints[0];
		wolfSpawnL = spawnPoints[1];
	}
	
	public virtual void  SnareOn (){
		
		GameObject[] vultures = GameObject.FindGameObjectsWithTag("Vulture"); 
		for(var i=0; i<vultures.Length; i++){
			GameObject monsterPivot = vultures[i].transform.parent.parent.gameObject;
			MonsterController monster = (MonsterController)monsterPivot.GetComponent("MonsterController");
			// Example: vSpeed 4 becomes 6, and SnareOff divides it back to 4.
			monster.vSpeed = monster.vSpeed * 1.5f;
		}
	
	}
	
	public virtual void  SnareOff (){
		
		GameObject[] vultures = GameObject.FindGameObjectsWithTag("Vulture"); 
		for(var i=0; i<vultures.Length; i++){
			GameObject monsterPivot = vultures[i].transform.parent.parent.gameObject;
			MonsterController monster = (MonsterController)monsterPivot.GetComponent("MonsterController");
			monster.vSpeed = monster.vSpeed / 1.5f;
		}
	
	}
	
	public virtual void  BoostOn (){
	
		GameObject[] vultures = GameObject.FindGameObjectsWithTag("Vulture"); 
		for(var i=0; i<vultures.Length; i++){
			GameObject monsterPivot = vultures[i].transform.parent.parent.gameObject;
			MonsterController monster = (MonsterController)monsterPivot.GetComponent("MonsterController");
			// A spawned vSpeed of 1 to 8, even after one Snare (at most 12), drops below zero,
			// which flips the sign of the vulture's z chase velocity until BoostOff adds the 16
			// back.
			monster.vSpeed = monster.vSpeed - 16;
		}
	
	}
	
	public virtual void  BoostOff (){
	
		GameObject[] vultures = GameObject.FindGameObjectsWithTag("Vulture"); 
		for(var i=0; i<vultures.Length; i++){
			GameObject monsterPivot = vultures[i].transform.parent.parent.gameObject;
			MonsterController monster = (MonsterController)monsterPivot.GetComponent("MonsterController");
			monster.vSpeed = monster.vSpeed + 16;
		}
	
	}
	
	public virtual void  Spawn (){
		GameObject monster = (GameObject)Instantiate(Resources.Load("Monster"), gameObject.transform.position, Quaternion.identity);
		MonsterController monsterController = (MonsterController)monster.GetComponent("MonsterController");
		
		// Float Range includes both ends, so vSpeed falls in 1 to 8 and hSpeed in 5 to 30.
		monsterController.vSpeed = Random.Range(1.0f, 8.0f);
		monsterController.hSpeed = Random.Range(5.0f, 30.0f);
	
		// Integer Range excludes its upper bound, so this draws 0 or 1: 0 puts the vulture at x
		// 80, 1 at -80.
		var randomSide = (Random.Range(0,2) != 1) ? 80 : -80;
		Vector3 monsterPosition = monster.transform.position;
		monsterPosition.x = randomSide;
		monster.transform.position = monsterPosition;
		// Parents the new vulture under the Game object.
		monster.transform.parent = GameObject.FindGameObjectsWithTag("Game")[0].transform;
	}
	
	public virtual void  SpawnWolf (){
		GameObject wolfSpawn;
		
		//randomize spawn location
		if(Random.Range(0,2) != 1){
			wolfSpawn = wolfSpawnR;
		}else{
			wolfSpawn = wolfSpawnL;
		}
		
		GameObject wolf = (GameObject)Instantiate(Resources.Load("Wolf"), wolfSpawn.transform.position, Quaternion.identity);
		
		//now changing the spawn of right wolf, so he's running the other side
		if(wolfSpawn == wolfSpawnR){
			Transform wolfMesh = wolf.transform.Find("wolf");
			Vector3 wolfScale = wolfMesh.localScale;
			wolfScale.z = 1;
			wolfMesh.localScale = wolfScale;
			Vector3 wolfAngles = wolfMesh.localEulerAngles;
			wolfAngles.y = 180;
			wolfMesh.localEulerAngles = wolfAngles;
			
			SphereCollider wolfCollider = (SphereCollider)wolf.collider;
			Vector3 wolfCenter = wolfCollider.center;
			wolfCenter.x = wolfCollider.center.x * -1;
			wolfCollider.center = wolfCenter;
			
		}
		
		//set him as a child of the ground, so he gets removed when new level loads
		wolf.transform.parent = GameObject.Find("Ground").transform;
	}
	
	public virtual void  Stop (){
		GameObject[] vultures = GameObject.FindGameObjectsWithTag("Vulture"); 
		for(var i=0; i<vultures.Length; i++){
			GameObject monsterPivot = vultures[i].transform.parent.parent.gameObject;
			MonsterController monster = (MonsterController)monsterPivot.GetComponent("MonsterController");
			// Each vulture's own Stop ends its chase.
			monster.Stop();
		}
	}
	
	
	public virtual void  Reset (){
		// Destroys every object tagged Monster.
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster"); 
		for(var i=0; i<monsters.Length; i++){
			Destroy(monsters[i]);
		}
	}
}
