using UnityEngine;

/// <summary>
/// The buttons around the game field: the level book (home), hints, restart, shop and pot. They
/// hide for the win screen, wait while the tutorial has not reached them, and take no presses
/// while a finished level or the unlock screen is shown.
/// </summary>
public class MainSceneButtonsManager : MonoBehaviour
{
    public GameObject mainSceneMainCanvas;
    public GameObject homebookButton;
    public HintsButtonManagerUI hintsButton;
    public GameObject[] buttonsToHideForWinScreen;
    public GameObject[] buttonsAfterTutorial;
    public GameObject sharingAwardSign;
    public GameObject shopPrefab;
    public GameObject inboxPrefab;

    [HideInInspector]
    public bool ShowingUnlockLevelScreen;
    [HideInInspector]
    public bool levelFinishedCantPress;

    void Start()
    {
        CheckTutorialState();
        UpdateHintsButtonNumber();
    }

    public void UpdateHintsButtonNumber()
    {
        hintsButton.CurrentKolvo = Toolbox.Instance.statePersister.NumberOfHints;
    }

    public void HideButtonsForWinScreen()
    {
        foreach (GameObject button in buttonsToHideForWinScreen)
        {
            button.SetActive(false);
        }
    }

    public void ShowButtonsAfterWinScreen()
    {
        foreach (GameObject button in buttonsToHideForWinScreen)
        {
            button.SetActive(true);
        }
    }

    /// <summary>
    /// Until the tutorial reaches the level book, only the hint button is there.
    /// </summary>
    public void CheckTutorialState()
    {
        Constants.TutorialStep step = Toolbox.Instance.tutorialManager.currentTutorialStep;
        bool afterTutorial = Toolbox.Instance.statePersister.TutorialFinishedAll || step >= Constants.TutorialStep.Level_3_WinScene;
        foreach (GameObject button in buttonsAfterTutorial)
        {
            button.SetActive(afterTutorial);
        }
    }

    /// <summary>
    /// The award for sharing the unlocked pack needs a share service, which this build has not,
    /// so its sign stays hidden.
    /// </summary>
    public void UpdateUnlockLevelScreenSharingAwardStatus()
    {
        if (sharingAwardSign != null)
        {
            sharingAwardSign.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the shop over the game field, unless a finished level or the unlock screen is shown.
    /// </summary>
    public void ShopButtonPressed()
    {
        if (levelFinishedCantPress || ShowingUnlockLevelScreen)
        {
            return;
        }
        Toolbox.Instance.soundManager.PlayButtonSound();
        Instantiate(shopPrefab, mainSceneMainCanvas.transform, false);
    }

    /// <summary>
    /// Opens the inbox over the game field: send leaves to friends or ask them for leaves.
    /// </summary>
    public void ShowInboxCanvasScreen()
    {
        Instantiate(inboxPrefab, mainSceneMainCanvas.transform, false);
    }
}
