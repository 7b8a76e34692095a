/*
 * On enable, colours one zipper per level below the current level. After a delay it colours the
 * next zipper and shrinks it from scale 50 to 1 over 0.3 seconds with DOTween. When the shrink
 * completes, it spawns a flash particle at that zipper and fires the Boom trigger on both
 * animators.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LevelPackFlashesController : MonoBehaviour 
{
	public GameObject[] zippers;

	public Sprite coloredSprite;
	public GameObject flashParticle;

	[SerializeField] Animator selfAnim;
	[SerializeField] Animator mageAnim;

	[Space]
	[SerializeField] float shakeTime = 0.5f;
	[SerializeField] float delayToLastZip = 0.5f;

	GameObject _zipToScale;
	int _lev;

	void OnEnable()
	{
		ShowWithCurrentLevel();
	}

	void ShowWithCurrentLevel()
	{
		_lev = Singleton<Toolbox>.Instance.statePersister.CurrentLevel;
		ShowWithWinLevel();
	}

	void ShowWithWinLevel()
	{
		// Example: current level 3 colours zippers 0–2 at once and animates zipper 3, so zippers
		// needs at least CurrentLevel + 1 entries.
		for (int i = 0; i < _lev; i++)
		{
			zippers[i].GetComponent<SpriteRenderer>().sprite = coloredSprite;
		}
		StartCoroutine(AnimateLastZip());
	}

	IEnumerator AnimateLastZip()
	{
		yield return new WaitForSeconds(delayToLastZip);		
		
		_zipToScale = zippers[_lev];
		_zipToScale.GetComponent<SpriteRenderer>().sprite = coloredSprite;

		var spr = _zipToScale.GetComponent<SpriteRenderer>();		
        // The raised sorting order draws the enlarged zipper above its neighbours.
        spr.sortingOrder++;

        _zipToScale.transform.localScale = new Vector3(50, 50, 1);
        _zipToScale.transform.DOScale(new Vector3(1, 1, 1), 0.3f)
            .OnComplete(MakeParticleAndColor);		
	}

	void MakeParticleAndColor()
	{		
		ScaleDownObjects();
		Instantiate(flashParticle, _zipToScale.transform.position, Quaternion.identity);
	}

	void ScaleDownObjects()
	{			
		mageAnim.SetTrigger("Boom");
		selfAnim.SetTrigger("Boom");
	}
}
