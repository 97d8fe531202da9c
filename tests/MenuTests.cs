/*
 * Drives the pause menu, the sound toggle, the leaderboard button, the store link, backgrounding
 * and quitting through Village commands. Results are read from printed lines, the saved
 * preferences file, GameManager.State and component fields.
 */
using UnityEngine;
using Xunit;

/// <summary>Pause, sound, the leaderboard, the store, the background and quitting.</summary>
public class MenuTests
{
    [Fact]
    public void PauseAndEscapeShowThePausePanelResumeAndGoBackToTheMainMenu()
    {
        using (Village v = Village.Playing())
        {
            // Escape while playing opens the pause panel instead of leaving the level.
            Assert.Contains("[Panel] Pause", v.Do("key escape"));
            Assert.Equal(GameManager.GameState.AtPauseMenu, GameManager.State);
            Assert.Contains("state: Playing", v.Do("tap PauseResume"));
            Assert.Contains("state: AtPauseMenu", v.Do("tap Pause"));
            // A second escape, now from the pause menu, leaves for the main menu, switching to
            // SceneCamera and hiding the bow.
            string menu = v.Do("key escape");
            Assert.Contains("[Panel] Main Menu", menu);
            Assert.Contains("camera: SceneCamera", menu);
            Assert.False(Village.Find<Renderer>("Bow").enabled);
            // Starts the level again and pauses, so that the PauseMainMenu button is tested from a
            // fresh game.
            v.Do("tap VillageArcher", "tap Pause");
            Assert.Contains("state: AtMainMenu", v.Do("tap PauseMainMenu"));
        }
    }

    [Fact]
    public void TheSoundButtonsTurnAllSoundOffAndOnAndSaveIt()
    {
        using (Village v = Village.Playing())
        {
            v.Do("tap Pause");
            string off = v.Do("tap PauseSound");
            Assert.Contains("[Sound] Sound: Off", off);
            Assert.Contains("[PauseSound] Sound: Off", off);
            Assert.Contains("GameSound=0", v.Prefs);
            Assert.Equal(0, Village.Find<AudioSource>("SoundPlayer").volume);
            Assert.Equal(0, Village.Find<AudioSource>("CharacterAudioSource").volume);
            // With sound off, a whole shot prints no Speaker line at all.
            Assert.DoesNotContain("[Speaker]", v.Do("tap PauseResume", "draw -200", "release", "wait 1"));
            v.Do("tap Pause");
            Assert.Contains("[Sound] Sound: On", v.Do("tap PauseSound"));
            Assert.Contains("GameSound=1", v.Prefs);
        }
    }

    [Fact]
    public void TheLeaderboardSignsInOnceAndThenOpensTheDashboard()
    {
        // No saved preferences: the first tap signs in and saves Openfeint=1, and only the second
        // tap opens the dashboard.
        using (Village v = new Village())
        {
            Assert.Contains("[OpenFeint] signed in", v.Do("tap OpenFeint"));
            Assert.Contains("Openfeint=1", v.Prefs);
            Assert.Contains("[OpenFeint] dashboard opened", v.Do("tap OpenFeint"));
        }
        // The saved flag makes startup sign in, so the first tap already opens the dashboard.
        using (Village v = new Village("Openfeint=1"))
        {
            Assert.Contains("[OpenFeint] signed in", v.Printed);
            Assert.Contains("[OpenFeint] dashboard opened", v.Do("tap OpenFeint"));
        }
    }

    [Fact]
    public void MoreFromMeOpensTheStore()
    {
        using (Village v = new Village())
            Assert.Contains("[Browser] market://search?q=pub:\"BelraRen\"", v.Do("tap MoreFromMe"));
    }

    [Fact]
    public void TheBackgroundStopsGameTimeAndTheForegroundRunsItAgain()
    {
        using (Village v = Village.Playing())
        {
            // Backgrounding right after release freezes the arrow in mid-flight.
            v.Do("draw -200", "release", "background");
            Vector3 stopped = GameObject.Find("Arrow1").transform.position;
            v.Do("wait 1");
            Assert.Equal(stopped, GameObject.Find("Arrow1").transform.position);
            v.Do("foreground", "wait 0.1");
            // At the arrow's speed of 80 (see PlayTests) 0.1 seconds covers about 8 units, so more
            // than 5 shows time running again.
            Assert.True(GameObject.Find("Arrow1").transform.position.z > stopped.z + 5);
        }
    }

    [Fact]
    public void QuittingDisablesTheMessengerHelperAndClearsEveryListener()
    {
        using (Village v = Village.Playing())
        {
            // After quitting, a broadcast that would print a popup prints nothing, so no listener
            // is left.
            Assert.False(v.Driver.Do("quit"));
            Messenger.Broadcast("ShotScored", 7);
            Assert.DoesNotContain("+7", v.Printed);
        }
    }
}
