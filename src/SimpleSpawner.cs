/*
 * Spawns spawnAmount copies of testPrefab from the named pool, one every spawnInterval, in a row
 * along x. It then despawns them one at a time from the end of the pool.
 */
using System.Collections;
using UnityEngine;

public class SimpleSpawner : MonoBehaviour
{

    public string poolName;
    public Transform testPrefab;
    public int spawnAmount = 50;
    public float spawnInterval = .25f;

    SpawnPool pool;

    // Use this for initialization
    void Start()
    {
        // you can easily keep a reference to the pool in the PoolManager.Pools dictionary
        pool = PoolManager.Pools[poolName];

        StartCoroutine(Spawner());
    }

    IEnumerator Spawner()
    {
        // With spawnAmount 50, x runs from 2 (count 50) to 51 (count 1).
        int count = spawnAmount;

        while (count > 0) {

            // Spawn takes a Transform as it's only argument and returns a Transform component of the instance.
            Transform inst = pool.Spawn(testPrefab);

            // sets the now active object's position to go in a row
            inst.localPosition = new Vector3(spawnAmount + 2 - count, 0, 0);

            --count;

            yield return new WaitForSeconds(spawnInterval);
        }

        // Despawning starts only after the wait following the last spawn.
        StartCoroutine(Despawner());
        yield return null;
    }

    IEnumerator Despawner()
    {
        // pool.Count is read again on each pass, so the loop ends once every active instance has
        // been despawned.
        while (pool.Count > 0)
        {

            Transform instance = pool[pool.Count - 1];

            // in this case we despawn the last item in our pool, appended via pool[int index]
            // technically you don't have to despawn the item at the end of the list, but it's most efficient here.

            pool.Despawn(instance);

            yield return new WaitForSeconds(spawnInterval);
        }

        yield return null;
    }

}
