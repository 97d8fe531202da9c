/*
 * Plays sounds for all components. Start copies the inspector's sources and sound list into static
 * fields, so the static Play, SetVolume and PlaySounds work without a reference, but only after
 * Start has run. Play picks a random volume and pitch within each Sound's ranges and plays the
 * clip once on one of two sources, held back by delayBetweenSounds. Sound 0 replays every
 * themeRepeatTime seconds, and its volume fades toward the target set on game start and
 * completion.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour 
{
[System.Serializable]
    public class Sound
    {
        public AudioClip clip;
        public Vector2 volumeRange;
        public Vector2 pitchRange;
        public bool source2;
        public float delayBetweenSounds;
        public float timeSinceLastPlay;
        public bool changingVolume;
        public int priority = 128;
        /// <summary>
        /// Target volume that Update fades the main source toward while changingVolume is true.
        /// </summary>
        public float volumeDestination = 0.3f;
    }

    public static AudioSource player;
    public static AudioSource myPlayer2;
    public AudioSource player2;    

    public static AudioSource windAudio;
    public static AudioSource characterAudio;
    public AudioSource windAudio2;
    public AudioSource characterAudio2;

    public static List<Sound> mySounds = new List<Sound>();    
    public List<Sound> sounds = new List<Sound>();

    public static bool soundOn = true;
    public float themeRepeatTime = 360;

    private float currentThemeTime;
    /// <summary>
    /// Static so that turning sound back on restores the current level: 0.05 during play and 0.3
    /// otherwise.
    /// </summary>
    private static float currentThemeVolume = 0.3f;

	void Start () 
    {
        player = audio;
        myPlayer2 = player2;
        mySounds = sounds;
        windAudio = windAudio2;
        characterAudio = characterAudio2;
        Messenger.AddListener<int>("GameStarted",OnGameStart);
        Messenger.AddListener("GameCompleted",OnGameComplete);

        if(soundOn)
            Play(0);
	}

    void OnGameStart(int i)
    {
        if(soundOn)
        {
            SetVolume(0,0.05f);
        }
        currentThemeVolume = 0.05f;
    }

    void OnGameComplete()
    {
        if(soundOn)
        {
            SetVolume(0,0.3f);
        }
        currentThemeVolume = 0.3f;
    }	


    public static void PlaySounds(bool sounds)
    {
        soundOn = sounds;
        if(soundOn)
        {
            // Turning sound on restarts a fade rather than setting the theme volume at once.
            SetVolume(0,currentThemeVolume);
            characterAudio.volume = 1.0f;
        }
        else
        {
            player.volume = 0;
            windAudio.volume = 0;
            characterAudio.volume = 0;
        }
    }
	
	void Update () 
    {
        foreach(Sound s in sounds)
        {
            // Only throttled sounds keep a timer; Play compares it with the delay.
            if(s.delayBetweenSounds > 0)
                s.timeSinceLastPlay+=Time.deltaTime;

            if(s.changingVolume && soundOn)
            {
                // Any sound with a pending fade moves the main source's volume at 0.1 per second,
                // so a fade from 0.3 to 0.05 takes about 2.5 s. Fades pause while sound is off.
                if(s.volumeDestination > player.volume)
                {
                    player.volume+=0.1f*Time.deltaTime;
                    if(player.volume >= s.volumeDestination)
                    {
                        player.volume = s.volumeDestination;
                        s.changingVolume = false;
                    }
                }
                else if(s.volumeDestination < player.volume)
                {
                    player.volume-=0.1f*Time.deltaTime;
                    if(player.volume <= s.volumeDestination)
                    {
                        player.volume = s.volumeDestination;
                        s.changingVolume = false;
                    }
                }
            }
        }

        if(soundOn)
        {
            // The repeat timer runs only while sound is on.
            currentThemeTime += Time.deltaTime;
            if(currentThemeTime > themeRepeatTime)
            {
                currentThemeTime = 0;
                Play(0);
            }
        }
	}

    public static void SetVolume(int soundIndex,float volume)
    {
        Sound s = mySounds[soundIndex];
        s.changingVolume = true;
        s.volumeDestination = volume;
    }  
    
    public static void Play(int soundIndex)
    {       
        if(!soundOn)
            return;

        Sound s = mySounds[soundIndex];
        //Delay between plays
        if(s.delayBetweenSounds > 0)
        {
            // With a delay of 0.5, a call 0.3 s after the last play is dropped, while one after
            // 0.6 s plays and resets the timer.
            if(s.timeSinceLastPlay > s.delayBetweenSounds)
            {
                s.timeSinceLastPlay = 0;
            }
            else
            {
                return;
            }
        }

        // The volume set here is also the starting point for any later fade on the same source.
        float volume = Random.Range(s.volumeRange.x,s.volumeRange.y);
        float pitch = Random.Range(s.pitchRange.x,s.pitchRange.y);

        if(s.source2)
        {
            myPlayer2.priority = s.priority;
            myPlayer2.volume = volume;
            myPlayer2.pitch = pitch;	        
	        myPlayer2.PlayOneShot(s.clip);	               
        }
        else
        {
            player.priority = s.priority;
            player.volume = volume;
            player.pitch = pitch;
	        player.PlayOneShot(s.clip);	               
        }
    }
}
