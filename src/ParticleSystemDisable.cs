/*
 * Deactivates a pooled particle effect once it finishes. Awake falls back to a child
 * ParticleSystem if none is assigned, and OnEnable reports when none exists. Update reparents the
 * object under ParentPool and disables it once no particles remain alive.
 */
using UnityEngine;
using EZObjectPools;

[AddComponentMenu("EZ Object Pool/Pooled Objects/Particle System Disable")]
public class ParticleSystemDisable : PooledObject
{

    public ParticleSystem Particles;

    void Awake()
    {
        if (Particles == null)
        {
            Particles = GetComponentInChildren<ParticleSystem>();
        }
    }

    void OnEnable()
    {
        if (Particles == null)
        {
            Debug.LogError("ParticleSystemDisable " + gameObject.name + " could not find any particle systems!");
        }
    }

    void Update()
    {
        if (!Particles.IsAlive())
        {
            this.transform.parent = ParentPool.transform;
            gameObject.SetActive(false);
        }

    }
}
