/*
 * Runs a course on a turning sphere named Ground. Each physics step rotates it by speed, turns
 * whole degrees into score, lays a row of lanes every obstacleSpread degrees and destroys what has
 * turned behind the player. Spawned prefabs become children of the sphere's collider, so they turn
 * with it. Boost, Stop and the snare calls change speed or its factor, and Start must have found
 * the GameController and Ground before FixedUpdate runs.
 */
using UnityEngine;

public class WorldController : MonoBehaviour {

	GameController gameController;
	GameObject world;
	GameObject ground;
	string[] rocks = new string[]{"Obstacles/Rock_1", "Obstacles/Rock_2", "Obstacles/Rock_3"};
	string[] trees = new string[]{"Obstacles/Tree_1", "Obstacles/Tree_2", "Obstacles/Tree_3"};
	string[] logs = new string[]{"Obstacles/log_1", "Obstacles/Log_2"};
	string[] bushes = new string[]{"Obstacles/Bush_1", "Obstacles/Bush_2"};
	/// <summary>
	/// Drawn uniformly for the road lane, so a tree comes up three times in five and a log or a
	/// rock once each.
	/// </summary>
	string[] obstacle_types = new string[]{"L","R","T","T","T"};

	private const float laneOffset = 0.1285f;
	/// <summary>
	/// Seven lane offsets, one laneOffset apart; SpawnObstacle takes lane 1..7, so lane 4 is the
	/// centre (0).
	/// </summary>
	float[] lanes = new float[]{
		-3 * laneOffset,
		-2 * laneOffset,
		-1 * laneOffset,
		0,
		1 * laneOffset,
		2 * laneOffset,
		3 * laneOffset
	};
	int[] groundLanes = new int[]{7,0};
	float baseSpeed = 20;
	public float speed;
	Vector3 resetStop;
	Vector3 resetStart;
	bool isResetting = false;
	float boostCount = 0;
	Quaternion lastRotation;
	int width = 6;
	int startLane = 0;
	public int minRoadWidth = 3;
	int obstacleSpread = 10;
	int counter = 0;
	int sceneCounter = 0;
	string prevPiece;
	string currentPiece;
	string nextPiece;
	ParticleEmitter deerSparks;
	public float offset = 0;
	bool snareOn = false;
	bool isBoosting = false;
	float preBoost;
	
	public WorldController() {
		speed = baseSpeed;
	}
	
	// Use this for initialization
	public virtual void Start () {
		gameController = GameObject.FindGameObjectsWithTag("Game")[0].GetComponent("GameController") as GameController;
		world = gameObject;
		ground = GameObject.Find("Ground");
		lastRotation = ground.transform.rotation;
		currentPiece = "0000000";
		nextPiece = "0000000";
		deerSparks = (GameObject.FindGameObjectsWithTag("Player")[0].transform.Find("deer")).gameObject.particleEmitter;
		
	}
	
	/// <summary>
	/// Turns the ground toward the player, scores a point a degree, lays a row every obstacleSpread
	/// degrees, drops what has passed behind and ends a boost after 150 steps.
	/// </summary>
	public virtual void FixedUpdate() {
		// The && keeps boostCount still while no boost runs; ending a boost restores the speed
		// Boost saved.
		if(isBoosting && ++boostCount >= 150){
			boostCount = 0;
			speed = preBoost;
			isBoosting = false;
			gameController.BoostOff();
		}
		if(speed <= 0) return;
		
		// At speed 20 and a 0.02 s step the ground turns 0.4 degrees, or about 0.27 with the snare
		// on.
		float turn = speed * Time.deltaTime * (snareOn ? 2f / 3 : 1);
		ground.transform.Rotate(-turn, 0, 0);
		// Score rises by each whole-degree boundary crossed: 9.8 plus 0.4 gives 10.2, which adds
		// 1.
		int degrees = (int)offset;
		offset += turn;
		if(gameController.isScoring){
			gameController.score += (int)offset - degrees;
		}
		
		// counter rises by one per step, so a turn larger than obstacleSpread lays its remaining
		// rows on later steps.
		if(offset >= (counter + 1) * obstacleSpread){
			counter++;
			// Width and start drift by -1, 0 or +1 per row; width stays within minRoadWidth..7 and
			// startLane keeps the open span inside the seven lanes.
			width = Mathf.Clamp(width + Random.Range(-1,2), minRoadWidth, lanes.Length);
			startLane = Mathf.Clamp(startLane + Random.Range(-1,2), 0, lanes.Length - width);
			// With startLane 2 and width 3 the open lanes are 3 to 5, and road is one of them.
			int road = startLane + Random.Range(1, width + 1);
			for(int lane = 1; lane <= lanes.Length; lane++){
				if(lane <= startLane || lane > startLane + width){
					// Lanes outside the open span get a ground collider; open lanes other than
					// road stay empty.
					SpawnObstacle(lane, "C");
				}else if(lane == road){
					// Out of 20, a 0 gives an apple and a 1 antlers; otherwise an obstacle type is
					// drawn.
					int pick = Random.Range(0,20);
					SpawnObstacle(lane, pick == 0 ? "A" : pick == 1 ? "N" : obstacle_types[Random.Range(0,obstacle_types.Length)]);
				}
			}
			// Trees go on both sides every second row, that is every 20 degrees with
			// obstacleSpread 10.
			if(counter % 2 == 0){
				SpawnScenery("left");
				SpawnScenery("right");
			}
		}
		
		// What has turned past the mirror of the spawn spot behind the player never comes round.
		float behind = -(new Vector3(0,3,1.5f).normalized * ((SphereCollider)ground.collider).radius).z;
		foreach(Transform carried in ground.transform){
			if(carried.position.z < behind){
				Destroy(carried.gameObject);
			}
		}
	}
	
	public virtual void SnareOn() {
		snareOn = true;
	}
	
	public virtual void SnareOff() {
		snareOn = false;
	}
	
	public virtual void Boost() {
		isBoosting = true;
		// With speed 20, a boost raises it to 32.
		preBoost = speed;
		speed *= 1.6f;
	}
	
	public virtual void Stop(){
		speed = 0;
		isBoosting = false;
	}
	
	public virtual void SpawnObstacle( int lane, string type) {
		SphereCollider groundCollider = (SphereCollider)ground.collider;
		GameObject obstacle = null;
		
		switch (type) {
			case "R":
				obstacle = (GameObject)Instantiate(Resources.Load(rocks[Random.Range(0,rocks.Length)]));
				break;
			case "T":
				obstacle = (GameObject)Instantiate(Resources.Load(trees[Random.Range(0,trees.Length)]));
				break;
			case "L":
				obstacle = (GameObject)Instantiate(Resources.Load(logs[Random.Range(0,logs.Length)]));
				break;
			case "B":
				obstacle = (GameObject)Instantiate(Resources.Load(bushes[Random.Range(0,bushes.Length)]));
				break;
			case "C":
				obstacle = (GameObject)Instantiate(Resources.Load("Ground/GroundCollider"));
				// Side grass appears four times in six, turned up to 35 degrees either way, and
				// mirrored for lanes right of lane 4.
				if(Random.Range(0,6) < 4){
					GameObject sideGrass = (GameObject)Instantiate(Resources.Load("Scenery/SideGrass"));
					sideGrass.transform.Rotate(0,Random.Range(-35,36),0);
					sideGrass.transform.parent = obstacle.transform;
					if(lane > 4){
						Vector3 sideScale = sideGrass.transform.localScale;
						sideScale.x = sideGrass.transform.localScale.x * -1;
						sideGrass.transform.localScale = sideScale;
					}
				}
				break;
			case "C_1001":
				obstacle = (GameObject)Instantiate(Resources.Load("Ground/GroundCollider_1001"));
				break;
			case "C_0011":
				obstacle = (GameObject)Instantiate(Resources.Load("Ground/GroundCollider_0011"));
				break;
			case "C_0110":
				obstacle = (GameObject)Instantiate(Resources.Load("Ground/GroundCollider_0110"));
				break;
			case "C_1100":
				obstacle = (GameObject)Instantiate(Resources.Load("Ground/GroundCollider_1100"));
				break;
			case "A":
				obstacle = (GameObject)Instantiate(Resources.Load("Props/Apple"));
				break;
			case "N":
				obstacle = (GameObject)Instantiate(Resources.Load("Props/Antlers"));
				break;
		}
		
		// The lane offset with y 3 and z 1.5 gives a direction, and times the radius a point on
		// the sphere's surface in the ground's unturned frame.
		Vector3 position = (new Vector3(lanes[lane - 1],3,1.5f).normalized);
		// Undoing the ground's current rotation places the new child at the same spawn spot
		// however far the ground has turned.
		Vector3 r = (Quaternion.Inverse(ground.transform.localRotation)) * (position * groundCollider.radius);
		obstacle.transform.parent = groundCollider.transform;
		obstacle.transform.localPosition = r;
		obstacle.transform.up = position;
		
	}
	
	public virtual void SpawnScenery( string side) {
		SphereCollider groundCollider = (SphereCollider)ground.collider;
		GameObject scenery = (GameObject)Instantiate(Resources.Load("Scenery/SideTreeA"));
		
		
		
		// Scenery uses the centre-lane direction, shifted in local x by up to 0.05, the right side
		// the other way and mirrored.
		Vector3 position = (new Vector3(0,3,1.5f).normalized);
		Vector3 r = (Quaternion.Inverse(ground.transform.localRotation)) * (position * groundCollider.radius);
		if (side == "left"){
			r.x += Random.Range(0.0f, 0.05f);
		}else{
			r.x -= Random.Range(0.0f, 0.05f);
			Vector3 scale = scenery.transform.localScale;
			scale.x = scenery.transform.localScale.x * -1;
			scenery.transform.localScale = scale;
			
		}
		
		scenery.transform.parent = groundCollider.transform;
		scenery.transform.localPosition = r;
		scenery.transform.up = position;
		
	}
}
