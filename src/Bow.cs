/*
 * Holds the bow's draw state, which Arrow reads for placement and launch speed and Bowa reads for
 * its animation. Drawing messages set drawn and drift, and ArrowSpawned zeroes them for the next
 * shot. The bow mesh is shown on GameStarted and hidden on GameCompleted.
 */
using UnityEngine;

public class Bow : MonoBehaviour {

	public float maxPower; // used for calculating arrow force example 100
	public float maxDrawTime; // how long it takes to draw (.25 seconds is fast, 3 is slow)

	/// <summary>
	/// ////tranfrom these to interpolate arrowback
	/// </summary>
	public float drawn; // percentage drawn
	public float drift;// repurposed as the bow steadyness
	public float drawnAmount=0;
	private bool drawing;

	public SkinnedMeshRenderer bowMesh;

	public float powerPercentage = 1;

	void Awake () {
		// Subscribing in Awake registers these listeners before any object's Start runs.
		Messenger.AddListener("ArrowSpawned", OnArrowSpawned);
		Messenger.AddListener<float,float>("Drawing", OnDrawing);
		Messenger.AddListener("Released", OnRelease);
		Messenger.AddListener<int>("GameStarted", OnGameStart);
		Messenger.AddListener("GameCompleted", OnGameComplete);
	}
	void OnGameStart(int i){
		bowMesh.enabled=true;
	}
	void OnGameComplete(){
		bowMesh.enabled=false;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// reset draw values for next arrow use
	/// </summary>
	void OnArrowSpawned(){
		drawn =0;
		drawnAmount=0;
		drift =0;
	}
	/// <summary>
	/// track drawn dna drift amounts
	/// </summary>
	/// <param name="drawnPercentage">Drawn percentage.</param>
	/// <param name="driftPercentage">Drift percentage.</param>
	void OnDrawing(float drawnPercentage, float driftPercentage){
		// Arrow lerps by drawn and multiplies launch speed by it, so values outside 0 to 1 change
		// the shot.
		drawn = drawnPercentage;
		drift = driftPercentage;
		drawing=true;
	}
	/// <summary>
	/// reset drawning depending on button up/ touch cancel
	/// </summary>
	void OnRelease() {
		drawing=false;
	}
}
