/*
 * Lays out a two-page level book around the main camera and cycles the sprites on its page-edge
 * blocks. RepositionNow puts each block at a viewport-based position, using separate rules for
 * portrait and landscape. It then places the page indicator and the page buttons, and tells the
 * scene manager that the layout has finished. Start runs it after a delay if useAutoPos is set;
 * otherwise it must be called whenever the camera aspect changes. The two ChangeEdges coroutines
 * share one set of sprite indices and one busy flag, so the edge sprites advance in step whichever
 * direction is turned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelsBookRebuilder : MonoBehaviour
{	
    [Header("Options")]
    public Vector2 posPortraitLeftPage;
	public GameObject rightPageButton;
	public GameObject leftPageButton;
    /// <summary>
    /// Extra world-space y added to both page buttons in landscape, on top of the midpoint of the
    /// page-list control points; the Iphonex value replaces it when the aspect is above 2.
    /// </summary>
    public float pageButtonsYoffsetLandscape;
	public float pageButtonsYoffsetLandscapeIphonex;
	public LevelsSceneManager sceneManager;
    

    [Header("Auto position delay")]
	public bool useAutoPos;
	/// <summary>
	/// Seconds that Start waits before the first RepositionNow when useAutoPos is on.
	/// </summary>
	public float posDelay;
	
    [Header("Pages container")]
	public Transform pagesIndicator;

    [Header("Book blocks right page")]
    public Transform upRightRightPage;
    public Transform upLeftRightPage;
    public Transform downRightRightPage;
    public Transform downLeftRightPage;
    public Transform rightRightPage;
	public Transform leftRightPage;
    public Transform downRightPage;
    public Transform upRightPage;
	
	
	public Transform unmoveableElementsRightPage;

    [Header("Book blocks left page")]
    public Transform upRightLeftPage;
	public Transform upLeftLeftPage;
	public Transform downRightLeftPage;
    public Transform downLeftLeftPage;
	public Transform rightLeftPage;
	public Transform leftLeftPage;
	public Transform downLeftPage;
	public Transform upLeftPage;
	
	
	public Transform unmoveableElementsLeftPage;
    
    [Header("Page list")]
    public Transform pageListCtrlPUp;
	public Transform pageListCtrlPDown;
	/// <summary>
	/// Each offset is a viewport fraction measured inward from its screen edge: 0.1 puts a corner
	/// 10% in from that edge, and a negative value pushes it past the edge.
	/// </summary>
	[Header("Camera offsets")]
	[Range(-.5f, 0.5f)]
	public float upOffsetPortrait = 0.1f;
	[Range(-.5f, 0.5f)]
	public float downOffsetPortrait = 0.1f;
	[Range(-.5f, 0.5f)]
	public float leftOffsetPortrait = 0.1f;
	[Range(-.5f, 0.5f)]
	public float rightOffsetPortrait = 0.1f;
	[Range(-.5f, 0.5f)]
	public float upOffsetLandscape = 0.1f;
	[Range(-.5f, 0.5f)]
	public float upOffsetLandIPAD = 0.1f;
	[Range(-.5f, 0.5f)]
	public float upOffsetLandIphonex = 0.1f;
	[Range(-.5f, 0.5f)]
	public float downOffsetLandscape = 0.1f;
	[Range(-.5f, 0.5f)]
	public float downOffsetLandIPAD = 0.1f;
	[Range(-.5f, 0.5f)]
	public float downOffsetLandIphonex = 0.1f;
	[Range(-.5f, 0.5f)]
	public float leftOffsetLandscape = 0.1f;
	[Range(-.5f, 0.5f)]
	public float rightOffsetLandscape = 0.1f;
	/// <summary>
	/// Each array is cycled with wrap-around by the edge coroutines and needs at least one sprite.
	/// pageDownEdges feeds both pages' bottom edges through two separate indices.
	/// </summary>
	public Sprite[] upRightEdges;
    public Sprite[] downRightEdges;
    public Sprite[] upLeftEdges;
    public Sprite[] downLeftEdges;
    public Sprite[] pageDownEdges;
    
    /// <summary>
    /// When false, the public ChangeEdges calls do nothing and the edge sprites keep their current
    /// images.
    /// </summary>
    [Header ("Changing edges")]
    public bool changeAges = true;

	private int _curUpRightEdgeIndex = 0;
	private int _curUpLeftEdgeIndex = 0;
	private int _curDownRightEdgeIndex = 0;
	private int _curDownLeftEdgeIndex = 0;
	private int _curPageDownEdgeIndexRP = 0;
	/// <summary>
	/// Starts one step ahead of the right page's index, so the two bottom edges show different
	/// sprites from pageDownEdges when it holds more than one. With three sprites, the first turn
	/// moves the right page to sprite 1 and the left page to sprite 2.
	/// </summary>
	private int _curPageDownEdgeIndexLP = 1;

	/// <summary>
	/// True while an edge coroutine is running; a turn requested in that window exits at once, so
	/// its sprites do not advance.
	/// </summary>
	private bool _changingEdges = false;
	/// <summary>
	/// Set just before NotifyRepositionEnd and cleared inside it, so the scene manager gets true on
	/// each reposition.
	/// </summary>
	private bool _rebuildAfterRotation = false;
	private bool kostyl = false;

    [SerializeField] private Camera _mainCamera;

    // Use this for initialization
    private void Start()
	{
		// Invoke finds the method by name, so renaming RepositionNow silently stops the automatic
		// layout.
		if (useAutoPos)
		{
			Invoke("RepositionNow", posDelay);
		}

	}

    public float GetControlPointsHeight()
    {
        // World-space height between the two page-list control points; it is positive while
        // pageListCtrlPUp sits above pageListCtrlPDown.
        return pageListCtrlPUp.position.y-pageListCtrlPDown.position.y;
    }

	/// <summary>
	/// Advances the edges right page first; the LeftRight variant below does the same steps in
	/// reverse order.
	/// </summary>
	public void ChangeEdgesRightLeftNow()
	{
		if (changeAges)
		{
			StartCoroutine(ChangeEdgesRightLeft());
		}
	}

	public void ChangeEdgesLeftRightNow()
	{
		if (changeAges)
		{
			StartCoroutine(ChangeEdgesLeftRight());
		}
	}

	/// <summary>
	/// Steps every edge index by one, in this order: right page corners, then 0.225 s later the
	/// right page's bottom edge, then 0.025 s later the left page corners and bottom edge. The
	/// timing roughly follows a page turn from right to left.
	/// </summary>
	private IEnumerator ChangeEdgesRightLeft()
	{
		if (_changingEdges)
		{
			yield break;
		}
		_changingEdges = true;

		//right
		_curUpRightEdgeIndex++;
		// Wraps to the first sprite: with 4 sprites, the index runs 1, 2, 3, 0, 1 and so on.
		if (_curUpRightEdgeIndex >= upRightEdges.Length)
		{
			_curUpRightEdgeIndex = 0;
		}
		upRightRightPage.gameObject.GetComponent<SpriteRenderer>().sprite = upRightEdges[_curUpRightEdgeIndex];
		_curDownRightEdgeIndex++;
		if (_curDownRightEdgeIndex >= downRightEdges.Length)
		{
			_curDownRightEdgeIndex = 0;
		}
		downRightRightPage.gameObject.GetComponent<SpriteRenderer>().sprite = downRightEdges[_curDownRightEdgeIndex];
		
		//rpd
		yield return new WaitForSeconds(0.225f);
		// downLeftRightPage shows the right page's bottom edge and uses the RP index, while
		// downRightLeftPage below uses the LP index.
		_curPageDownEdgeIndexRP++;
		if (_curPageDownEdgeIndexRP >= pageDownEdges.Length)
		{
			_curPageDownEdgeIndexRP = 0;
		}
		downLeftRightPage.gameObject.GetComponent<SpriteRenderer>().sprite = pageDownEdges[_curPageDownEdgeIndexRP];
		yield return new WaitForSeconds(0.025f);

		//left
		_curUpLeftEdgeIndex++;
		if (_curUpLeftEdgeIndex >= upLeftEdges.Length)
		{
			_curUpLeftEdgeIndex = 0;
		}
		upLeftLeftPage.gameObject.GetComponent<SpriteRenderer>().sprite = upLeftEdges[_curUpLeftEdgeIndex];
		_curDownLeftEdgeIndex++;
		if (_curDownLeftEdgeIndex >= downLeftEdges.Length)
		{
			_curDownLeftEdgeIndex = 0;
		}
		downLeftLeftPage.gameObject.GetComponent<SpriteRenderer>().sprite = downLeftEdges[_curDownLeftEdgeIndex];


		_curPageDownEdgeIndexLP++;
		if (_curPageDownEdgeIndexLP >= pageDownEdges.Length)
		{
			_curPageDownEdgeIndexLP = 0;
		}
		downRightLeftPage.gameObject.GetComponent<SpriteRenderer>().sprite = pageDownEdges[_curPageDownEdgeIndexLP];
		_changingEdges = false;

	}

	/// <summary>
	/// Mirrors ChangeEdgesRightLeft. It does the left page's corners and bottom edge first, then
	/// after 0.025 s the right page's bottom edge, then after 0.225 s the right page's corners.
	/// Both coroutines share the same indices, so alternating directions keeps advancing every
	/// edge.
	/// </summary>
	private IEnumerator ChangeEdgesLeftRight()
	{
		if (_changingEdges)
		{
			yield break;
		}
		_changingEdges = true;

		//left
		_curUpLeftEdgeIndex++;
		if (_curUpLeftEdgeIndex >= upLeftEdges.Length)
		{
			_curUpLeftEdgeIndex = 0;
		}
		upLeftLeftPage.gameObject.GetComponent<SpriteRenderer>().sprite = upLeftEdges[_curUpLeftEdgeIndex];
		_curDownLeftEdgeIndex++;
		if (_curDownLeftEdgeIndex >= downLeftEdges.Length)
		{
			_curDownLeftEdgeIndex = 0;
		}
		downLeftLeftPage.gameObject.GetComponent<SpriteRenderer>().sprite = downLeftEdges[_curDownLeftEdgeIndex];


		_curPageDownEdgeIndexLP++;
		if (_curPageDownEdgeIndexLP >= pageDownEdges.Length)
		{
			_curPageDownEdgeIndexLP = 0;
		}
		downRightLeftPage.gameObject.GetComponent<SpriteRenderer>().sprite = pageDownEdges[_curPageDownEdgeIndexLP];
		yield return new WaitForSeconds(0.025f);
		
		//rpd
		_curPageDownEdgeIndexRP++;
		if (_curPageDownEdgeIndexRP >= pageDownEdges.Length)
		{
			_curPageDownEdgeIndexRP = 0;
		}
		downLeftRightPage.gameObject.GetComponent<SpriteRenderer>().sprite = pageDownEdges[_curPageDownEdgeIndexRP];
		yield return new WaitForSeconds(0.225f);

		//right
		
		_curUpRightEdgeIndex++;
		if (_curUpRightEdgeIndex >= upRightEdges.Length)
		{
			_curUpRightEdgeIndex = 0;
		}
		upRightRightPage.gameObject.GetComponent<SpriteRenderer>().sprite = upRightEdges[_curUpRightEdgeIndex];
		_curDownRightEdgeIndex++;
		if (_curDownRightEdgeIndex >= downRightEdges.Length)
		{
			_curDownRightEdgeIndex = 0;
		}
		downRightRightPage.gameObject.GetComponent<SpriteRenderer>().sprite = downRightEdges[_curDownRightEdgeIndex];

		_changingEdges = false;

	}

	/// <summary>
	/// Repositions the book blocks and pages. Needs to be called when camera's aspect changed.
	/// </summary>
	public void RepositionNow()
	{
	        // An aspect of 1 or less, a square screen included, uses the portrait layout. Here
	        // only the right page is anchored to the screen corners, and the left page is parked
	        // at posPortraitLeftPage.
	        if (_mainCamera.aspect <= 1f)
	        {
	            //create main position in camera coordinates
	            Vector3 upRightRightCamPos =
	                _mainCamera.ViewportToWorldPoint(new Vector3(1f - rightOffsetPortrait, 1f - upOffsetPortrait, 0f));
	            // ViewportToWorldPoint with z 0 returns a point at the camera's depth, so z is
	            // reset to keep every block on the world z = 0 plane.
	            upRightRightCamPos.z = 0f;
	            upRightRightPage.position = upRightRightCamPos;

	            Vector3 upLeftRightCamPos = _mainCamera.ViewportToWorldPoint(new Vector3(leftOffsetPortrait, 1f - upOffsetPortrait, 0f));
	            upLeftRightCamPos.z = 0f;
	            upLeftRightPage.position = upLeftRightCamPos;

	            Vector3 downRightRightCamPos =
	                _mainCamera.ViewportToWorldPoint(new Vector3(1f - rightOffsetPortrait, downOffsetPortrait, 0f));
	            downRightRightCamPos.z = 0f;
	            downRightRightPage.position = downRightRightCamPos;

	            Vector3 downLeftRightCamPos = _mainCamera.ViewportToWorldPoint(new Vector3(leftOffsetPortrait, downOffsetPortrait, 0f));
	            downLeftRightCamPos.z = 0f;
	            downLeftRightPage.position = downLeftRightCamPos;

	            // In portrait the width of the upLeftRightPage sprite is used as the column width.
	            // The landscape branch uses the combined renderer bounds of leftRightPage instead.
	            Vector2 sizeLeftRight = upLeftRightPage.GetComponent<SpriteRenderer>().bounds.size;

	            // The y is the sum of the two corner y values, not their average. Corners at y 4
	            // and -4 give 0, and corners at 4 and -3 give 1.
	            rightRightPage.position = new Vector3(upRightRightCamPos.x,
	                upRightRightPage.position.y + downRightRightPage.position.y,
	                0f);

	            leftRightPage.position = new Vector3(upLeftRightCamPos.x,
	                upLeftRightPage.position.y + downLeftRightPage.position.y,
	                0f);

	            // Puts the bottom block's left side against the bottom-left corner: corner x, plus
	            // half the corner sprite width, plus half this block's own width. With a corner at
	            // x -2, a 1-wide corner sprite and a 3-wide block, the result is -2 + 0.5 + 1.5 =
	            // 0.
	            downRightPage.position = new Vector3(downLeftRightPage.position.x + sizeLeftRight.x / 2f + GetMaxBounds(downRightPage.gameObject).size.x / 2f,
	                downRightRightPage.position.y,
	                0f);

	            upRightPage.position = new Vector3(upRightRightPage.position.x + upLeftRightPage.position.x,
	                upRightRightPage.position.y,
	                0f);

	            // left page




	            //portrait mode


	            upRightLeftPage.position = new Vector3(upLeftRightPage.position.x - sizeLeftRight.x,
	                upLeftRightPage.position.y,
	                0f);

	            // The left page's right-hand blocks sit one column width left of the right page's
	            // left-hand blocks, so the two pages meet along that column.
	            downRightLeftPage.position = new Vector3(downLeftRightPage.position.x - sizeLeftRight.x,
	                downLeftRightPage.position.y,
	                0f);

	            rightLeftPage.position = new Vector3(leftRightPage.position.x - sizeLeftRight.x,
	                leftRightPage.position.y,
	                0f);


	            unmoveableElementsRightPage.position = new Vector3(upRightRightPage.position.x + upLeftRightPage.position.x,
	                                                                       downLeftRightPage.position.y + upLeftRightPage.position.y,
	                                                                       0f);

	            // These assignments must come after the right page's blocks, because nothing on
	            // the right page reads from them.
	            upLeftLeftPage.position = new Vector3(posPortraitLeftPage.x, posPortraitLeftPage.y, 0f);
	            downLeftLeftPage.position = new Vector3(posPortraitLeftPage.x, posPortraitLeftPage.y, 0f);
	            upLeftPage.position = new Vector3(posPortraitLeftPage.x, posPortraitLeftPage.y, 0f);
	            downLeftPage.position = new Vector3(posPortraitLeftPage.x, posPortraitLeftPage.y, 0f);

	            unmoveableElementsLeftPage.position = new Vector3(posPortraitLeftPage.x, posPortraitLeftPage.y, 0f);
	            leftLeftPage.position = new Vector3(posPortraitLeftPage.x, posPortraitLeftPage.y, 0f);
	            RePositionPagesIndicator();
	        }
	        else   //Landscape
	        {
	            float rightOffset = rightOffsetLandscape;
	            float upOffset = upOffsetLandscape;
	            float downOffset = downOffsetLandscape;
	            float leftOffset = leftOffsetLandscape;
	            // Only the up and down offsets vary with aspect; left and right always use the
	            // landscape values. Aspect 1.33 takes the IPAD values, 1.78 the plain landscape
	            // values, and 2.16 the Iphonex values. The checks cannot both hold, so at most one
	            // override applies.
	            if(_mainCamera.aspect<1.5)
	            {
	                upOffset = upOffsetLandIPAD;
	                downOffset = downOffsetLandIPAD;
	            }
	            if(_mainCamera.aspect>2)
	            {
	                upOffset = upOffsetLandIphonex;
	                downOffset = downOffsetLandIphonex;
	            }
	            Vector3 upRightRightCamPos =
	                  _mainCamera.ViewportToWorldPoint(new Vector3(1f - rightOffset, 1f - upOffset, 0f));
	            upRightRightCamPos.z = 0f;
	            upRightRightPage.position = upRightRightCamPos;


	            Vector3 downRightRightCamPos =
	                _mainCamera.ViewportToWorldPoint(new Vector3(1f - rightOffset, downOffset, 0f));
	            downRightRightCamPos.z = 0f;
	            downRightRightPage.position = downRightRightCamPos;

	            Vector3 upLeftLeftCamPos = _mainCamera.ViewportToWorldPoint(new Vector3(leftOffset, 1f - upOffset, 0f));
	            upLeftLeftCamPos.z = 0f;
	            upLeftLeftPage.position = upLeftLeftCamPos;

	            Vector3 downLeftLeftCamPos = _mainCamera.ViewportToWorldPoint(new Vector3(leftOffset, downOffset, 0f));
	            downLeftLeftCamPos.z = 0f;
	            downLeftLeftPage.position = downLeftLeftCamPos;


	            // Only the size of the combined bounds is used, so the block's old position does
	            // not matter. The column's centre goes half its width right of world x = 0, and
	            // rightLeftPage is mirrored to -width/2 further down.
	            Vector2 sizeLeftRight = GetMaxBounds(leftRightPage.gameObject).size;
	            leftRightPage.position = new Vector3(sizeLeftRight.x / 2f,
	                                                 leftRightPage.position.y,
	                                                 0f);

	            kostyl = true;
	            upLeftRightPage.position = new Vector3(leftRightPage.position.x,
	                                                    upRightRightPage.position.y,
	                                                    0f);



	            downLeftRightPage.position = new Vector3(leftRightPage.position.x,
	                                                    downRightRightPage.position.y,
	                                                    0f);

	            // In landscape the middle blocks take the difference of the outer and inner corner
	            // x values, while the portrait branch uses sums. The corners above must already be
	            // placed, since these read their new positions.
	            downRightPage.position = new Vector3(downRightRightPage.position.x - downLeftRightPage.position.x,
	                                                 downLeftRightPage.position.y,
	                                                                        0f);
	            
	            upRightPage.position = new Vector3(upRightRightPage.position.x - upLeftRightPage.position.x,
	                                               upLeftRightPage.position.y,
	                                                                        0f);





	            rightRightPage.position = new Vector3(upRightRightPage.position.x,
	                                                    downRightRightPage.position.y + upRightRightPage.position.y,
	                                                                        0f);


	            unmoveableElementsRightPage.position = new Vector3(upRightRightPage.position.x - upLeftRightPage.position.x,
	                                                               downLeftRightPage.position.y + upLeftRightPage.position.y,
	                                                                       0f);

	            //right part mirrored

	            upRightLeftPage.position = new Vector3(upLeftRightPage.position.x - sizeLeftRight.x,
	                upLeftRightPage.position.y,
	                0f);

	            downRightLeftPage.position = new Vector3(downLeftRightPage.position.x - sizeLeftRight.x,
	                downLeftRightPage.position.y,
	                0f);

	            // This mirrors leftRightPage's x = width/2 about x = 0, so the two inner columns
	            // are symmetric around the world origin.
	            rightLeftPage.position = new Vector3(-sizeLeftRight.x / 2f,
	                                                 leftRightPage.position.y,
	                                                 0f);


	            kostyl = true;

	            // These read upRightLeftPage and downRightLeftPage, set just above, so this order
	            // matters.
	            downLeftPage.position = new Vector3(downRightLeftPage.position.x - downLeftLeftPage.position.x,
	                                                    downLeftLeftPage.position.y,
	                                                                        0f);
	            
	            upLeftPage.position = new Vector3(upRightLeftPage.position.x - upLeftLeftPage.position.x,
	                                              upLeftLeftPage.position.y,
	                                                                        0f);


	            leftLeftPage.position = new Vector3(upLeftLeftPage.position.x,
	                                                    downLeftLeftPage.position.y + upLeftLeftPage.position.y,
	                                                                        0f);

	            unmoveableElementsLeftPage.position = new Vector3(upRightLeftPage.position.x + upLeftLeftPage.position.x,
	                                                               downLeftLeftPage.position.y + upLeftLeftPage.position.y,
	                                                                       0f);

	            RePositionPagesIndicator();
	        }

	        // This runs after either branch because the button x values read corner positions that
	        // the branch has just set.
	        RePositionPageButtons();

    // The flag must be set before NotifyRepositionEnd, which passes it to the scene manager and
    // then clears it.
    _rebuildAfterRotation = true;
        NotifyRepositionEnd();

	}



	private void RePositionPagesIndicator()
	{
		// PagesIndicatorController must be on the pagesIndicator object; it is looked up again on
		// each reposition.
		pagesIndicator.GetComponent<PagesIndicatorController>().RePositionViaAnchors();
	}

	private void RePositionPageButtons()
	{
        // The buttons sit at the midpoint of the page-list control points: Up at y 3 and Down at y
        // -1 give y 1.
        float yPos = (pageListCtrlPUp.position.y-pageListCtrlPDown.position.y)/2 + pageListCtrlPDown.position.y;
        // Up to an aspect of 1, the portrait layout, the buttons hang off the right page's corners.
        // Above 1 they hang off upLeftLeftPage and upRightRightPage, with a separate y offset above 2.
        if (_mainCamera.aspect < 0.5f)
        {
            // Aspect 0.46 lands here with x offsets -2.3 and +1.8. Aspect 0.56 falls through to
            // the next branch with -2.64 and +2.
            leftPageButton.transform.position = new Vector3(upLeftRightPage.position.x - 2.3f,
                                                                    yPos,
                                                                    0);

            rightPageButton.transform.position = new Vector3(upRightRightPage.position.x + 1.8f,
                                                                    yPos,
                                                                    0);

        }
        else if (_mainCamera.aspect <= 1.0f)
		{
		    leftPageButton.transform.position = new Vector3(upLeftRightPage.position.x - 2.64f,
		        yPos,
		        0);

		    rightPageButton.transform.position = new Vector3(upRightRightPage.position.x + 2f,
		        yPos,
		        0);

        }
        else if (_mainCamera.aspect > 2f)
        {
             leftPageButton.transform.position = new Vector3(upLeftLeftPage.position.x - 2f,
                  yPos + pageButtonsYoffsetLandscapeIphonex,
                  0);

              rightPageButton.transform.position = new Vector3(upRightRightPage.position.x + 2f,
                  yPos + pageButtonsYoffsetLandscapeIphonex,
                  0);

          }
          else
          {
              leftPageButton.transform.position = new Vector3(upLeftLeftPage.position.x - 2f,
                  yPos + pageButtonsYoffsetLandscape,
                  0);

              rightPageButton.transform.position = new Vector3(upRightRightPage.position.x + 2f,
                  yPos + pageButtonsYoffsetLandscape,
                  0);


          }
    }
    

	private void NotifyRepositionEnd()
	{
		sceneManager.UpdateLevelPackViewsOnPages(_rebuildAfterRotation);
		_rebuildAfterRotation = false;
	}

	private Bounds GetMaxBounds(GameObject g)
	{
	    // The bounds start with zero size at the object's pivot, so the result always contains the
	    // pivot, even with no renderers. Each renderer found by GetComponentsInChildren, on the
	    // object or its active children, then grows the box.
	    var b = new Bounds(g.transform.position, Vector3.zero);
	    foreach (Renderer r in g.GetComponentsInChildren<Renderer>())
	    {
	        b.Encapsulate(r.bounds);
	    }
	    return b;
	}
}
