/*
 * Keeps per-arrow scores for the chosen level and moves the player through its rounds.
 * "GameStarted" selects the level and resets. Each "ShotScored" is stored in the current Round,
 * then either asks for another arrow ("SpawnArrow") or calls StartNewRound. A new round sets
 * levelChanging, and the next "ArrowResetView" moves the player and target rig to that round's
 * spawn location. After the last round, the high score is saved, submitted through GameManager.of
 * when it is initialized, and the completion panel is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour 
{
    public enum Difficulty
    {
        Archer,
        Assassin,
    }

    public int difficulty;   
    public int currentRound;
    public SpriteText R1;
    public SpriteText R2;
    public SpriteText R3;
    public SpriteText R4;
    int highScore;

    /// <summary>
    /// Round indexes run from 0 to maxRounds-1, so each level's rounds and spawnLocations arrays
    /// need at least maxRounds entries.
    /// </summary>
    public int maxRounds = 5;
    public UIPanelManager panelManager;
    public SpriteText finalScoreText;
    public SpriteText highScoreText;
    public SpriteText shotScore;
    /// <summary>
    /// Filled from "RagdollCreated" and emptied by ClearRagdolls on each new round and game start.
    /// </summary>
    List<GameObject> ragdolls = new List<GameObject>();

    public int numberOfLevels;
    public Level[] levels;
    public int currentLevel;

    public Transform targetRig;

    public Bow bow;
    public ArrowManager arrowManager;
    public Transform pauseLocation;
    /// <summary>
    /// Set by StartNewRound and consumed by OnArrowResetView, so the move to the next spawn happens
    /// on the next view reset.
    /// </summary>
    bool levelChanging = false;
    /// <summary>
    /// Captured in Start; each round restores it before Rotate, so the per-round angles don't
    /// accumulate.
    /// </summary>
    Quaternion origialTargetRigRotation;
    public Transform arrowNPC;
    
    [System.Serializable]
    public class Round
    {
        /// <summary>
        /// Index into scores where the next shot is written.
        /// </summary>
        public int arrow = 0; //current arrow
        public int[] scores; //score for each arrow
        public bool bonusRound = false;
        public WeaponTypes weaponType = WeaponTypes.Bow;
        public int maxArrows = 1;
        public bool followArrow = true;
        public string roundTitle = string.Empty;

        public Round()
        {
            // Field initializers run before this body, so the array length equals maxArrows at
            // construction (1); changing maxArrows later does not resize it.
            scores = new int[maxArrows];
        }

        public enum WeaponTypes
        {
            None,
            Bow,
            Star,
        }

        public int TotalScore
        {
            get
            {
                int score = 0;
                foreach(int s in scores)
                    score += s;
                return score;
            }
        }

    }

    [System.Serializable]
    public class SpawnLocation
    {
        public Transform location;
        public float bowPower;

        public float targetAngle;
        public float targetRotation;
    }

    [System.Serializable]
    public class Level
    {
        public SpawnLocation[] spawnLocations = new SpawnLocation[5];
        public Round[] rounds = new Round[5];
    }

    /// <summary>
    /// Sums every round of the current level, including rounds not yet played, which ResetScores
    /// sets to zero.
    /// </summary>
    public int GameScore
    {
        get
        {
            int score =0;
            foreach(Round r in levels[currentLevel].rounds)
            {
                score+=r.TotalScore;
            }
            return score;
        }
    }


    void Start () 
    {
        Messenger.AddListener<int>("ShotScored",RecordScore);
        Messenger.AddListener<int>("GameStarted",OnGameStart);
        Messenger.AddListener("ArrowResetView",OnArrowResetView);
        Messenger.AddListener<GameObject>("RagdollCreated",OnRagdollCreated);

        origialTargetRigRotation = targetRig.rotation;
    }

    void OnRagdollCreated(GameObject ragdoll)
    {
        ragdolls.Add(ragdoll);
    }

    void OnArrowResetView()
    {
        if(levelChanging)
        {
            Messenger.Broadcast("RoundChanged",levels[currentLevel].rounds[currentRound]);
            targetRig.rotation = origialTargetRigRotation;
            transform.position = levels[currentLevel].spawnLocations[currentRound].location.position;
            bow.powerPercentage =levels[currentLevel].spawnLocations[currentRound].bowPower;
            // Applies targetAngle about x and targetRotation about y to the freshly restored
            // rotation.
            targetRig.Rotate(levels[currentLevel].spawnLocations[currentRound].targetAngle,levels[currentLevel].spawnLocations[currentRound].targetRotation,0);

            // In a bonus round, one NPC is spawned and the arrow currently held by arrowManager is
            // flagged as a bonus arrow.
            if(levels[currentLevel].rounds[currentRound].bonusRound)
            {
                //spawn just arrowNPC (not the whole pool)
                PoolManager.Pools["Character"].Spawn(arrowNPC);

                arrowManager.currentArrow.gameObject.GetComponent<Arrow>().bonusArrow = true;
            }
            
            levelChanging = false;
        }
        
        // Sent on every view reset, not only after a round change.
        Messenger.Broadcast("SetSpawnLocation",levels[currentLevel].spawnLocations[currentRound].location.rotation.eulerAngles);
    }

    void Update () 
    {
    }

    public void OnGameStart(int gameLevel)
    {
        currentLevel = gameLevel;
        ResetGame();
        ClearRagdolls();

        highScore = 0;
        // Levels 0, 1 and 2 read keys ending 1, 2 and 3; any other level leaves highScore at 0.
        switch(gameLevel)
        {
            case 0:
                if(PlayerPrefs.HasKey("VillageHighScore1"))
                    highScore = PlayerPrefs.GetInt("VillageHighScore1"); break;
            case 1:
                if(PlayerPrefs.HasKey("VillageHighScore2"))
                    highScore = PlayerPrefs.GetInt("VillageHighScore2"); break;
            case 2:
                if(PlayerPrefs.HasKey("VillageHighScore3"))
                    highScore = PlayerPrefs.GetInt("VillageHighScore3"); break;
        }
    }

	public void StartNewRound()
	{
        currentRound++;
        levelChanging = false;
	    // With maxRounds 5, finishing round index 4 makes currentRound 5, which is greater than 4,
	    // so the game ends.
	    if(currentRound > maxRounds-1)
	    {
	        finalScoreText.Text = "Score: "+GameScore;
	        // The high score only ever rises; it is written to PlayerPrefs for every completed
	        // game.
	        if(GameScore >= highScore)
	        {
	            highScore = GameScore;
	        }
	        highScoreText.Text = "High Score: "+highScore;

            switch(currentLevel)
            {
                case 0:
                    PlayerPrefs.SetInt("VillageHighScore1",highScore);
                    if(GameManager.of.isInitialized())
                    {
                        // Each level submits under its own id, and only when the facade reports it
                        // is initialized.
                        GameManager.of.SubmitScore("1118727",highScore);
                    }
                    break;
                case 1:
                    PlayerPrefs.SetInt("VillageHighScore2",highScore);
                    if(GameManager.of.isInitialized())
                    {
                        GameManager.of.SubmitScore("1118737",highScore);
                    }
                    break;
                case 2:
                    PlayerPrefs.SetInt("VillageHighScore3",highScore);
                    if(GameManager.of.isInitialized())
                    {
                        GameManager.of.SubmitScore("1118747",highScore);
                    }
                    break;
            }

            PlayerPrefs.Save(); 
	        
	        panelManager.BringIn(0);
	        Messenger.Broadcast("GameCompleted");
            GameManager.State = GameManager.GameState.AtGameComplete;
	    }
        else
        {
            levelChanging = true;
            ClearRagdolls();
        }
    }

    public void ClearRagdolls()
    {
        for(int i=0;i<ragdolls.Count;i++)
        {
            Object.DestroyObject(ragdolls[i]);
        }
        ragdolls.Clear();
    }

	public void RecordScore(int score) 
	{           		
	    // Negative scores, such as the -1 sent when a bonus window runs out, are stored as 0.
	    if(score < 0)
	        score = 0;
	    // The empty catch swallows any failure, such as an index past the rounds or scores arrays,
	    // leaving the shot only partly recorded.
	    try
	    {
            Round r = levels[currentLevel].rounds[currentRound];
            r.scores[r.arrow] = score; 
            shotScore.Text = score.ToString()+"!";
            r.arrow++;
            R1.Text = levels[currentLevel].rounds[0].TotalScore.ToString();

            // R2 to R4 read rounds 1 to 3, so a maxRounds above 1 needs at least four rounds.
            if(maxRounds > 1)
            {
                R2.Text = levels[currentLevel].rounds[1].TotalScore.ToString();
                R3.Text = levels[currentLevel].rounds[2].TotalScore.ToString();
                R4.Text = levels[currentLevel].rounds[3].TotalScore.ToString();
            }


            // With maxArrows 1, every shot ends its round.
            if(r.arrow > r.maxArrows-1)
            {	            
                StartNewRound();
            }
            else
            {
                Messenger.Broadcast("SpawnArrow");
            }
	    }
	    catch{}	        
	}    

    public void ResetGame()
    {
        // Round 0's title is announced before the position, bow power and target rig are reset.
        Messenger.Broadcast("RoundChanged",levels[currentLevel].rounds[0]);
        currentRound = 0;
        transform.position = levels[currentLevel].spawnLocations[0].location.position;
        
        Messenger.Broadcast("SetSpawnLocation",levels[currentLevel].spawnLocations[0].location.rotation.eulerAngles);

        bow.powerPercentage = levels[currentLevel].spawnLocations[0].bowPower;
        targetRig.rotation = origialTargetRigRotation;
        // currentRound is 0 at this point, so this uses spawn location 0, like the lines above.
        targetRig.Rotate(levels[currentLevel].spawnLocations[currentRound].targetAngle,levels[currentLevel].spawnLocations[currentRound].targetRotation,0);
        ResetScores();
    }   

    public void ResetScores()
    {
        foreach(Round r in levels[currentLevel].rounds)
        {
            r.arrow = 0;
            for(int i=0;i<r.scores.Length;i++)
            {
                r.scores[i] = 0;
            }        
        }
        
        R1.Text = "0";
        R2.Text = "0";
        R3.Text = "0";
        R4.Text = "0";
        
    }
}
