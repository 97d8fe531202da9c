/*
 * Spawns pooled arrows on SpawnArrow, queues them and announces ArrowSpawned. On a round change it
 * despawns all arrows and spawns a fresh one. When Fired arrives and the current round's
 * followArrow is set, camera 1 follows the newest arrow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ArrowManager : MonoBehaviour {

	public Transform arrow; //what arrow are we using
	public Transform star; //preshoot indicator

	public Transform currentArrow; // current arrow in queue

	public CameraChanger cameraChanger; // change view logic based on firing, when to reset, wether or not to follow

	public Player player; // just a linkage

	public GameManager gameManager;

	private Queue<Transform> activeArrows = new Queue<Transform>();
	private Player.Round round; // the round that RoundChanged handed on, whose weaponType is thrown
	void Start () {
		Messenger.AddListener("SpawnArrow", OnSpawnArrow);
		Messenger.AddListener("Fired", OnFired);
		Messenger.AddListener<Player.Round>("RoundChanged", OnRoundChanged);
	}

	/// <summary>
	/// on round changed, remove existing arrows, spawn again
	/// </summary>
	void OnRoundChanged(Player.Round r){
		round = r;
		PoolManager.Pools["Arrow"].DespawnAll();
		// Clearing the queue keeps it in step with the pool after DespawnAll.
		activeArrows.Clear();
		OnSpawnArrow();
	}

	/// <summary>
	/// spawn a new arrow, draw arrow point star, keep only 4
	/// </summary>
	void OnSpawnArrow(){
		if(round.weaponType == Player.Round.WeaponTypes.Star)
			currentArrow = PoolManager.Pools["Star"].Spawn(star);
		else
			currentArrow = PoolManager.Pools["Arrow"].Spawn(arrow);
		activeArrows.Enqueue(currentArrow);
		// The queue holds at most 4 arrows: a fifth spawn dequeues the oldest and returns it to the
		// pool of the round's weapon, which it came from.
		if(activeArrows.Count>4){
			Transform toRemove = activeArrows.Dequeue();
			PoolManager.Pools[round.weaponType == Player.Round.WeaponTypes.Star ? "Star" : "Arrow"].Despawn(toRemove);
		}
		Messenger.Broadcast("ArrowSpawned");
	}
	/// <summary>
	/// check if we are following arrow and adjust
	/// </summary>
	void OnFired(){
		// The current level and round indexes must both be in range when a shot is fired.
		if(player.levels[player.currentLevel].rounds[player.currentRound].followArrow){
			cameraChanger.ChangeToAndFollow(1, currentArrow.transform);
		}
	}
}
