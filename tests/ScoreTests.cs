/*
 * Tests scoring: target hits, ground and boundary misses, round changes, Extra Hard's star round
 * and the end of a game with its high score. EndRound stands in for whole rounds, and single shots
 * are aimed and fired through the driver.
 */
using UnityEngine;
using Xunit;

/// <summary>Hits, misses, rounds, the bonus and star rounds and the game's end.</summary>
public class ScoreTests
{
    [Fact]
    public void AHitOnTheTargetScoresItsRingAndTheViewResetsAfterTheWait()
    {
        using (Village v = Village.Playing())
        {
            // Aiming 13 units up puts a full-power shot in the centre for 10 points; Arrow2 shows
            // the next arrow already readied.
            string hit = v.Do("aim 0 13", "wait 0.1", "draw -200", "release", "wait 0.5");
            Assert.Contains("[Speaker] arrow hit", hit);
            Assert.Contains("[ScorePopup] +10", hit);
            Assert.Contains("[R1] 10", hit);
            Assert.Contains("[Speaker] target hit", hit);
            Assert.NotNull(GameObject.Find("Arrow2"));
            // The three-second wait brings back the first-person camera and the crosshair.
            string reset = v.Do("wait 3");
            Assert.Contains("camera: FirstPersonCamera", reset);
            Assert.Contains("[Crosshair] shown", reset);
        }
    }

    [Fact]
    public void TheGroundAndTheBoundaryScoreAMiss()
    {
        using (Village v = Village.Playing())
        {
            // Aiming 50 units down hits the ground.
            string ground = v.Do("aim 0 -50", "wait 0.1", "draw -200", "release", "wait 0.5");
            Assert.Contains("[ScorePopup] Miss!", ground);
            Assert.Contains("[R1] 0", ground);
            v.Do("wait 3");
            // Aiming 300 up clears everything; by 1.6 seconds the arrow is past z 99 and the miss
            // is scored.
            string boundary = v.Do("aim 0 300", "wait 0.1", "draw -200", "release", "wait 1.6");
            Assert.Contains("[ScorePopup] Miss!", boundary);
            Assert.True(Village.Find<Rigidbody>("Arrow2").transform.position.z > 99);
            Assert.Contains("camera: FirstPersonCamera", v.Do("wait 3.1"));
        }
    }

    [Fact]
    public void ANewRoundTurnsTheWindMovesThePlayerAndTurnsTheTarget()
    {
        using (Village v = Village.Playing())
        {
            // After two rounds play is in round 3: Spawn1-3, the target rig turned to 25 degrees
            // and bow power 1.2.
            v.EndRound(5);
            string next = v.EndRound(5);
            Assert.Contains("[RoundTitle] Round 3", next);
            Assert.Contains("[WindText] WIND: ", next);
            Assert.Equal(GameObject.Find("Spawn1-3").transform.position, GameObject.Find("Player").transform.position);
            Assert.Equal(25, GameObject.Find("TargetRig").transform.rotation.eulerAngles.y, 3);
            Assert.Equal(1.2f, Village.Find<Bow>("Bow").powerPercentage);
            WindManager wind = (WindManager)Object.FindObjectOfType(typeof(WindManager));
            float speed = System.Math.Abs(wind.velocity.x);
            // Wind volume is speed over 3 and emission 50 times that: a speed of 1.5 gives 0.5 and
            // 25.
            Assert.Equal(speed / 3, wind.windAudio.volume, 4);
            Assert.Equal(50 * speed / 3, wind.windParticles.maxEmission, 3);
            // The wind arrow is turned 180 degrees about z when the wind blows toward negative x.
            Assert.Equal(wind.velocity.x < 0 ? 180 : 0, wind.windArrow.transform.rotation.eulerAngles.z, 3);
            v.Do("wait 1");
            Tree tree = Village.Find<Tree>("Tree1");
            // After a second each tree's leaves tilt by its currentAngle about x.
            Assert.Equal(Quaternion.Euler(tree.currentAngle, 0, 0), tree.leaves.localRotation);
        }
    }

    [Fact]
    public void AStarRoundThrowsAStarThatIsScoredByItsRings()
    {
        using (Village v = Village.Playing("VillageExtraHard"))
        {
            // Three zero rounds in Extra Hard make round 4 a star round: one star out and no
            // arrows.
            v.EndRound(0);
            v.EndRound(0);
            v.EndRound(0);
            Assert.Equal(1, PoolManager.Pools["Star"].Count);
            Assert.Equal(0, PoolManager.Pools["Arrow"].Count);
            string thrown = v.Do("aim 0 5", "wait 0.1", "draw -200", "release", "wait 0.5");
            Assert.Contains("camera: FollowCamera", thrown);
            Assert.Contains("[ScorePopup] +", thrown);
            Assert.Contains("[R4] ", thrown);
        }
    }

    [Fact]
    public void TheGameEndsWithTheFinalAndHighScoreAndCanBeReplayedOrLeft()
    {
        // Saved preferences skip the instructions, sign in and set a high score of 20.
        using (Village v = new Village("InstructionsShown=3 Openfeint=1 VillageHighScore1=20"))
        {
            v.Do("tap VillageArcher");
            v.EndRound(5);
            v.EndRound(5);
            v.EndRound(5);
            string end = v.EndRound(1);
            // Rounds scored 5, 5, 5 and 1 total 38, which beats 20, so it is shown, submitted and
            // saved.
            Assert.Contains("[FinalScore] Score: 38", end);
            Assert.Contains("[HighScore] High Score: 38", end);
            Assert.Contains("[OpenFeint] score 38 submitted to leaderboard 1118727", end);
            Assert.Contains("[Panel] Game Complete", end);
            Assert.Contains("camera: SceneCamera", end);
            Assert.Contains("VillageHighScore1=38", v.Prefs);
            // The end of the game hides the bow, silences the wind and keeps the music between
            // 0.05 and 0.3.
            Assert.False(Village.Find<Renderer>("Bow").enabled);
            Assert.Equal(0, Village.Find<AudioSource>("WindAudio").volume);
            Assert.InRange(Village.Find<AudioSource>("SoundPlayer").volume, 0.05f, 0.3f);
            string replay = v.Do("tap Replay");
            Assert.Contains("[RoundTitle] Round 1", replay);
            Assert.Contains("state: Playing", replay);
            // Four zero rounds end the replayed game so that MainMenu can be tapped.
            v.EndRound(0); v.EndRound(0); v.EndRound(0); v.EndRound(0);
            Assert.Contains("[Panel] Main Menu", v.Do("tap MainMenu"));
            Assert.Equal(GameManager.GameState.AtMainMenu, GameManager.State);
        }
    }
}
