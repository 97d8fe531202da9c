/*
 * Places the bonus-round character at CharacterSpawn on spawn and arms the shared Apple on its
 * head. When an object on layer 8 enters its trigger, it plays one of two hit clips and disarms
 * the apple. It then swaps in a ragdoll posed like the character and despawns every pooled
 * character. A round change also empties the character pool.
 */
using UnityEngine;

public class ArrowCharacter : MonoBehaviour
{

    #region Fields

	public Transform vargamragdoll;	
	public bool killed;
	public Transform head;
	private Transform spawnLocation;
	private Apple apple;
	public AudioClip hit1;
	public AudioClip hit2;
	private AudioSource audioSource;

    #endregion
	void Awake () {
		spawnLocation= GameObject.Find("CharacterSpawn").transform;
		apple = GameObject.Find("Apple").GetComponent<Apple>();
		audioSource = GameObject.Find("CharacterAudioSource").GetComponent<AudioSource>();
	}

    #region Unity Callbacks

	void Start() {
		animation.wrapMode=WrapMode.Loop;
		Messenger.AddListener<Player.Round>("RoundChanged", OnRoundChanged);
	}

	/// <summary>
	/// Copies position and rotation recursively, matching children by name; destination children
	/// with no same-named source child keep their own transforms.
	/// </summary>
	void metcopytransforms(Transform varpsource, Transform varpdestination)
	{
	    varpdestination.position = varpsource.position;
	    varpdestination.rotation = varpsource.rotation;
	    foreach (Transform varchild in varpdestination) {
	        Transform varsourcechild = varpsource.Find(varchild.name);
	        if (varsourcechild){            
	            metcopytransforms(varsourcechild, varchild);
	        }
	     }
	}

	public void metgoragdoll(){
	    // The ragdoll is a new instance, not a pooled one, and it is announced through
	    // RagdollCreated before its bones take the character's pose.
	    Transform varragdoll = (Transform) Instantiate(vargamragdoll, transform.position, transform.rotation);
	    Messenger.Broadcast("RagdollCreated", varragdoll.gameObject);
		metcopytransforms(transform, varragdoll);
	}

	/// <summary>
	/// reset position and put the apple on the head
	/// </summary>
	void OnSpawned(){
		transform.position=spawnLocation.position;
		transform.rotation=spawnLocation.rotation;
		apple.ignoreTarget=false;
		apple.targetPosition = head;
		apple.parent = gameObject;
		apple.struck=false;
		apple.transform.rotation = Quaternion.identity;
		apple.rigidbody.velocity=Vector3.zero;
	}

	void OnDespawned(){
		killed = false;
	}

	void OnRoundChanged(Player.Round r){
		PoolManager.Pools["Character"].DespawnAll();
	}

	void OnTriggerEnter(Collider c){
		
		// The killed flag stops a second hit in the same life from making another ragdoll;
		// OnDespawned clears it.
		if(killed)
			return;

		if(c.gameObject.layer ==8){
			if(Random.value>0.5){
				audioSource.PlayOneShot(hit1);
			}else{
				audioSource.PlayOneShot(hit2);
			}
			killed=true;
			// Disarming the apple means a strike still pending on it reports -1 instead of 10.
			apple.ignoreTarget=true;
			metgoragdoll();
			PoolManager.Pools["Character"].DespawnAll();
		}
	}

    #endregion
}
