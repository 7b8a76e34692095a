/*
 * Destroys its own game object timeToDestroy seconds after Start runs.
 */
using UnityEngine;
using DG.Tweening;

public class DestroyAfter : MonoBehaviour
{
    [SerializeField]
    private float timeToDestroy;

    // Use this for initialization
    void Start()
    {
        Destroy(gameObject, timeToDestroy);
    }
}
