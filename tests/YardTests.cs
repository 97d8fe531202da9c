/*
 * Tests the yard scene through a Village fixture built with the yard enabled, driving it with
 * timed wait commands and then checking pooled crates, physics bodies and animation state. Both
 * tests share the same fixture pattern, with setup and disposal handled by the using block.
 */
using UnityEngine;
using Xunit;

/// <summary>The yard: the spawner and the cart that knocks the villager down.</summary>
public class YardTests
{
    [Fact]
    public void TheSpawnerSpawnsCratesInARowOneAnIntervalThenDespawnsThemFromTheEnd()
    {
        using (Village v = new Village(yard: true))
        {
            SpawnPool crates = PoolManager.Pools["Crates"];
            Assert.Equal(1, crates.Count);
            v.Do("wait 1");
            Assert.Equal(3, crates.Count);
            Assert.Equal(new Vector3(3, 0, -5), crates[1].position);
            v.Do("wait 1.2");
            Assert.Equal(5, crates.Count);
            Transform last = crates[4];
            // The count drops from five to four, and the crate taken from index four is inactive,
            // so despawning begins at the end.
            v.Do("wait 0.5");
            Assert.Equal(4, crates.Count);
            Assert.False(last.gameObject.activeInHierarchy);
            v.Do("wait 2.5");
            Assert.Equal(0, crates.Count);
        }
    }

    [Fact]
    public void TheCartRollsIntoTheVillagerWhoFallsAndKeepsHisAnimationLooping()
    {
        using (Village v = new Village(yard: true))
        {
            Rigidbody head = Village.Find<Rigidbody>("Head");
            Assert.Equal(WrapMode.Loop, Village.Find<Animation>("Villager").wrapMode);
            v.Do("wait 1");
            Assert.Equal(3, Village.Find<Rigidbody>("Cart").velocity.x, 2);
            // The head stays kinematic until the cart reaches the villager; after the hit, physics
            // drops it below height one.
            Assert.True(head.isKinematic);
            v.Do("wait 3");
            Assert.False(head.isKinematic);
            Assert.True(head.transform.position.y < 1);
            Assert.True(Village.Find<Animation>("Villager").isPlaying);
        }
    }
}
