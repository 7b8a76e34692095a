/*
 * Shows the player count for the current page as an abbreviated number followed by an upper-cased
 * word from Constants.PlayersStringForNumber. It refreshes whenever the parse manager's
 * onPageNumberUpdated event fires while the object is enabled. Refreshes do nothing until
 * SetCurrentPage supplies a page of 0 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class PeopleIndicatorController : MonoBehaviour 
{
    [SerializeField] Text numberText;
    [SerializeField] Image _image;

    [SerializeField] bool disableIfZero;


    int _numberOnPage;
    ParseManager _pm;
    int _currentPage = -1;

    void OnEnable()
    {
        Singleton<Toolbox>.Instance.parseManager.onPageNumberUpdated.AddListener(UpdatePeopleNumberOnPage);            
    }

    void OnDisable()
    {
        // The null check means disabling goes ahead without unsubscribing when no Toolbox instance
        // exists.
        if (Singleton<Toolbox>.Instance != null) 
            Singleton<Toolbox>.Instance.parseManager.onPageNumberUpdated.RemoveListener(UpdatePeopleNumberOnPage);
    }

    public void SetCurrentPage(int page)
    {
        _currentPage = page;
        UpdatePeopleNumberOnPage();
    }   

    void UpdatePeopleNumberOnPage()
    {
        if (_currentPage < 0)
        {
            return;
        }
        if (_pm == null)
        {
            _pm = Singleton<Toolbox>.Instance.parseManager;
        }

        _numberOnPage = _pm.GetNumberOfPlayersOnPage(_currentPage);        

        // With disableIfZero, a zero count hides both the image and the text. Any other count
        // shows them again.
        if (disableIfZero && _numberOnPage == 0)
        {
            _image.enabled = false;
            numberText.enabled = false;
        }
        else
        {
            _image.enabled = true;
            numberText.enabled = true;
        }

        // From 1000 upward, the abbreviated figure is paired with the word form used for 5 instead
        // of the exact count.
        if (_numberOnPage < 1000)
        {
            numberText.text = GetStringForNumber(_numberOnPage) + " " + Constants.PlayersStringForNumber(_numberOnPage).ToUpper();
        }
        else
        {
            numberText.text = GetStringForNumber(_numberOnPage) + " " + Constants.PlayersStringForNumber(5).ToUpper();
        }
    }    

    string GetStringForNumber(int number)
    {
        string s = "";
        // Division truncates: 1500 becomes "1K" and 2500000 becomes "2M". Counts above 999999999
        // and negative counts print in full.
        if (number > 999 && number <= 999999)
        {
            number /= 1000;
            s = number + "K";
        }
        else if (number > 999999 && number <= 999999999)
        {
            number /= 1000000;
            s = number + "M";
        }
        else
        {
            s = number.ToString();
        }

        return s;
    }
}
