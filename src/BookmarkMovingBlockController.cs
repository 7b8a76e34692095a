/*
 * Shows a bonus-hint sign at the block's original local position when CanShare allows it.
 * Otherwise it hides the sign and raises the block by upY. The check runs each time the object is
 * enabled.
 */
using UnityEngine;

public class BookmarkMovingBlockController : MonoBehaviour 
{	
	public GameObject bonusHintSign;
	public float upY;
    Vector3 _defLocalPos;

    void Awake()
    {
        // Stored once in Awake, so repeated UpdateStatus calls offset from the same base and upY
        // never adds up.
        _defLocalPos = this.transform.localPosition;
    }

	void OnEnable()
	{
		UpdateStatus ();
	}

	public void UpdateStatus()
	{
		bool isCanshare = CanShare();		
		if (isCanshare)
		{
			bonusHintSign.SetActive (true);
			transform.localPosition = _defLocalPos;			
		}
		else
		{
			bonusHintSign.SetActive (false);			
			transform.localPosition = new Vector3(_defLocalPos.x, _defLocalPos.y + upY, _defLocalPos.z);
		}
	}


	public bool CanShare()
	{
		return false;
	}


}
