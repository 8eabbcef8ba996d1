using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of the effect prefabs set on the spawner in the scene. Spawn reuses a despawned copy or
/// makes a new one; Despawn puts a copy away for reuse.
/// </summary>
public class ParticleSpawner : MonoBehaviour
{
    public static ParticleSpawner ParticlePool;
    public static Transform PartiplePoolRoot;

    public GameObject[] EffectPrefabs;
    private List<Transform> despawned = new List<Transform>();

    void Awake()
    {
        ParticlePool = this;
        PartiplePoolRoot = transform;
    }

    public Transform Spawn(string name)
    {
        // Copies destroyed along with a screen they were parented to are dropped.
        despawned.RemoveAll(item => item == null);
        Transform spawned = despawned.Find(item => item.name == name);
        if (spawned != null)
        {
            despawned.Remove(spawned);
        }
        else
        {
            GameObject prefab = System.Array.Find(EffectPrefabs, effect => effect.name == name);
            spawned = Instantiate(prefab).transform;
            spawned.name = name;
            spawned.SetParent(transform);
        }
        spawned.gameObject.SetActive(true);
        return spawned;
    }

    public void Despawn(Transform spawned)
    {
        spawned.gameObject.SetActive(false);
        if (!despawned.Contains(spawned))
        {
            despawned.Add(spawned);
        }
    }
}
