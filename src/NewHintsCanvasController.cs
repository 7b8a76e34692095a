/*
 * Reward popup for hints or tokens from several sources, with a waiting state when no reward is
 * available. Each SwitchTo method sets newHintsType, fills the captions from localized strings,
 * sets both bottles and chooses whether OK or Back is shown. OK and Back set the Disappear trigger
 * and call OkNow or CloseNow after 25/60 s, which report to the popup manager. A countdown driven
 * by InvokeRepeating can, when it ends, show OK in place of Back and make OK behave as Back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

	public class NewHintsCanvasController : MonoBehaviour
	{
		public Text subCaption;
		public Text freeHints;
		public GameObject freeHintsBlock;	
		public GameObject backButton;
		public GameObject okButton;
		public GameObject sandClockImage;
		public Text timerText;
		[SerializeField] private NewHintsBottleController bottle1Controller;
		[SerializeField] private NewHintsBottleController bottle2Controller;
		[Space]
		[SerializeField] private GameObject bottlesContainer;
		[SerializeField] private GameObject chipsContainer;

		[Header("Video")]
		public GameObject videoLabelContainer;
		public WeekElementController[] videoLabelsControllers;
		public Text[] dropsText;

		[HideInInspector] public PopupManager.NewHintsPopupType newHintsType;
		/// <summary>
		/// When set before enabling, that one OnEnable skips the Default trigger and clears the
		/// flag; every later enable resets the animator to Default.
		/// </summary>
		[HideInInspector] public bool firstStarted;

		/// <summary>
		/// Seconds remaining on the countdown, lowered once per UpdateTimer tick.
		/// </summary>
		private int _timeLeft;
		/// <summary>
		/// Set when the countdown ends: OK is then visible but only closes, granting nothing.
		/// </summary>
		private bool _okAsBack;

		void OnEnable()
		{
			if (!firstStarted)
			{
				GetComponent<Animator>().SetTrigger("Default");
			}
			else
			{
				firstStarted = false;
			}
		}

		void OnDisable()
		{
			// Cancels every pending Invoke on this component, both the timer and a delayed
			// CloseNow or OkNow if the popup is disabled during the delay.
			CancelInvoke();
		}

		public void SwitchToTokens()
		{
			bottlesContainer.SetActive(false);
			chipsContainer.SetActive(true);
		}

		public void SwitchToHints()
		{
			bottlesContainer.SetActive(true);
			chipsContainer.SetActive(false);
		}
		
		/// <summary>
		/// videoNumber indexes hintsForVideo for the video just watched; with noHints the popup
		/// shows the wait state for timeLeft seconds.
		/// </summary>
		public void SwitchToHintsForVideo(int videoNumber, int[] hintsForVideo, bool noHints = false, int timeLeft = 0)
		{
			newHintsType = PopupManager.NewHintsPopupType.Video;
			videoLabelContainer.SetActive(true);
			// Only as many labels as both arrays have are filled.
			for (int i = 0; i < dropsText.Length && i < hintsForVideo.Length; ++i)  {
				dropsText[i].text = "+" + hintsForVideo[i].ToString();
			}
			if (!noHints)
			{				
				// videoNumber must be a valid index into hintsForVideo on this branch.
				int hints = hintsForVideo[videoNumber];
				UpdateBottles(hints);
				string hintsTextKey = ScriptLocalization.Popups.EarnedHintsForVideo.ToUpper();
				hintsTextKey = hintsTextKey.Replace("{[FREEHINTS]}", hints.ToString());
				hintsTextKey = hintsTextKey.Replace("{[HINT]}", Constants.HintsStringForNumber(hints).ToUpper());
				freeHints.text = hintsTextKey;

				okButton.SetActive(true);
				backButton.SetActive(false);

				sandClockImage.SetActive(false);

				int hintsNext;
				string subCaptionTextKey;

				// After the last video, the caption announces the first entry as the next reward
				// and uses the not-available wording. Example: rewards {1,2,3}, videoNumber 1
				// announces 3 with VideoReward; videoNumber 2 announces 1 with VideoNotAvailTime.
				if (videoNumber >= hintsForVideo.Length - 1)
				{
					hintsNext = hintsForVideo[0];
					subCaptionTextKey = ScriptLocalization.Popups.VideoNotAvailTime.ToUpper();
					subCaptionTextKey = subCaptionTextKey.Replace("{[FREEHINTS]}", hintsNext.ToString());
					subCaptionTextKey = subCaptionTextKey.Replace("{[HINT]}", Constants.HintsStringForNumber(hintsNext).ToUpper());
				}
				else
				{
					hintsNext = hintsForVideo[videoNumber + 1];
					subCaptionTextKey = ScriptLocalization.Popups.VideoReward.ToUpper();
					subCaptionTextKey = subCaptionTextKey.Replace("{[FREEHINTS]}", hintsNext.ToString());
					subCaptionTextKey = subCaptionTextKey.Replace("{[HINT]}", Constants.HintsStringForNumber(hintsNext).ToUpper());
				}
				subCaption.text = subCaptionTextKey;

				// Earlier labels are opened at once with 0.0f and both flags false; the current
				// one gets 0.2f and the default flags.
				if (videoNumber < videoLabelsControllers.Length)
				{
					for (int i = 0; i < videoNumber; ++i)
					{
						videoLabelsControllers[i].SwitchToOpened(0.0f, false, false);
					}
					videoLabelsControllers[videoNumber].SwitchToOpened(0.2f);
				}
			}
			else
			{
				freeHints.text = ScriptLocalization.Popups.VideoRewardCaption.ToUpper();
				okButton.SetActive(false);
				backButton.SetActive(true);
				sandClockImage.SetActive(true);
				// In the wait state the bottles are emptied and Back is the way out until the
				// countdown ends.
				StartTimer(timeLeft);
				UpdateBottles(0);
				string hintsTextKey = ScriptLocalization.Popups.VideoNotAvailTime;
				hintsTextKey = hintsTextKey.Replace("{[FREEHINTS]}", hintsForVideo[0].ToString());
				hintsTextKey = hintsTextKey.Replace("{[HINT]}", Constants.HintsStringForNumber(hintsForVideo[0]).ToUpper());
				// This text is uppercased after substitution, so the inserted number words are
				// uppercased as well.
				subCaption.text = hintsTextKey.ToUpper();
			}
		}

		/// <summary>
		/// Daily bag not ready: Back is shown and OK stays hidden until the countdown ends.
		/// </summary>
		public void SwitchToNoHintsForBagNow(int waitTime)
		{
			newHintsType = PopupManager.NewHintsPopupType.No;
			UpdateBottles(0);
			videoLabelContainer.SetActive(false);
			okButton.SetActive(false);
			sandClockImage.SetActive(true);
			freeHints.text = ScriptLocalization.Popups.DailyRewardCaption.ToUpper();
			backButton.SetActive(true);
			subCaption.text = ScriptLocalization.Popups.RewardNotAvail.ToUpper();
			StartTimer(waitTime);
		}

		public void SwitchToNoHintsForVideoNoInternetNow()
		{
			newHintsType = PopupManager.NewHintsPopupType.No;
			UpdateBottles(0);
			videoLabelContainer.SetActive(false);
			okButton.SetActive(false);
			sandClockImage.SetActive(true);
			freeHints.text = ScriptLocalization.Popups.VideoRewardCaption.ToUpper();
			backButton.SetActive(true);
			subCaption.text = ScriptLocalization.Popups.VideoNotLoaded.ToUpper();
			// StartTimer(0) only writes a zero time, so no countdown runs and OK does not appear.
			StartTimer(0);
		}
				
		/// <summary>
		/// The sharing, bag, sign-in and follow variants differ only in the type and the
		/// sub-caption; each shows OK and hides Back and the sand clock.
		/// </summary>
		public void SwitchToHintsForShareScore(int numberOfHints)
		{
			newHintsType = PopupManager.NewHintsPopupType.SharingScore;
			videoLabelContainer.SetActive(false);
			UpdateBottles(numberOfHints);
			freeHints.text =  numberOfHints.ToString() + " " + Constants.HintsStringForNumber(numberOfHints).ToUpper();
			subCaption.text = ScriptLocalization.Popups.ShareReward.ToUpper();
			okButton.SetActive(true);
			sandClockImage.SetActive(false);
			backButton.SetActive(false);
		}

		public void SwitchToHintsForSharePack(int numberOfHints)
		{
			newHintsType = PopupManager.NewHintsPopupType.SharingPack;
			videoLabelContainer.SetActive(false);
			UpdateBottles(numberOfHints);
			freeHints.text =  numberOfHints.ToString() + " " + Constants.HintsStringForNumber(numberOfHints).ToUpper();
			subCaption.text = ScriptLocalization.Popups.ShareReward.ToUpper();
			okButton.SetActive(true);
			sandClockImage.SetActive(false);
			backButton.SetActive(false);
		}

		public void SwitchToHintsForBag(int numberOfHints)
		{
			newHintsType = PopupManager.NewHintsPopupType.Bag;
			UpdateBottles(numberOfHints);
			freeHints.text =  numberOfHints.ToString() + " " + Constants.HintsStringForNumber(numberOfHints).ToUpper();
			subCaption.text = ScriptLocalization.Popups.BagReward.ToUpper();
			videoLabelContainer.SetActive(false);
			okButton.SetActive(true);
			sandClockImage.SetActive(false);
			backButton.SetActive(false);
		}

		public void SwitchToHintsForSignIn(int numberOfHints)
		{
			newHintsType = PopupManager.NewHintsPopupType.SignIn;
			UpdateBottles(numberOfHints);
			freeHints.text =  numberOfHints.ToString() + " " + Constants.HintsStringForNumber(numberOfHints).ToUpper();
			subCaption.text = ScriptLocalization.Popups.RewardSignIn.ToUpper();
			videoLabelContainer.SetActive(false);
			okButton.SetActive(true);
			sandClockImage.SetActive(false);
			backButton.SetActive(false);
		}

		public void SwitchToHintsForFollowUs(int numberOfHints)
		{
			newHintsType = PopupManager.NewHintsPopupType.FollowUs;
			UpdateBottles(numberOfHints);
			freeHints.text =  numberOfHints.ToString() + " " + Constants.HintsStringForNumber(numberOfHints).ToUpper();
			subCaption.text = ScriptLocalization.Popups.RewardFollow.ToUpper();
			videoLabelContainer.SetActive(false);
			okButton.SetActive(true);
			sandClockImage.SetActive(false);
			backButton.SetActive(false);
		}

		/// <summary>
		/// A zero roulette win empties the bottles and shows the empty wording, but OK is still
		/// shown.
		/// </summary>
		public void SwitchToHintsForRoulette(int numberOfHints)
		{
			newHintsType = PopupManager.NewHintsPopupType.RouletteHints;
			UpdateBottles(numberOfHints);
			if (numberOfHints > 0)
			{
				freeHints.text =  numberOfHints.ToString() + " " + Constants.HintsStringForNumber(numberOfHints).ToUpper();
				subCaption.text = ScriptLocalization.Popups.RewardRoulette.ToUpper();
			}
			else
			{
				freeHints.text = ScriptLocalization.Popups.Empty.ToUpper();
				subCaption.text = ScriptLocalization.Popups.TryNextTime.ToUpper();
			}
			videoLabelContainer.SetActive(false);
			okButton.SetActive(true);
			sandClockImage.SetActive(false);
			backButton.SetActive(false);
		}

		public void SwitchToHintsForMission(int numberOfHints, string missionDesc)
		{
			newHintsType = PopupManager.NewHintsPopupType.MissionHints;
			UpdateBottles(numberOfHints);
			freeHints.text =  numberOfHints.ToString() + " " + Constants.HintsStringForNumber(numberOfHints).ToUpper();
			// {[TIMES]} in the mission text is filled from the same count as the hints.
			missionDesc = missionDesc.Replace("{[TIMES]}", Constants.TimesStringForNumber(numberOfHints).ToUpper());
			subCaption.text = missionDesc;
			videoLabelContainer.SetActive(false);
			okButton.SetActive(true);
			sandClockImage.SetActive(false);
			backButton.SetActive(false);
		}

		/// <summary>
		/// Token rewards leave the bottles as they were; SwitchToTokens is what swaps the bottles
		/// for the chips container.
		/// </summary>
		public void SwitchToTokensForRoulette(int numberOfTokens)
		{
			newHintsType = PopupManager.NewHintsPopupType.RouletteTokens;
			freeHints.text =  numberOfTokens.ToString() + " " + Constants.SpinsStringForNumber(numberOfTokens).ToUpper();
			subCaption.text = ScriptLocalization.Popups.RewardRoulette.ToUpper();
			videoLabelContainer.SetActive(false);
			okButton.SetActive(true);
			sandClockImage.SetActive(false);
			backButton.SetActive(false);
		}

		public void SwitchToTokensForMission(int numberOfTokens, string missionDesc)
		{
			newHintsType = PopupManager.NewHintsPopupType.MissionTokens;
			freeHints.text =  numberOfTokens.ToString() + " " + Constants.SpinsStringForNumber(numberOfTokens).ToUpper();
			subCaption.text = missionDesc;
			videoLabelContainer.SetActive(false);
			okButton.SetActive(true);
			sandClockImage.SetActive(false);
			backButton.SetActive(false);
		}

        public void SwitchToHintsForSubscription(int numberOfHints)
        {
            newHintsType = PopupManager.NewHintsPopupType.SubscriptionHints;
            UpdateBottles(numberOfHints);
            freeHints.text = numberOfHints + " " + Constants.HintsStringForNumber(numberOfHints).ToUpper();
            subCaption.text = ScriptLocalization.Popups.RewardSubscription.ToUpper();
            videoLabelContainer.SetActive(false);
            okButton.SetActive(true);
            sandClockImage.SetActive(false);
            backButton.SetActive(false);
        }

		public void BackButtonPressed()
		{			
            Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
			GetComponent<Animator>().SetTrigger("Disappear");		
			// CloseNow runs 25/60 s (about 0.42 s) later, so the result is reported after the
			// Disappear trigger has had that long to play.
			Invoke("CloseNow", 25.0f / 60.0f);
		}

		public void OkButtonPressed()
		{
			// After the countdown has ended, OK takes the Back path and grants nothing.
			if (!_okAsBack)
			{
				Singleton<Toolbox>.Instance.soundManager.PlayButtonSound();
				GetComponent<Animator>().SetTrigger("Disappear");		
				Invoke("OkNow", 25.0f / 60.0f);
			}
			else
			{
				BackButtonPressed();
			}
		}

		private void CloseNow()
		{
			// The ended countdown goes with the closed popup, so OK grants again when it is shown
			// for a reward.
			_okAsBack = false;
			Singleton<Toolbox>.Instance.popupManager.PopupClosePressed();
		}

		private void OkNow()
		{
            // Always reports the NewHints type, not a stored field.
            Singleton<Toolbox>.Instance.popupManager.PopupYesPressed(PopupManager.PopupType.NewHints);
		}

		private void StartTimer(int timeLeft)
		{
			// A non-positive time shows zero at once and starts no repeat, so _okAsBack stays as
			// it was.
			if (timeLeft > 0)
			{
				_timeLeft = timeLeft;
				InvokeRepeating ("UpdateTimer", 0.0f, 1.0f);
			}
			else
			{
				timerText.text = Constants.ConvertSecondsToString(0);
			}
		}

		private void UpdateTimer()
		{
			// The first tick comes at once, so the full time shows first. Example: 3 seconds shows
			// 3, 2, 1 on the ticks at 0, 1 and 2 s, and the tick at 3 s ends the countdown.
			if (_timeLeft > 0)
			{
				string timeString = Constants.ConvertSecondsToString(_timeLeft);
				timerText.text = timeString;
				--_timeLeft;
			}
			else
			{
				// The timer text is left at the last value shown; OK replaces the sand clock.
				CancelInvoke("UpdateTimer");
				sandClockImage.SetActive(false);
				okButton.SetActive(true);
				_okAsBack = true;
			}
		}

		/// <summary>
		/// Both bottles always get the same count; zero hides their fluid.
		/// </summary>
		private void UpdateBottles(int hints)
		{
			bottle1Controller.SetHintsNumber(hints);
			bottle2Controller.SetHintsNumber(hints);
		}
	}
