/*
 * Holds Take 001 paused at drawn × 10 frames; for example, drawn 1 at 30 fps gives 0.33 s.
 */
using UnityEngine;

public class Bowa : MonoBehaviour {

	public Bow b;
	void Start () {
		animation.Play();
	}
	
	void Update () {
		float PlayH = ((b.drawn*10)/animation["Take 001"].clip.frameRate);
		animation["Take 001"].speed=0;
		animation["Take 001"].time =PlayH;
	}
}
