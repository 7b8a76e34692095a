/*
 * Deactivates a pooled object once it has been enabled longer than DisableTime seconds,
 * reparenting it under ParentPool first.
 */
using UnityEngine;
using EZObjectPools;

[AddComponentMenu("EZ Object Pools/Pooled Objects/Timed Disable")]
public class TimedDisable : PooledObject
{
    public float DisableTime;

    private float timer = 0;

    void OnEnable()
    {
        // Resetting here restarts the countdown on each reuse.
        timer = 0;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > DisableTime)
        {
            this.transform.parent = ParentPool.transform;
            gameObject.SetActive(false);
        }
    }
}
