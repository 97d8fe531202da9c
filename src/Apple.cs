/*
 * Keeps the apple on a head transform while it is armed, and once struck waits maxTimeAfterStruck
 * seconds before reporting a result through Messenger. An armed hit hides the apple, plays a sound
 * and throws pieces from the Arrow pool, and scores 10. If the apple was disarmed in the meantime,
 * the delayed result is a -1 miss with a view reset. Either way it restores its scale and disarms
 * itself afterwards.
 */
using UnityEngine;

public class Apple : MonoBehaviour {
	public bool ignoreTarget = true;
	public Vector3 offset;
	public Transform targetPosition;
	public GameObject parent;

	public bool struck = false;

	public float maxTimeAfterStruck =2.0f;
	private float elapsedTimeAfterStruck =0.0f;
	public int numberOfApplePieces =4;

	public Transform applePiece;
	private AudioSource appleAudio;
	public AudioClip appleClip;

	void Start () {
		appleAudio = GameObject.Find ("CharacterAudioSource").GetComponent<AudioSource>();
	}
	void Update () {
		if(!ignoreTarget && !struck){
			if( targetPosition != null ){
				// This runs every frame while the apple is armed, so the apple moves with the
				// head.
				transform.position=targetPosition.position + offset;
			}
		}

		if(struck){
			elapsedTimeAfterStruck+=Time.deltaTime;
			if(elapsedTimeAfterStruck>=maxTimeAfterStruck){
				elapsedTimeAfterStruck =0.0f;
				struck = false;
				if(!ignoreTarget){
					Messenger.Broadcast("ShotScored", 10);
				}else{
					Messenger.Broadcast("ShotScored", -1);
					Messenger.Broadcast("ArrowResetView");
				}
				// Restores the scale that was zeroed when the apple was hit.
				transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				ignoreTarget = true;
			}
		}
	}

	void OnCollisionEnter(Collision c) {
		if (struck) return;
		if(c.contacts[0].otherCollider.gameObject.layer==8 && !struck){
			// Flags the hitting collider's Arrow so that arrow's own bonus-miss timer stops.
			c.contacts[0].otherCollider.gameObject.GetComponent<Arrow>().bonusScored =true;
			if(!ignoreTarget){
				appleAudio.PlayOneShot(appleClip);
				transform.localScale = Vector3.zero;
				for(int i = 0; i<numberOfApplePieces; i++){
					Transform p = PoolManager.Pools["Arrow"].Spawn(applePiece);
					p.position=targetPosition.position;
					p.rotation = Random.rotation;
					p.rigidbody.isKinematic=false;
					// Example: a Random.value of 0.25 gives an x force of -150, an upward force of
					// 300 and a z force of 75.
					p.rigidbody.AddForce(Random.value*600-300, 300.0f, Random.value*300);
					p.rigidbody.AddTorque(Random.value*600-300, 300.0f, Random.value*300);
				}
			}
			struck = true;
		}
	}
}
