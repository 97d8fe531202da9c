/*
 * Stand-in for the pool kit (PoolManager and SpawnPool), written from this game's calls: a pool
 * reuses despawned instances of a prefab instead of making new ones.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    /// <summary>Every SpawnPool, under its object's name.</summary>
    public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour
{
    List<Transform> spawned = new List<Transform>();
    List<Transform> despawned = new List<Transform>();
    Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

    void Awake()
    {
        PoolManager.Pools[name] = this;
    }

    public int Count { get { return spawned.Count; } }

    public Transform this[int index] { get { return spawned[index]; } }

    /// <summary>Reuses a despawned instance of the prefab or makes a new one, activates it and sends it OnSpawned.</summary>
    public Transform Spawn(Transform prefab)
    {
        Transform inst = despawned.Find(t => prefabOf[t] == prefab);
        if (inst != null)
        {
            despawned.Remove(inst);
            inst.gameObject.SetActive(true);
        }
        else
        {
            inst = (Transform)Instantiate(prefab, prefab.position, prefab.rotation);
            prefabOf[inst] = prefab;
            inst.name = prefab.name + new List<Transform>(prefabOf.Values).FindAll(p => p == prefab).Count;
            inst.parent = transform;
        }
        spawned.Add(inst);
        inst.gameObject.BroadcastMessage("OnSpawned");
        return inst;
    }

    /// <summary>Sends OnDespawned and deactivates an instance of this pool; others are left alone.</summary>
    public void Despawn(Transform instance)
    {
        if (!spawned.Remove(instance)) return;
        instance.gameObject.BroadcastMessage("OnDespawned");
        instance.gameObject.SetActive(false);
        despawned.Add(instance);
    }

    public void DespawnAll()
    {
        foreach (Transform instance in spawned.ToArray())
            Despawn(instance);
    }
}
