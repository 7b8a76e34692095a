/*
 * Shows a downloaded picture on this object's Image, or on its SpriteRenderer when there is no
 * Image. Bytes are cached by tag in parseManager's userPicCache from Toolbox. LoadImage uses a
 * cached entry when one exists; otherwise it downloads. A download requested while the object is
 * inactive is deferred until OnEnable. Each finished download replaces the cache entry for its
 * tag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AsyncImageLoader : MonoBehaviour 
{
	public Sprite placeHolder;
	public bool changeMaterial = false;
	public Material newMat;
	private Image _image;
	private SpriteRenderer _spr;
	private string _url;
	private string _fileTag;
	private Dictionary<string, byte[]> _userPicCashe;
	 
	/// <summary>
	/// Set when a download was requested while the object was inactive; OnEnable clears it and
	/// starts the download.
	/// </summary>
	private bool _loadOnEnable = false;
	private bool _loading = false;

	void OnEnable () 
		{
		
		// The cache may still be unset when the object is enabled before any LoadImage call.
		if (_userPicCashe == null)
			_userPicCashe = Singleton<Toolbox>.Instance.parseManager.userPicCache;

			if (_loadOnEnable) 
			{
			_loadOnEnable = false;
			if (!_loading)
				LoadFromServer ();
			}
		}

	public void LoadImage (string url, string fileTag, bool tryCacheFirst = true) 
	{

		_userPicCashe = Singleton<Toolbox>.Instance.parseManager.userPicCache;
		SetComponentsRef ();
		_url = url;
		_fileTag = fileTag;
		// With tryCacheFirst false, the cache is skipped and a download needs a non-empty URL.
		// With true, a cache miss downloads even an empty URL.
		if (tryCacheFirst) 
		{
			if (Singleton<Toolbox>.Instance.parseManager != null) 
			{
				if (_userPicCashe.ContainsKey(_fileTag)) 
				{
					byte[] bytes = _userPicCashe [_fileTag];
					SetImageFromBytes (bytes);
				} 
				else 
				{
					LoadFromServer ();
				}
			}
		}
		else 
		{
			if (!string.IsNullOrEmpty (_url)) 
				LoadFromServer ();
		}


	}

	private void LoadFromServer () 
	{
		if (gameObject.activeInHierarchy) {
			StartCoroutine (ImageLoader ());
		} else {
			_loadOnEnable = true;
		}
	}

	private IEnumerator ImageLoader () 
	{

		_loading = true;
		// The tag of this download; a later LoadImage may change _fileTag while it runs.
		string fileTag = _fileTag;
		
		var www = new WWW (_url);
		yield return www;

		_loading = false;

		// Empty responses leave both the cache and the shown picture unchanged.
		if (www.isDone && www.bytes.Length > 0) 
		{
			
			if (!_userPicCashe.ContainsKey (fileTag)) 
			{
				_userPicCashe.Add (fileTag, www.bytes);
			} 
			else 
			{
				_userPicCashe [fileTag] = www.bytes;
			}



			// An outdated download still refreshes its own cache entry, but it does not replace
			// the picture for the newer tag.
			if (fileTag == _fileTag)
				SetImageFromBytes (www.bytes);
		}
	}

	private void SetComponentsRef () 
	{
			// Once an Image is found it is kept, and the SpriteRenderer is looked up only when
			// there is no Image.
			if (_image == null) 
			{
			_image = GetComponent<Image> ();
			if (!_image)
				{
					_spr = GetComponent<SpriteRenderer> ();
				} 
			}
	}

	private void SetImageFromBytes (byte[] bytes) {

		// The 4x4 size is only a start; LoadImage resizes the texture to the decoded picture's
		// size.
		Texture2D tempTexture = new Texture2D(4,4);
		tempTexture.LoadImage (bytes);

		if (_image) 
		{
			_image.enabled = true;
			if (changeMaterial)
				_image.material = newMat;
			// Setting overrideSprite leaves the Image's assigned sprite as it was. The sprite
			// covers the whole texture and has a centred pivot.
			_image.overrideSprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0.5f,0.5f));
		} 
		else 
		{
			_spr.sprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0.5f,0.5f));
		}

	}

}
