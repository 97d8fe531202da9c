/*
 * Picks a random wind each round and applies it to the sound, particles, tree sway, arrow and
 * readout. Messenger events drive it: GameStarted sets the difficulty's maximum speed,
 * RoundChanged rolls a new wind, and GameCompleted silences the sound and particles. GameStarted
 * must come before RoundChanged for the chosen difficulty to apply. Otherwise maxVelocity keeps
 * its default of 5 or the previous game's value.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindManager : MonoBehaviour {
    public Vector3 velocity;
    public SpriteText windText;
    public float absoluteMaximum;
    public float maximumParticles;
    public float minimumParticles;
    public float maxVelocity = 5f;
    Vector3 windArrowRotation = Vector3.zero;
    public AudioSource windAudio;
    public ParticleEmitter windParticles;
    public float difficulty1Velocity;
    public float difficulty2Velocity;
    public float difficulty3Velocity;
    public UIButton windArrow;

    public List<Tree> trees;

    void Start() {
        Messenger.AddListener("ArrowSpawned", OnArrowSpawned);
        Messenger.AddListener("GameCompleted", OnGameComplete);
        Messenger.AddListener<int>("GameStarted", OnGameStart);
        Messenger.AddListener<Player.Round>("RoundChanged", OnRoundChanged);
    }

    void ChangeWind() {
        // Volume, sway and emission all scale by vel / absoluteMaximum. For example, vel 3 with
        // absoluteMaximum 6 gives volume 0.5, half sway and half of maximumParticles.
        float vel = Random.Range(0f, maxVelocity);
        windAudio.volume = (vel / absoluteMaximum);
        foreach(Tree t in trees){
           t.SetSway(vel / absoluteMaximum);
        }
        
        windParticles.maxEmission = windParticles.minEmission = (maximumParticles * (vel / absoluteMaximum));
		
		bool right = Random.value > 0.5;
		
		// The direction is applied only as a sign on x, after the strength effects above. A
		// negative vel turns the arrow 180 degrees and reverses the particle drift.
		if(right) { vel = -vel; }
		
        velocity = new Vector3(vel, 0, 0);
        windParticles.worldVelocity = velocity * 2;

        if(vel < 0) {
            windArrowRotation.z = 180f;
            windArrow.transform.rotation = Quaternion.Euler(windArrowRotation);
		    
        } else {
            windArrowRotation.z = 0f;
            windArrow.transform.rotation = Quaternion.Euler(windArrowRotation);
        }

        if(vel < 0) {
            vel = -vel;
        }
        string velText = vel.ToString();
        // The readout cuts the string rather than rounding it: 3.14159 shows 3.14 and 12.345 shows
        // 12.3.
        windText.Text = "WIND: " + (velText.Length > 4 ? velText.Substring(0, 4) : velText) + " m/s";

        // This runs last so it overrides the volume set above.
        if(!SoundPlayer.soundOn) {
            windAudio.volume = 0f;
        }
    }

    void OnGameComplete() {
        windAudio.volume = 0f;
        windParticles.emit = false;
    }

    void OnGameStart(int gameLevel) {
        windParticles.emit = true;
        // A level outside 0 to 2 leaves maxVelocity unchanged.
        if(gameLevel == 0) {
            maxVelocity = difficulty1Velocity;

        } else if(gameLevel == 1) {
            maxVelocity = difficulty2Velocity;

        } else if(gameLevel == 2) {
            maxVelocity = difficulty3Velocity;
        }
    }

    void OnRoundChanged(Player.Round r) {
        ChangeWind();
    }

    void OnArrowSpawned() {
    }

    void Update() {

    }
}
