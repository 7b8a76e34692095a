/*
 * Refills the restart panel's texts each time it is enabled. The two localized example words go
 * upper-cased into the EXAMPLE1 and EXAMPLE2 parameters, and their first four letters go one per
 * text into the left and right letter rows.
 */
using UnityEngine;
using I2.Loc;
using TMPro;

public class BlackRestartPanelController : MonoBehaviour {

    [SerializeField]
    private LocalizationParamsManager _text2LocalizationParamsManager;

	[SerializeField]
	private TextMeshProUGUI[] _charsLeftWord1;
	[SerializeField]
	private TextMeshProUGUI[] _charsLeftWord2;

	[SerializeField]
	private TextMeshProUGUI[] _charsRightWord1;
	[SerializeField]
	private TextMeshProUGUI[] _charsRightWord2;



    private void OnEnable()
    {
		UpdateTexts();
    }

    private void UpdateTexts()
    {
		_text2LocalizationParamsManager.SetParameterValue("EXAMPLE2", ScriptLocalization.Missions.RestartExW2.ToUpper());
		_text2LocalizationParamsManager.SetParameterValue("EXAMPLE1", ScriptLocalization.Missions.RestartExW1.ToUpper());

		string restartExW1 = ScriptLocalization.Missions.RestartExW1;
		string restartExW2 = ScriptLocalization.Missions.RestartExW2;

		// Each localized word must have at least four characters and each letter array at least
		// four entries, or Substring or the indexer throws.
		for (int i = 0; i < 4; ++i)
		{
			_charsLeftWord1[i].text = restartExW1.Substring(i, 1).ToUpper();
			_charsRightWord1[i].text = restartExW1.Substring(i, 1).ToUpper();

			_charsLeftWord2[i].text = restartExW2.Substring(i, 1).ToUpper();
			_charsRightWord2[i].text = restartExW2.Substring(i, 1).ToUpper();
		}
    }


}
