using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches between the start screen, the level book and the game, covering the screen with the
/// leaves curtain while the next scene loads.
/// </summary>
public class SceneSwitcher : MonoBehaviour
{
    public const string kStartScene = "StartScene";
    public const string kLevelsScene = "LevelsScene";
    public const string kMainScene = "MainScene";

    public GameObject leavesCurtain;
    public float timeToCover = 0.5f;

    private string _sceneToLoad;

    void OnEnable()
    {
        SceneManager.activeSceneChanged += OnSceneChanged;
    }

    void OnDisable()
    {
        SceneManager.activeSceneChanged -= OnSceneChanged;
    }

    /// <summary>
    /// The start screen's Play: a player still in the tutorial goes on with its levels, the others
    /// to the level book.
    /// </summary>
    public void PlayPressed()
    {
        Toolbox.Instance.facebookManager.RegisterEventButtonPlayPressed();

        if (Toolbox.Instance.statePersister.TutorialFinishedAll)
        {
            SwitchToLevelsScene(true);
        }
        else
        {
            SwitchToMainScene();
        }
    }

    public void SwitchToMainScene()
    {
        SwitchTo(kMainScene, true);
    }

    public void SwitchToLevelsScene(bool withLeaves)
    {
        SwitchTo(kLevelsScene, withLeaves);
    }

    void SwitchTo(string sceneName, bool withLeaves)
    {
        if (_sceneToLoad != null)
        {
            return;
        }
        _sceneToLoad = sceneName;

        if (withLeaves)
        {
            HideByLeaves();
            Invoke("LoadNow", timeToCover);
        }
        else
        {
            LoadNow();
        }
    }

    void LoadNow()
    {
        SceneManager.LoadScene(_sceneToLoad);
    }

    void OnSceneChanged(Scene previous, Scene next)
    {
        _sceneToLoad = null;
        UnHideByLeaves();
    }

    public void HideByLeaves()
    {
        if (leavesCurtain != null)
        {
            leavesCurtain.SetActive(true);
        }
    }

    public void UnHideByLeaves()
    {
        if (leavesCurtain != null)
        {
            leavesCurtain.SetActive(false);
        }
    }
}
