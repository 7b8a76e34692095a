/*
 * Every checkPeriod seconds, starting in Start, asks the state persister to add any due spins and
 * shows the indicator only while the spin count is above zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RouletteButtonIndicator : MonoBehaviour
{

    [SerializeField] private GameObject indicator;
    [SerializeField] private float checkPeriod = 3f;
    private StatePersister _sp;

    void Start()
    {
        _sp = Toolbox.Instance.statePersister;
        StartCoroutine(Checker());
    }

    IEnumerator Checker()
    {
        while (true)
        {
            // Runs first, so spins added by the timer are counted in the same check.
            _sp.CheckIfNeedToAddNewSpins();
            if (_sp.NumberOfSpins > 0)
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
