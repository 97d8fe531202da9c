/*
 * Tests the Messenger, ring scoring, per-level high scores and the wind readout, mostly by calling
 * the game's messages and fields directly rather than through shots. Ring distances are placed by
 * hand and the wind is redrawn by broadcasting RoundChanged.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules that play rests on: messages, rings, high scores and the wind.</summary>
public class RuleTests
{
    [Fact]
    public void MessengerCallsListenersInTheOrderAddedAndCleanupRemovesThem()
    {
        using (new Village())
        {
            List<string> heard = new List<string>();
            Messenger.AddListener<int, string>("Test", (n, s) => heard.Add("first " + n + s));
            Messenger.AddListener<int, string>("Test", (n, s) => heard.Add("second " + n + s));
            // A broadcast with no listeners must pass without error, since Dispose fails the test
            // on any error output.
            Messenger.Broadcast("Nobody listens");
            Messenger.Broadcast("Test", 1, "a");
            Assert.Equal(new[] { "first 1a", "second 1a" }, heard);
            // After Cleanup the next broadcast reaches no one, so the list stays at two.
            Messenger.Cleanup();
            Messenger.Broadcast("Test", 2, "b");
            Assert.Equal(2, heard.Count);
        }
    }

    [Fact]
    public void ArrowRingsIncludeTheirEdgesAndNothingBeyondTheOuterRingScores()
    {
        using (Village v = Village.Playing())
        {
            Player.Round round = ((Player)Object.FindObjectOfType(typeof(Player))).levels[0].rounds[0];
            // Four arrows and a fresh score array give one slot per placed shot below.
            round.maxArrows = 4;
            round.scores = new int[4];
            Transform center = GameObject.FindGameObjectWithTag("TargetCenter").transform;
            int n = 1;
            // Pairs around two edges: 0.1754 scores 10 and 0.1756 scores 9, 0.9636 scores 1 and
            // 0.9638 scores 0.
            foreach (float distance in new[] { 0.1754f, 0.1756f, 0.9636f, 0.9638f })
            {
                v.Do("draw -200", "release");
                Transform arrow = GameObject.Find("Arrow" + n++).transform;
                // Shifts the whole arrow so that its ArrowPoint lands the given distance above
                // TargetCenter.
                arrow.position = arrow.position + center.position + new Vector3(0, distance, 0) - arrow.Find("ArrowPoint").position;
                // The hit is sent by hand, so scoring does not wait on the physics.
                arrow.gameObject.SendMessage("OnCollisionEnter", new Collision());
                v.Do("wait 0.2");
            }
            Assert.Equal(new[] { 10, 9, 1, 0 }, round.scores);
        }
    }

    [Fact]
    public void TheHighScoreIsKeptPerLevelAndOnlyABetterGameRaisesIt()
    {
        using (Village v = Village.Playing())
        {
            // Two points for every shot of the four rounds totals 20.
            for (int i = 0; i < 4; i++) v.EndRound(2);
            Assert.Contains("[HighScore] High Score: 20", v.Printed);
            v.Do("tap Replay");
            string second = "";
            // One point per shot gives 10, below 20, so the high score stays.
            for (int i = 0; i < 4; i++) second += v.EndRound(1);
            Assert.Contains("[FinalScore] Score: 10", second);
            Assert.Contains("[HighScore] High Score: 20", second);
            // Village Assassin keeps its own high score under the key ending in 2.
            v.Do("tap MainMenu", "tap VillageAssassin");
            for (int i = 0; i < 4; i++) v.EndRound(1);
            Assert.Contains("VillageHighScore1=20", v.Prefs);
            Assert.Contains("VillageHighScore2=10", v.Prefs);
        }
    }

    [Fact]
    public void TheWindReadoutIsCutToFourCharactersAndEachLevelHasItsMaximum()
    {
        foreach (string level in new[] { "VillageArcher", "VillageExtraHard" })
            using (Village v = Village.Playing(level))
            {
                WindManager wind = (WindManager)Object.FindObjectOfType(typeof(WindManager));
                float most = 0;
                for (int i = 0; i < 40; i++)
                {
                    // Each RoundChanged with a new round draws a fresh wind.
                    Messenger.Broadcast("RoundChanged", new Player.Round());
                    float speed = System.Math.Abs(wind.velocity.x);
                    // Drops the readout's first six characters ("WIND: ") and its last four,
                    // leaving the number alone.
                    string shown = wind.windText.Text.Substring(6, wind.windText.Text.Length - 10);
                    Assert.InRange(shown.Length, 1, 4);
                    // The number shown must be a prefix of the full speed, so it is cut, not
                    // rounded.
                    Assert.StartsWith(shown, speed.ToString());
                    most = System.Math.Max(most, speed);
                }
                float maximum = level == "VillageArcher" ? wind.difficulty1Velocity : wind.difficulty3Velocity;
                // Forty draws must reach at least 90 percent of the level's maximum and never pass
                // it.
                Assert.InRange(most, maximum * 0.9f, maximum);
            }
    }
}
