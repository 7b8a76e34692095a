/*
 * Fills an app block's icon, name and price. The Google path takes these values directly. The iOS
 * path fetches them from the iTunes lookup endpoint by id and also records the store link. Both
 * paths pass the icon URL and tag to AsyncImageLoader, set the name and price texts, and then
 * widen the price block to fit the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using I2.Loc;

public class AsyncIconBlockLoader : MonoBehaviour 
{
		public AsyncImageLoader imageLoader;
		public Text gameName;
		public Text gamePrice;
		public RectTransform priceBlock;
		[HideInInspector]public string goURL;

		private string _tag;
		private string _gameName;
		private float _gamePrice;
		private string _gameIconUrl;
		private string _gameURL;

		public string iTunesURL= "https://itunes.apple.com/lookup?id=";
		public string googleURL= "https://itunes.apple.com/lookup?id=";

		public void LoadIconBlockGoogle (string tag, string name, string urlTemplate, float price)
		{
			_tag = tag;
			// With template ".../icons/" and tag "abc", the icon URL becomes ".../icons/abc.png".
			_gameIconUrl = urlTemplate + tag + ".png";
			_gameName = name;
			_gamePrice = price;
			LoadBlockGoogleCycle ();
		}

		public void LoadIconBlockIOS (string tag) 
		{
		_tag = tag;
		StartCoroutine ( LoadBlockIOSCycle () );
		}

		private IEnumerator LoadBlockIOSCycle () 
		{


			WWW wwwObject = new WWW (iTunesURL + _tag);
			yield return wwwObject;


			JSONNode tempJson = JSON.Parse(wwwObject.text);
			// If parsing fails, nothing changes. If resultCount is 0, the UI is still filled from
			// whatever values the fields already held.
			if (tempJson != null) 
			{
			if (tempJson ["resultCount"].AsInt > 0) 
			{

				// Only the first lookup result is used.
				_gameName = (string) tempJson ["results"][0]["trackName"];
				_gameName = _gameName.ToUpper ();
				_gamePrice = tempJson ["results"][0]["price"].AsFloat;
				_gameIconUrl = (string) tempJson ["results"][0]["artworkUrl512"];
				goURL = (string) tempJson ["results"][0]["trackViewUrl"];


			}

			// Without an image loader, neither the name nor the price is written.
			if (imageLoader != null)
			{
				imageLoader.LoadImage (_gameIconUrl, _tag);
				gameName.text = _gameName;

				// A price of exactly 0 shows the localized "Free" text in upper case. Any other
				// price shows its float ToString.
				if (_gamePrice == 0) 
				{
					gamePrice.text = ScriptLocalization.Free.ToUpper ();
				} 
				else 
				{
					gamePrice.text = _gamePrice.ToString ();
				}

				UpdatePriceBlockSize ();
			}
			}
		}
			
				private void LoadBlockGoogleCycle () 
				{

			
						if (imageLoader != null)
						{
							imageLoader.LoadImage (_gameIconUrl, _tag);
							gameName.text = _gameName;

							if (_gamePrice == 0) 
							{
								gamePrice.text = ScriptLocalization.Free.ToUpper ();
							} 
							else 
							{
							gamePrice.text = _gamePrice.ToString ();
							}

							UpdatePriceBlockSize ();
						}


				}


				public void OpenAppURL ()
				{
					// Only the iOS lookup sets goURL, so blocks filled by the Google path open
					// nothing.
					if (!string.IsNullOrEmpty(goURL))
						Application.OpenURL (goURL);
				}

	private void UpdatePriceBlockSize ()
	{
		Vector2 priceSize = priceBlock.sizeDelta;
		Vector2 pictureSize = gamePrice.GetComponent<RectTransform>().sizeDelta;

		// The width is the text width plus 85, with a floor of 165: text 120 wide gives 205, and
		// text 50 wide gives 165.
		priceSize.x = Mathf.Max (165, pictureSize.x + 85);

		priceBlock.sizeDelta = priceSize;
	}

}
