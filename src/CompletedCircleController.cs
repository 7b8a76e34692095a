/*
 * Shows the share of completed levels as a filling circle and a counting percent label, both
 * spread over the same duration. UpdateProcents reads the fraction from the state persister,
 * restarts the counter coroutine and starts the circle fill.
 */
using UnityEngine;
using System.Collections;


public class CompletedCircleController : MonoBehaviour 
{
	public TextMesh procentText;
	public SpriteAppear fillingCircleScript;

	float _procent;	
	Coroutine _procentRoutine;

	void OnEnable()//because appear-script must do it's job
	{
		fillingCircleScript.SetZero();		
	}

	public void UpdateProcents()
	{
		_procent = Singleton<Toolbox>.Instance.statePersister.procentOfLevelsComplited;
		AnimateProcentText();
		AnimateSecondPhase();
	}

	void AnimateSecondPhase()
	{
		fillingCircleScript.clockwise = true;
		fillingCircleScript.SetProcent(_procent, true, fillingCircleScript.timeToDraw * _procent);
	}

	void AnimateProcentText()
	{
		// Stops any earlier count so that two coroutines never write the label at the same time.
		if (_procentRoutine != null)
		{
			StopCoroutine (_procentRoutine);
		}
		procentText.text = "0%";
		_procentRoutine = StartCoroutine (ShowProcentNumber ());
	}

	IEnumerator ShowProcentNumber()
	{	
		// Example: fraction 0.42 and timeToDraw 2 give intProcent 42. Each step waits 2 × 0.42 /
		// 42 = 0.02 s, showing 0% through 42% (43 steps, about 0.86 s). At zero the loop never
		// runs and the label stays "0%".
		var intProcent = Mathf.CeilToInt(_procent*100);
		var curValue = 0;		
		while (curValue <= intProcent && intProcent > 0)
		{
			procentText.text = curValue.ToString() + "%";	
			float timeToWait = fillingCircleScript.timeToDraw * _procent / intProcent;
			yield return new WaitForSeconds(timeToWait);
			curValue++;
		}
	}

}
