using UnityEngine;

/// <summary>
/// Shows "current/total" pages, with a 1-based current page.
/// </summary>
public class PagesIndicatorController : MonoBehaviour
{
    public UnityEngine.UI.Text pageText;   

    [Header("Anchors")]
    public Transform leftAnchor;
    public Transform rightAnchor;
    public Transform vertAnchor;
    
    int _pagesNumber;
    /// <summary>
    /// Starts at 1, so the first SetCurrentPage(0) is not treated as unchanged.
    /// </summary>
    int _currentPage = 1;

    public void RePositionViaAnchors()
    {        
        // Centred between the left and right anchors on x, with y taken from vertAnchor.
        transform.position = new Vector3((rightAnchor.position.x - leftAnchor.position.x)/2 + leftAnchor.position.x,
                                         vertAnchor.position.y, transform.position.z);
    }

    public void SetPagesNumber(int pagesNumber)
    {        
        // Resets to the first page only when the page count changes, and writes the new total
        // even when the first page is already shown.
        if (pagesNumber != _pagesNumber)
        {            
            _pagesNumber = pagesNumber;                        
            _currentPage = -1;
            SetCurrentPage(0);
        }
    }

    public void SetCurrentPage(int page)
    {        
        if (page == _currentPage)
        {
            return;
        }

        _currentPage = page;                 
        pageText.text = (_currentPage + 1) + "/" + _pagesNumber;
    }

}
