/*
 * Loads sceneToLoad in the background with activation held back. It stops the progress animation
 * once loading is ready and minTimeToAnimate seconds have passed, and switches scenes only when
 * ActivateScene is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextSceneLoader : MonoBehaviour
{
    public string sceneToLoad;

    [HideInInspector]
    public bool canLoadNextSceneForWebGL;

    public bool framerate60;

    [Space]
    public ProgressElementController progressElement;

    private AsyncOperation _sceneLoading;
    private bool _readyForStart;

    public float minTimeToAnimate = 1.5f;

    private void Awake()
    {
        if (framerate60)
        {
            Application.targetFrameRate = 60;
        }

        Input.multiTouchEnabled = false;
    }

    private void Start () {
        _sceneLoading = SceneManager.LoadSceneAsync(sceneToLoad);
        _sceneLoading.allowSceneActivation = false;

        StartCoroutine(LoadSceneWaiter());
	}

    private void Update()
    {
        minTimeToAnimate -= Time.deltaTime;

        // The timer keeps falling below zero, so whichever of load or timer finishes last triggers
        // the stop.
        if(_readyForStart && minTimeToAnimate <= 0)
        {
            _readyForStart = false;
            progressElement.StopAnimation();
        }
    }

    private IEnumerator LoadSceneWaiter()
    {
        yield return new WaitWhile(() => {
            // With activation disallowed, Unity holds progress at 0.9, so this is the ready point.
            return _sceneLoading.progress < 0.9f;
        });

        _readyForStart = true;
    }

    public void ActivateScene()
    {
        progressElement.gameObject.SetActive(false);
        _sceneLoading.allowSceneActivation = true;
    }
}
