/*
 * Picks the fill sprite of a hint bottle from a hint count, using the last sprite for counts past
 * the array.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

	public class NewHintsBottleController : MonoBehaviour
	{
		[SerializeField] private Sprite[] fluidImagesArray;
		[SerializeField] private Image fluidImage;

		public void SetHintsNumber(int hints)
		{
			// Zero hides the fluid; a later non-zero count shows it again.
			if (hints == 0)
			{
				fluidImage.enabled = false;
			}
			else
			{
				fluidImage.enabled = true;
				// Counts 1 to Length map to sprite index count - 1; larger counts use the last
				// sprite. Example: 3 sprites and 5 hints give index 2.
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
