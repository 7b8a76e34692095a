/*
 * On Start, plays the unlock sound, then shows the logo and localized name of pack
 * CurrentLevelPack + 1 if that number is within the downloaded pack count.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class ScrollAnimator : MonoBehaviour {

	public Image packLogo;
	public TextMeshProUGUI packName;

	// Use this for initialization
	void Start () 
	{
		Singleton<Toolbox>.Instance.soundManager.PlayNewLevelUnlockedSound ();
		AnimateWithPackNumber ();
	}
	
	void AnimateWithPackNumber()
	{	
		int currentPackNumber = Singleton<Toolbox>.Instance.statePersister.CurrentLevelPack + 1;
		if(currentPackNumber <= Singleton<Toolbox>.Instance.statePersister.NumberOfAllDownloadedLevelPacks)
		{
			packLogo.overrideSprite = Singleton<Toolbox>.Instance.levelsDBManager.GetLogoForLevelPack(currentPackNumber);
			// The name key adds one more, so a CurrentLevelPack of 0 shows logo 1 with key
			// LPName2.
			string packLevelName = "LevelPacks/LPName" + (currentPackNumber + 1).ToString();
			packName.text = LocalizationManager.GetTranslation (packLevelName);
			// Spaces become line breaks before underscores become spaces, so "A_B C" ends as "A B"
			// and "C" on two lines.
			packName.text = packName.text.Replace(" ","\n");
			packName.text = packName.text.Replace("_"," ");
		}
	}
}
