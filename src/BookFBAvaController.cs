/*
 * Passes an image URL and id to the assigned loader, with true, when a loader is set.
 */
using UnityEngine;

public class BookFBAvaController : MonoBehaviour {
	public AsyncImageLoader loader;

	public void LoadImage(string imgUrl, string fbid)
	{
		if (loader != null)
			loader.LoadImage(imgUrl, fbid, true);
	}
}
