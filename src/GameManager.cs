/*
 * Runs the game's menu flow: button handlers move the static State between main menu, playing,
 * pause and game over, switch UI panels by index through panelManager, and broadcast "GameStarted"
 * or "GameCompleted" for other components to react to. Sound and instruction-count settings are
 * kept in PlayerPrefs. Start must run first, since it assigns the facade held in of that later
 * handlers use.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{   
    /// <summary>
    /// Static so other components read and change it without a reference; Player sets it to
    /// AtGameComplete at game end.
    /// </summary>
    public static GameState State;
    public UIPanelManager panelManager;

    public int gameLevel;
    public UIButton soundButton;
    public UIButton soundButtonPause;
    public UIButton crosshair;
    public SpriteText windText;
    public SpriteText howToPlayText;
    public bool paused = true;

    private bool soundOn = true;
    public static OpenFeintFacade of;
	
    public enum GameState
    {
        None,
        Playing,
        AtMainMenu,
        AtGameComplete,
        AtPauseMenu,
    }

    void Start () 
    {
        State = GameState.AtMainMenu;

        if(PlayerPrefs.HasKey("GameSound"))
        {
            // The saved value is inverted and then SoundClicked flips it back, so the setting
            // reaches both buttons, PlayerPrefs and SoundPlayer. For example, a saved 0 sets
            // soundOn true, and SoundClicked then turns sound off and writes 0 again. With no key,
            // soundOn stays true and the buttons keep their scene text.
            soundOn = !(PlayerPrefs.GetInt("GameSound")==1);
            SoundClicked();
        }

        // The crosshair is shown again when the arrow view resets and hidden once an arrow is
        // released.
        Messenger.AddListener("ArrowResetView",OnArrowReset);
        Messenger.AddListener("Released",OnArrowRelease);
        howToPlayText.Text = "\n\n\n\t - Shooting arrows requires two fingers. \n\t (Thumbs are best.) \n\t - Drag one finger across the screen to aim. \n\t (It's easiest to do from the corner of the screen \n\t so you don't obscure your view.) \n\t - While holding that finger down, \n\t drag another finger from top to bottom to draw the bow. \n\t - Release either finger to fire the arrow. \n\t - Watch the wind! \n\t - Try not to kill anyone!";
        
        //OPENFEINT INIT
        //Facade
        of = new OpenFeintFacade();
        // Initialization at startup happens only if the player opted in earlier, because
        // OpenFeintClicked writes this key.
        if(PlayerPrefs.HasKey("Openfeint"))
        {
            of.Init("Longbow", "YOUR_OPENFEINT_PRODUCT_KEY", "YOUR_OPENFEINT_PRODUCT_SECRET", "YOUR_OPENFEINT_APP_ID");
        }

    }

    void OnArrowReset()
    {  
        // Level 2 keeps the crosshair hidden, matching VillageExtraHardClicked.
        if(gameLevel != 2)
            crosshair.Hide(false);
    }

    void OnArrowRelease()
    {
        crosshair.Hide(true);
    }

    void Update () 
    {        
        // Escape works as a back key: playing opens the pause menu, the pause menu returns to the
        // main menu, and the main menu ends the process. AtGameComplete and None ignore it.
        if(Input.GetKeyUp(KeyCode.Escape))
        {           
            if(State== GameState.Playing)
            {
                PauseClicked();
            }
            else if(State == GameState.AtPauseMenu)
            {
                PauseMainMenuClicked();
            }
            else if(State == GameState.AtMainMenu)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
    }


    void OpenFeintClicked()
    {
        // The first click opts in and initializes. Later clicks open the dashboard only once
        // isInitialized reports true.
        if(!PlayerPrefs.HasKey("Openfeint"))
        {
            PlayerPrefs.SetInt("Openfeint",1);
            PlayerPrefs.Save();
            of.Init("Longbow", "YOUR_OPENFEINT_PRODUCT_KEY", "YOUR_OPENFEINT_PRODUCT_SECRET", "YOUR_OPENFEINT_APP_ID");
        }
        else if(of.isInitialized())
        {
            of.OpenDashboard();
        }   
    }

    void MoreFromMeClicked()
    {
        Application.OpenURL("market://search?q=pub:\"BelraRen\"");
    }

    void UpgradeClicked()
    {       
    }

    /// <summary>
    /// Confirms the instructions panel: it starts play, shows panel 1 and raises the shown count,
    /// starting at 1 when the key is missing.
    /// </summary>
    void OkClicked()
    {
        State = GameState.Playing;
        Messenger.Broadcast("GameStarted",gameLevel);
        panelManager.BringIn(1);

        if(PlayerPrefs.HasKey("InstructionsShown"))
        {
            PlayerPrefs.SetInt("InstructionsShown",PlayerPrefs.GetInt("InstructionsShown")+1);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt("InstructionsShown",1);
            PlayerPrefs.Save();
        }
    }

    void CheckShowInstructions()
    {
        // GetInt gives 0 for a missing key, so the first three starts show panel 6 and wait for
        // OkClicked. From the fourth start on, play begins here with no panel change.
        if(PlayerPrefs.GetInt("InstructionsShown")< 3)
            panelManager.BringIn(6);
        else
        {
            State = GameState.Playing;
            Messenger.Broadcast("GameStarted",gameLevel);
        }
    }

    void VillageArcherClicked()
    {
        // gameLevel is broadcast with "GameStarted", and Player uses it to pick the level data and
        // the high-score key.
        gameLevel=0;
        crosshair.Hide(false);
        windText.Hide(false);
        CheckShowInstructions();
    }
    void VillageAssassinClicked()
    {
        gameLevel=1;
        crosshair.Hide(false);
        windText.Hide(false);
        CheckShowInstructions();
    }
    void VillageExtraHardClicked()
    {
        gameLevel=2;
        // Level 2 hides both the crosshair and the wind text.
        crosshair.Hide(true);
        windText.Hide(true);
        CheckShowInstructions();
    }
    void ReplayClicked()
    {
        // A replay reuses the last gameLevel and skips the instructions check.
        State = GameState.Playing;
        Messenger.Broadcast("GameStarted",gameLevel);        
    }

    void MainMenuClicked()
    {
        // Only the state changes here; nothing is broadcast.
        State = GameState.AtMainMenu;
    }

    void SoundClicked()
    {
        if (soundOn)
        {
            soundButton.Text = "Sound: Off";
            soundButtonPause.Text = "Sound: Off";
            soundOn = false;
            PlayerPrefs.SetInt("GameSound",0);
            PlayerPrefs.Save();
            SoundPlayer.PlaySounds(false);
        }
        else
        {
            soundButton.Text = "Sound: On";
            soundButtonPause.Text ="Sound: On";
            soundOn = true;
            PlayerPrefs.SetInt("GameSound",1);
            PlayerPrefs.Save();
            SoundPlayer.PlaySounds(true);
        }        
    }

    void OnApplicationPause(bool isPaused)
    {
        if(isPaused)
        {
            // A time scale of 0 stops time-scaled movement and timers while the app is suspended.
            Time.timeScale = 0;             
        }
        else
        {
            Time.timeScale = 1;
        }        

    }

    void PauseClicked()
    {
        // The guard stops a repeated pause from bringing in panel 5 again.
        if(State != GameState.AtPauseMenu)
        {
            State = GameState.AtPauseMenu;
            panelManager.BringIn(5);
        }
    }

    void PauseResumeClicked()
    {
        State = GameState.Playing;
        panelManager.BringIn(1);
    }
    void PauseMainMenuClicked()
    {
        State = GameState.AtMainMenu;
        // "GameCompleted" lets other listeners, such as SceneCamera and SoundPlayer, react as they
        // do at the end of a game.
        Messenger.Broadcast("GameCompleted");
        panelManager.BringIn(2);
    }
}
