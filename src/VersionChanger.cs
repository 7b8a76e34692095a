/*
 * At Start, replaces each occurrence of a placeholder string in a UI Text with the application
 * version.
 */
using UnityEngine;
using UnityEngine.UI; // UI

public class VersionChanger : MonoBehaviour
{
    [SerializeField] private Text _textToModify;
    [SerializeField] private string _strToSearchAndReplace;
	
	// Use this for initialization
	void Start ()
    {
        _textToModify.text = _textToModify.text.Replace(_strToSearchAndReplace, Application.version);

    }
}
