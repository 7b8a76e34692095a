/*
 * Positions and scales decorative path sprites beside one or two book pages. UpdatePaths first
 * hides every path and resets its scale through DisableAllPAths. It then picks one vertical path
 * for a single page, or a right and a left path for two pages, cycling through the arrays by page
 * number. Each chosen path is moved by an offset given as a fraction of fitSize and scaled
 * uniformly to fit inside fitSize. The scale is returned, and the chosen paths are kept for the
 * CurrentRightPath and CurrentLeftPath getters.
 */
using UnityEngine;

public class PathsController : MonoBehaviour
{
    public GameObject[] vertPaths;
    /// <summary>
    /// Each offset array is read at the same index as its path array, so it needs at least as many
    /// entries; offsets are multiplied by fitSize, so (0.5, 0) shifts a path by half the fit width.
    /// </summary>
    public Vector2[] vertPathsOffset;

    public GameObject[] leftPaths;
    public Vector2[] leftPathsOffset;

    public GameObject[] rightPaths;
    public Vector2[] rightPathsOffset;

    /// <summary>
    /// These two values are added to the y of both page positions, but only in the two-page layout
    /// and only for landscape aspects above 1.5; which one applies is chosen in UpdatePaths.
    /// </summary>
    [Space]
    [SerializeField]
    private float _pageButtonsYoffsetLandscapeIphone;
    [SerializeField]
    private float _pageButtonsYoffsetLandscapeIphonex;

    private GameObject _currentLeftPath;
    private GameObject _currentRightPath;

    public GameObject CurrentRightPath { get { return _currentRightPath; } }
    public GameObject CurrentLeftPath { get { return _currentLeftPath; } }

    public float UpdatePaths(int numberOfPages, int pageNumber, Vector3 pageRightPosition, Vector3 pageLeftPosition, Vector2 fitSize)
    {
        GameObject usedLeftPath = null;
        GameObject usedRightPath = null;

        // Page counts other than 1 or 2 return a scale of 1 and leave the paths, their visibility
        // and CurrentRightPath/CurrentLeftPath untouched.
        if(numberOfPages != 1 && numberOfPages != 2)
        {
            return 1;
        }

        // Resetting every path to unit scale before bounds are read keeps koeff from compounding
        // over repeated calls, since SpriteRenderer bounds include the current scale.
        DisableAllPAths();

        float koeff = 1;
        if (numberOfPages == 1)
        {
            // Paths cycle with the page: with 3 vertical paths, page 7 uses index 1.
            int curElementIndex = pageNumber % vertPaths.Length;
            Vector2 curOff = vertPathsOffset[curElementIndex];

            pageRightPosition.x += fitSize.x * curOff.x;
            pageRightPosition.y += fitSize.y * curOff.y;

            usedRightPath = vertPaths[curElementIndex];
            usedRightPath.transform.position = pageRightPosition;

            Vector2 vertSize = usedRightPath.GetComponent<SpriteRenderer>().bounds.size;
            // Picks the axis where the sprite overflows fitSize most, so the uniform scale keeps
            // the whole sprite inside; bounds (4, 2) and fitSize (2, 2) give ratios 2 and 1, so
            // koeff is 0.5 and the sprite becomes 2 x 1.
            if ((vertSize.x / fitSize.x) > ((vertSize.y / fitSize.y)))
            {
                koeff = fitSize.x / vertSize.x;
            }
            else
            { //second case
                koeff = fitSize.y / vertSize.y;
            }


            usedRightPath.transform.localScale = new Vector3(koeff, koeff, 1);

            usedRightPath.SetActive(true);

        }
        else
        {
            // Left and right indices are taken separately, so the two arrays may have different
            // lengths.
            int curRightElementIndex = pageNumber % rightPaths.Length;
            int curLeftElementIndex = pageNumber % leftPaths.Length;

            Vector2 curRightOff = rightPathsOffset[curRightElementIndex];

            pageRightPosition.x += fitSize.x * curRightOff.x;
            pageRightPosition.y += fitSize.y * curRightOff.y;

            Vector2 curLeftOff = leftPathsOffset[curLeftElementIndex];

            pageLeftPosition.x += fitSize.x * curLeftOff.x;
            pageLeftPosition.y += fitSize.y * curLeftOff.y;

            //fix for iPhoneX
            if (Camera.main.aspect > 2f)
            {
                // An aspect above 2 takes this value, above 1.5 up to 2 takes
                // _pageButtonsYoffsetLandscapeIphone, and 1.5 or less adds nothing; for example
                // 2.16 uses this one and 1.78 the other.
                pageLeftPosition.y += _pageButtonsYoffsetLandscapeIphonex;
                pageRightPosition.y += _pageButtonsYoffsetLandscapeIphonex;
            }
            else if (Camera.main.aspect > 1.5f)
            {
                pageLeftPosition.y += _pageButtonsYoffsetLandscapeIphone;
                pageRightPosition.y += _pageButtonsYoffsetLandscapeIphone;
            }

            usedRightPath = rightPaths[curRightElementIndex];
            usedRightPath.transform.position = pageRightPosition;

            Vector2 pathBounds = usedRightPath.GetComponent<SpriteRenderer>().bounds.size;
            if ((pathBounds.x / fitSize.x) > ((pathBounds.y / fitSize.y)))
            {
                koeff = fitSize.x / pathBounds.x;
            }
            else
            { //second case
                koeff = fitSize.y / pathBounds.y;
            }


            usedRightPath.transform.localScale = new Vector3(koeff, koeff, 1);

            usedRightPath.SetActive(true);


            usedLeftPath = leftPaths[curLeftElementIndex];
            usedLeftPath.transform.position = pageLeftPosition;

            // The left path reuses the scale computed from the right path's bounds, so both sides
            // come out the same size.
            usedLeftPath.transform.localScale = new Vector3(koeff, koeff, 1);

            usedLeftPath.SetActive(true);

        }

        _currentRightPath = usedRightPath;
        // In single-page mode this stores null.
        _currentLeftPath = usedLeftPath;

        return koeff;
    }

    /// <summary>
    /// Hides every entry of all three arrays and restores unit scale; the arrays must hold no null
    /// entries.
    /// </summary>
    public void DisableAllPAths()
    {
        foreach (var path in rightPaths)
        {
            path.SetActive(false);
            path.transform.localScale = Vector3.one;
        }
        foreach (var path in leftPaths)
        {
            path.SetActive(false);
            path.transform.localScale = Vector3.one;
        }
        foreach (var path in vertPaths)
        {
            path.SetActive(false);
            path.transform.localScale = Vector3.one;
        }
    }

}
