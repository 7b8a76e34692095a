using UnityEngine;

/// <summary>
/// The persistent service locator. It lives in StartScene with the managers on its object; the
/// managers that register themselves (words, sound, popups, Facebook, special offers) fill their
/// fields, the others are found here.
/// </summary>
public class Toolbox : Singleton<Toolbox>
{
    public StatePersister statePersister;
    public WordsDBManager wordsDBManager;
    public LevelsDBManager levelsDBManager;
    public TutorialManager tutorialManager;
    public SoundManagerController soundManager;
    public SceneSwitcher sceneSwitcher;
    public FacebookManager facebookManager;
    public PopupManager popupManager;
    public ParseManager parseManager;
    public InAppManager inAppManager;
    public SpecialOfferManager specialOfferManager;
    public MissionsManager missionsManager;

    protected override void Awake()
    {
        base.Awake();

        if (statePersister == null)
        {
            statePersister = new StatePersister();
        }

        sceneSwitcher = GetComponent<SceneSwitcher>();
        levelsDBManager = GetComponent<LevelsDBManager>();
        tutorialManager = GetComponent<TutorialManager>();
        parseManager = GetComponent<ParseManager>();
        inAppManager = GetComponent<InAppManager>();
        missionsManager = GetComponent<MissionsManager>();
    }
}
