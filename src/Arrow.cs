/*
 * Drives one pooled arrow from spawn to score. Before firing, it is lerped between ArrowSpawn and
 * ArrowDrawPoint by the Bow's drawn value. On the Fired message it takes a velocity from the bow
 * and is then pushed by wind every physics step. On collision it freezes, and 0.1 s later it is
 * scored by the distance from its tip to the TargetCenter object. A wait timer then broadcasts
 * ArrowResetView, and bonus arrows also run their own miss timer. The flags active and fired gate
 * every stage, and OnDespawned clears them.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{

    #region Fields

	private Transform spawnLocation;
	private Transform drawLocation;
	public Transform arrow;
	private Rigidbody rigid;

	private bool active; // is an arrow to be shot already spawned and is it queued,  used for prespawning
	private bool fired;

	public Bow bow; // reference to bow used to drive variables
	public float rotationSpeed; // rotation speed for craziness
	public float maximumWaitTime =3.0f;
	private float elaspedWaitTime =0;
	/// <summary>
	/// Started by any collision or boundary exit; after maximumWaitTime seconds of play it
	/// broadcasts ArrowResetView.
	/// </summary>
	private bool startWaitTimer;

	private WindManager wind;

	public Transform target;// reference to target, used for calculating distance
	public Transform arrowPoint;
	public float distanceFromTarget;
	/// <summary>
	/// //////scoring settings
	/// </summary>
	public float maximumMissTime =3.0f;
	public bool bonusArrow =false;
	public bool bonusScored = false;
	private float elapsedMissTime =0;
	/// <summary>
	/// Ring radii are tested in ascending order, so each must be larger than the one before it, or
	/// the later rings can never be reached.
	/// </summary>
	public float bullseye =0.1755f;

	public float s9 = 0.2343f;
	public float s8 = 0.3137f;
	public float s7 = 0.4019f;
	public float s6 = 0.4906f;
	public float s5 = 0.5849f;
	public float s4 = 0.6742f;
	public float s3 = 0.7698f;
	public float s2 = 0.8610f;
	public float s1 = 0.9637f;
	private bool collided;
	private float elapsedAfterCollision;
	private Collision myC;
	private Arrow scoringArrow;
	private CameraChanger cameraChanger;
    #endregion

    #region Unity Callbacks

	void Awake () {
		spawnLocation= GameObject.Find("ArrowSpawn").transform;
		drawLocation = GameObject.Find("ArrowDrawPoint").transform;
		bow = (Bow)FindObjectOfType(typeof(Bow));
		cameraChanger = (CameraChanger)FindObjectOfType(typeof(CameraChanger));
		wind = (WindManager)FindObjectOfType(typeof(WindManager));
		target = GameObject.FindGameObjectWithTag("TargetCenter").transform;
	}
	void Start () {
		rigid = rigidbody;
		Messenger.AddListener("Fired", OnFired);
		Messenger.AddListener<GameObject>("BoundaryHit", OnBoundaryHit);

	}

	void Update () {
		Vector3 position = arrowPoint.position;//arrowPoint, is where the the clients wants the point measured from
		// Measured from arrowPoint every frame, so the public field always holds the current tip
		// distance.
		distanceFromTarget = Vector3.Distance(position,target.position);

		if(collided){
			elapsedAfterCollision+=Time.deltaTime;
			// Scoring runs once, at least 0.1 s after the collision, using the tip position read
			// at the start of this frame.
			if(elapsedAfterCollision >=0.1){
				elapsedAfterCollision =0;
				collided=false;
				//check distance from center of target when arrow is stuck in target
				//these if statements are used for removing score options for certain rings

				float distanceFromTarget = Vector3.Distance(position,target.position);
				string scoreText = string.Empty;
				int scored = 0;


				// Example: a tip 0.2 from the centre fails bullseye (0.1755) but passes s9
				// (0.2343) and scores 9. A tip beyond s1 (0.9637) matches nothing and scores 0.
				if(distanceFromTarget <=bullseye){
					scoreText = "10!";
					scored = 10;
				}else if(distanceFromTarget <=s9){
					scoreText = "9!";
					scored =9;
				}else if(distanceFromTarget <=s8){
					scoreText = "8!";
					scored =8;
				}else if(distanceFromTarget <=s7){
					scoreText = "7!";
					scored =7;
				}else if(distanceFromTarget <=s6){
					scoreText = "6!";
					scored =6;
				}else if(distanceFromTarget <=s5){
					scoreText = "5!";
					scored =5;
				}else if(distanceFromTarget <=s4){
					scored =4;
				}else if(distanceFromTarget <=s3){
					scored =3;
				}else if(distanceFromTarget <=s2){
					scored =2;
				}else if(distanceFromTarget <=s1){
					scored =1;
				}
				// Bonus arrows never report a ring score here; their result comes from the Apple
				// or from the miss timer below.
				if(!bonusArrow){
					Messenger.Broadcast("ShotScored", scored);
					// The hit sound plays only when a ring was scored.
					if(scored>0) SoundPlayer.Play (4);
				}

			}

		}
		//this timer is used to reset the view after a shot is missed or hits anythign except the target
		if (startWaitTimer){
			// The timer advances only while GameManager.State is Playing.
			if(GameManager.State ==GameManager.GameState.Playing ){
				elaspedWaitTime+=Time.deltaTime;
			}

			if(elaspedWaitTime>maximumWaitTime){
				Messenger.Broadcast("ArrowResetView");
				startWaitTimer=false;
				elaspedWaitTime=0.0f;
				// Switching to camera 0 also ends any arrow follow, because ChangeTo clears
				// following.
				cameraChanger.ChangeTo(0);
			}
		}

		//special arrow bonus rounds miss time checking
		if(fired && bonusArrow && !bonusScored){
			elapsedMissTime+=Time.deltaTime;
			// Setting bonusScored ends this check, and clearing startWaitTimer stops the general
			// timer from broadcasting ArrowResetView a second time.
			if(elapsedMissTime>=maximumMissTime){
				Messenger.Broadcast("ShotScored", -1);
				Messenger.Broadcast("ArrowResetView");
				bonusScored=true;
				startWaitTimer =false;
				elaspedWaitTime=0.0f;
				elapsedMissTime =0.0f;
			}
		}
		/////////interpolate pullback position\\\\\\\\\\
		if(!active){ // if arrow not active, don't run any rotion or wind stuff
			return;
		}
		if(active && !fired){ // if not firedyet, lerp the arrow position from draw location to spawn location
			// Example: drawn 0.5 places the arrow halfway between the spawn point and the draw
			// point.
			transform.position=Vector3.Lerp(spawnLocation.position,drawLocation.position, bow.drawn);
			transform.rotation=spawnLocation.rotation;
		}
	}

	/// <summary>
	/// function for outside classes to get the current arrow distance, since we don't want the target to be a public property
	/// </summary>
	/// <returns>The distance.</returns>
	/// <param name="fromPosition">From position.</param>
	public float GetDistance(Vector3 fromPosition){
		// Measures against the TargetCenter transform found in Awake.
		return Vector3.Distance(fromPosition,target.position);
	}
	/// <summary>
	/// ///////////max wind affect\\\\\\\\\
	/// </summary>
	void FixedUpdate(){
		// Wind is added as a force every physics step, and the arrow is turned to face its
		// velocity so it points along its curving path.
		if(fired && active){ // add wind force and adjust rotation if fired
			rigid.AddForce(wind.velocity);
			Quaternion rot = transform.rotation;
			rot.SetLookRotation(rigid.velocity);
			rigid.rotation=rot;
			transform.rotation=rot;
		}
	}
	/// <summary>
	/// what happens if the arrow leaves the play space.
	/// </summary>
	/// <param name="go">Go.</param>
	void OnBoundaryHit(GameObject go){
		// Every arrow listens for this message, so only the arrow named in it reacts: it scores 0
		// (a bonus arrow's result comes from its miss timer) and starts the reset timer.
		if(active && (gameObject==go)){
			startWaitTimer=true;
			active=false;
			if(!bonusArrow) Messenger.Broadcast("ShotScored", 0);
		}
	}
	/// <summary>
	/// on collision, change settings, score accordignly, set position
	/// </summary>
	/// <param name="c">C.</param>
	void OnCollisionEnter(Collision c) {
		if(active && fired){
			SoundPlayer.Play (3);
			startWaitTimer=true;
			// Going kinematic pins the arrow where it hit.
			rigid.isKinematic=true;
			active=false;
			collided=true;


			Quaternion rot = transform.rotation;
			Vector3 v = rot.eulerAngles;
			transform.rotation =Quaternion.Euler(v);
		}
	}
	/// <summary>
	/// return arrow to fire position and then play
	/// </summary>
	void OnFired(){
		// Every arrow hears Fired, so only the spawned, unfired arrow launches.
		if(!active || fired) return;

		fired=true;
		// Speed is maxPower × drawn × powerPercentage along the arrow's forward axis; for example,
		// 100 × 0.5 × 1 = 50.
		rigid.velocity = transform.TransformDirection(0,0,bow.maxPower*bow.drawn*bow.powerPercentage);
		// The bow's draw is cleared only after the speed has been taken from it, so this must stay
		// after the velocity line.
		bow.drawn =0;
		bow.drawnAmount=0;
	}

	/// <summary>
	/// reset rotation on spawn
	/// </summary>
	void OnSpawned(){
		// Arms the arrow for drawing and places it at ArrowSpawn, facing world forward.
		active=true;
		transform.position=spawnLocation.position;
		transform.rotation=spawnLocation.rotation;
		Quaternion rot = transform.rotation;
		rot.SetLookRotation(Vector3.forward);
		rigidbody.rotation=rot;
		transform.rotation=rot;

	}
	/// <summary>
	/// reset properties for next arrow use
	/// </summary>
	void OnDespawned() {
		// Clears the per-shot flags so a reused arrow starts unfired and non-bonus, and lifts the
		// kinematic lock left by a hit.
		elaspedWaitTime=0;
		elapsedMissTime=0;
		bonusArrow =false;
		active=false;
		fired=false;
		bonusScored=false;
		rigidbody.isKinematic=false;
	}

    #endregion
}
