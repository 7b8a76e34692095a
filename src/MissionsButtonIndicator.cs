/*
 * Turns an indicator object on while the missions manager reports newly solved missions, and off
 * otherwise, by polling it every checkPeriod seconds from a coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionsButtonIndicator : MonoBehaviour
{
    [SerializeField] private GameObject indicator;

    [SerializeField] private float checkPeriod = 0.5f;

    private MissionsManager _mm;

    private void Start()
    {
        _mm = Singleton<Toolbox>.Instance.missionsManager;
            
        StartCoroutine(Checker());
    }


    private IEnumerator Checker()
    {
        // Loops until the coroutine stops, which happens when the GameObject is deactivated or
        // destroyed.
        while (true)
        {
            if (_mm.NewMissionsSolved)
            {
                indicator.SetActive(true);
            }
            else
            {
                indicator.SetActive(false);
            }

            yield return new WaitForSeconds(checkPeriod);
        }
    }
}
