using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

	public class NewHintsBottleController : MonoBehaviour
	{
		[SerializeField] private Sprite[] fluidImagesArray;
		[SerializeField] private Image fluidImage;

		/// <summary>
		/// Sprite index is hints - 1, so 1 hint shows the first sprite; counts above the array
		/// length show the last one.
		/// </summary>
		public void SetHintsNumber(int hints)
		{
			// Zero hides the fluid; the image is not re-enabled for later non-zero counts.
			if (hints == 0)
			{
				fluidImage.enabled = false;
			}
			else
			{
				if (hints > fluidImagesArray.Length && fluidImagesArray.Length > 0)
				{
					fluidImage.overrideSprite = fluidImagesArray[fluidImagesArray.Length - 1];
				}
				else
				{
					fluidImage.overrideSprite = fluidImagesArray[hints - 1];
				}
			}
		}
	}
