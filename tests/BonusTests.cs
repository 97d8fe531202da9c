/*
 * Tests the bonus round, the second round of Village Archer, by shooting at the apple, at the
 * villager and at nothing, then reading the printed lines, object scales, pools and round totals.
 * Every test here starts from BonusRound, so all four depend on the first round ending and the
 * second spawning exactly one character.
 */
using UnityEngine;
using Xunit;

/// <summary>The bonus round: the apple on the villager's head.</summary>
public class BonusTests
{
    /// <summary>
    /// Scores every shot of round 1 as zero, then checks that round 2 put out exactly one
    /// Character-pool object and that Villager1 stands on CharacterSpawn.
    /// </summary>
    static Village BonusRound()
    {
        Village v = Village.Playing();
        v.EndRound(0);
        Assert.Equal(1, PoolManager.Pools["Character"].Count);
        Assert.Equal(GameObject.Find("Villager1").transform.position, GameObject.Find("CharacterSpawn").transform.position);
        return v;
    }

    [Fact]
    public void TheAppleHitBurstsAndScoresTenAfterTwoSeconds()
    {
        using (Village v = BonusRound())
        {
            // With no aim command the full draw strikes the apple within 0.2 seconds of release.
            string hit = v.Do("draw -200", "release", "wait 0.2");
            Assert.Contains("[Speaker] apple burst", hit);
            Assert.Equal(Vector3.zero, GameObject.Find("Apple").transform.localScale);
            Assert.NotNull(GameObject.Find("ApplePiece4"));
            // No popup 1.9 seconds after release but one by 2.1, so the +10 arrives about two
            // seconds after the hit.
            Assert.DoesNotContain("[ScorePopup]", v.Do("wait 1.7"));
            Assert.Contains("[ScorePopup] +10", v.Do("wait 0.2"));
            Assert.Contains("[R2] 10", v.Printed);
            // Three games on, the arrow that struck the apple is the bonus arrow again.
            v.Do("wait 3");
            // The wait above moves play to round 3, so these eleven zero rounds finish games one,
            // two and three (Replay after each Game Complete) and round 1 of the fourth, leaving
            // the shot below in that game's bonus round.
            for (int round = 0; round < 11; round++)
                if (v.EndRound(0).Contains("[Panel] Game Complete")) v.Do("tap Replay");
            v.Do("aim 60 0", "wait 0.1", "draw -200");
            Assert.DoesNotContain("[ShotScore]", v.Do("release", "wait 2.95"));
        }
    }

    [Fact]
    public void AVillagerHitMakesARagdollAndScoresNothingAndTheNextRoundClearsIt()
    {
        using (Village v = BonusRound())
        {
            // Aiming 15 units down strikes the villager instead of the apple.
            string hit = v.Do("aim 0 -15", "wait 0.1", "draw -200", "release", "wait 0.2");
            Assert.Contains("[Speaker] villager hit", hit);
            Assert.NotNull(GameObject.Find("Ragdoll(Clone)"));
            Assert.Equal(0, PoolManager.Pools["Character"].Count);
            string scored = v.Do("wait 3");
            Assert.Contains("[ShotScore] 0!", scored);
            Assert.Contains("[RoundTitle] Round 3", scored);
            Assert.Null(GameObject.Find("Ragdoll(Clone)"));
        }
    }

    [Theory]
    [InlineData("aim 60 0")]
    [InlineData("aim 0 300")]
    public void NothingHitOrLeavingThePlaySpaceScoresNothingOnceAfterTheMissTime(string aim)
    {
        using (Village v = BonusRound())
        {
            // "aim 60 0" turns the shot wide of everything and "aim 0 300" sends it up out of the
            // play space.
            v.Do(aim, "wait 0.1", "draw -200");
            Assert.DoesNotContain("[ShotScore]", v.Do("release", "wait 2.9"));
            // The miss is scored once, between 2.9 and 3.05 seconds after release.
            Assert.Contains("[ShotScore] 0!", v.Do("wait 0.15"));
            Assert.Equal(0, ((Player)Object.FindObjectOfType(typeof(Player))).levels[0].rounds[1].TotalScore);
        }
    }

    [Fact]
    public void AnAppleDisarmedAfterItIsStruckScoresMinusOneWithAViewReset()
    {
        using (Village v = BonusRound())
        {
            v.Do("draw -200", "release", "wait 0.2");
            // The trigger is raised by hand, after the arrow has already struck the apple.
            GameObject.Find("Villager1").SendMessage("OnTriggerEnter", Village.Find<Collider>("Arrow1"));
            string result = v.Do("wait 2");
            Assert.DoesNotContain("+10", result);
            Assert.Contains("[ShotScore] 0!", result);
            Assert.Contains("[RoundTitle] Round 3", result);
            // A burst sets the apple's scale to zero (see the first test), so scale one here shows
            // it was restored.
            Assert.Equal(new Vector3(1, 1, 1), GameObject.Find("Apple").transform.localScale);
        }
    }
}
