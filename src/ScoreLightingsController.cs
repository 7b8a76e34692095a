/*
 * Spawns one pooled spark for each world point in startPointObjects and flies it along a path,
 * first to a point shifted vertically from its start, then to endPointObject.
 * OnScoreLightingFlyEnded is raised whenever a spark is deactivated. Only the last spark reports
 * true, and it gets a flight time longer than any random one, so it ends after the others from the
 * same call. Callers set both point fields before ShowLightings.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EZObjectPools;

public class ScoreLightingsController : MonoBehaviour
{
    /// <summary>
    /// World positions, converted to screen coordinates per spark before spawning.
    /// </summary>
    [HideInInspector] public Vector3[] startPointObjects;
    [Space]
    [SerializeField]
    private RectTransform parent = null;
    public EZObjectPool objectPool = null;
    [HideInInspector] public Vector3 endPointObject;
    /// <summary>
    /// With defaults, flight times range over 0.5–1.5 s and path heights over -7 to -3.
    /// </summary>
    public float flyMediumTime = 1f;
    public float flyTimeGap = 0.5f;
    public float flyDistance = -5f;
    public float flyDistanceGap = 2f;
    public Ease easing = Ease.InOutQuad;
    private Camera _mainCamera;
    /// <summary>
    /// Sparks from the latest ShowLightings, kept so HideAllLightings can stop them; normal
    /// completion does not remove them.
    /// </summary>
    private List<GameObject> _flyingItems;

    public event System.Action<bool> OnScoreLightingFlyEnded;

    // Use this for initialization
    void Start()
    {
        _mainCamera = Camera.main;
        _flyingItems = new List<GameObject>();
    }

    public void ShowLightings()
    {
        // Drops references from an earlier call without stopping those sparks.
        _flyingItems.Clear();

        if (startPointObjects != null &&
            startPointObjects.Length > 0)
        {
            for (int i = 0; i < startPointObjects.Length; i++)
            {
                var target = startPointObjects[i];

                AnimateOneLighting(target, i == startPointObjects.Length - 1);
            }
        }
    }

    public void HideAllLightings()
    {
        // Sparks hidden here raise the event once; their tweens are killed so they do not raise
        // it again.
        for (int i = 0; i < _flyingItems.Count; i++)
        {
            _flyingItems[i].transform.DOKill();
            // Passes false, so even the last spark reports false when hidden.
            DestroyOneLighting(_flyingItems[i]);
        }
        _flyingItems.Clear();
    }

    void AnimateOneLighting(Vector3 startPoint, bool last = false)
    {
        startPoint = _mainCamera.WorldToScreenPoint(startPoint);

        GameObject scoreLighting;

        var time = Random.Range(flyMediumTime - flyTimeGap, flyMediumTime + flyTimeGap);

        // If the pool has no free object, this point gets no spark and raises no event.
        if (objectPool.TryGetNextObject(startPoint, Quaternion.identity, out scoreLighting))
        {
            if (!last)
                scoreLighting.transform.DOPath(GeneratePath(startPoint), time,
                        PathType.Linear, PathMode.Full3D).SetEase(easing)
                            .OnComplete(() => { DestroyOneLighting(scoreLighting); });
            else
            {
                // With defaults, 1 + 0.5 + 0.05 = 1.55 s, beyond the 1.5 s maximum of the random
                // range.
                time = flyMediumTime + flyTimeGap + 0.05f;

                scoreLighting.transform.DOPath(GeneratePath(startPoint), time,
                        PathType.Linear, PathMode.Full3D).SetEase(easing)
                            .OnComplete(() => { DestroyOneLighting(scoreLighting, true); });
            }

            // Sets scale to one whatever a pooled object was left with.
            scoreLighting.transform.localScale = Vector3.one;

            _flyingItems.Add(scoreLighting);
        }
    }

    void DestroyOneLighting(GameObject scoreLighting, bool last = false)
    {
        scoreLighting.SetActive(false);

        NotifyAll(last);
    }

    Vector3[] GeneratePath(Vector3 firstPoint)
    {
        // The vertical shift of the path's middle point, e.g. start (100, 200) with height -5
        // gives (100, 195).
        var height = Random.Range(flyDistance - flyDistanceGap, flyDistance + flyDistanceGap);

        var way = firstPoint + new Vector3(0, height);
        return new Vector3[] { way, endPointObject };
    }

    void NotifyAll(bool last = false)
    {
        // Skips raising when nobody has subscribed.
        if (OnScoreLightingFlyEnded != null) OnScoreLightingFlyEnded(last);
    }
}
