/*
 * Plays the game's sound effects and its three music themes through InAudio, gating effects on the
 * persisted sound flag and music on the music flag. Awake keeps the object across scene loads and
 * registers it in the Toolbox. Start fetches the state persister that the sound and music checks
 * read, so those Play methods must not run before Start. Several effects raise their pitch when
 * repeated quickly: each play arms a countdown that Update drains, and when it runs out the pitch
 * falls back to 1. Update also adds up how long the daily theme has been playing.
 */
using UnityEngine;

public class SoundManagerController : MonoBehaviour
{
	private StatePersister _statePersister;
	
	/// <summary>
	/// Lets the first OnApplicationPause call pass without starting music.
	/// </summary>
	private bool _firstStart = true;

	/// <summary>
	/// Each countdown and pitch pair drives one escalating effect: a play within
	/// minTimeToIncreasePitch of the previous one raises the stored pitch by pitchIncreaseOffset.
	/// </summary>
	private double _timeToResetBoneUpPitch;
	private float _boneUpCurrentPitch = 1;
	
	private double _timeToResetBoneDownPitch;
	private float _boneDownCurrentPitch = 1;
	
	private double _timeToResetLightingPitch;
	/// <summary>
	/// These start at 0, and UpdateTimers sets them to 1 on each frame while their countdown is
	/// idle.
	/// </summary>
	private float _lightingCurrentPitch;
	
	private double _timeToResetPotionDropPitch;
	private float _potionDropCurrentPitch;
	
	private double _timeToResetPotionDropStartPitch;
	private float _potionDropStartCurrentPitch;
	
	/// <summary>
	/// Seconds of daily music, counted only while the flag is set, and reset to 0 when the daily
	/// theme starts and on StopMusic.
	/// </summary>
	private float _timePlayedDailyMusic;
	private bool _countTimeDailyMusic;
	
	// PARAMS
	[Header("Params")]
	public string startSceneName = "StartScene";
	public string levelsSceneName = "LevelsScene";
	public float crossFadeDuration = 0.5f;
	public float minTimeToIncreasePitch = 0.5f;
	public float pitchIncreaseOffset = 0.2f;

	// MUSIC
	[Header("Music")]
	public InMusicGroup startMusicTheme;
	public InMusicGroup mainMusicTheme;
	public InMusicGroup dailyMusicTheme;
	
	// SOUNDS
	[Header("Sounds")]
	public InAudioNode buttonSoundNode;
	public InAudioNode boneUpSoundNode;
	public InAudioNode boneDownSoundNode;
	public InAudioNode boneRotatedSoundNode;
	public InAudioNode lightingSoundNode;
	public InAudioNode popupSoundNode;
	public InAudioNode potiondropSoundNode;
	public InAudioNode potiondropStartSoundNode;
	public InAudioNode usingHintSoundNode;
	public InAudioNode winScreenSoundNode;
	public InAudioNode wordSolvedSoundNode;
	public InAudioNode slidingBookSoundNode;
	public InAudioNode newLevelUnlockedSoundNode;
	public InAudioNode freeTipsScreenSoundNode;
	public InAudioNode levelUnlockedScreenSoundNode;
	public InAudioNode boxOpenedSoundNode;
	public InAudioNode logoSoundNode;
	
	public InAudioNode missionInSoundNode;
	public InAudioNode missionOutSoundNode;
	
	public InAudioNode boneFreezeSoundNode;
	public InAudioNode boneDefreezeSoundNode;
	public InAudioNode boneUnderIceSoundNode;
	public InAudioNode boneBombSoundNode;
	public InAudioNode boneBombTickNode;

	[Space]
	public InAudioNode rouletteTickSoundNode;
	public InAudioNode rouletteStartSoundNode;
	public InAudioNode rouletteStopSoundNode;
	
	[Space]
	public InAudioNode leafStartSoundNode;
	public InAudioNode leafStopSoundNode;

	public float TimePlayedDailyMusic => _timePlayedDailyMusic;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		// This assignment overwrites whatever the Toolbox held, so the last instance to wake is
		// the one other code reaches.
		Singleton<Toolbox>.Instance.soundManager = this;
	}

	private void Update()
	{
		UpdateTimers();

		if (_countTimeDailyMusic)
		{
			_timePlayedDailyMusic += Time.deltaTime;
		}
	}

	private void Start()
	{
		_statePersister = Singleton<Toolbox>.Instance.statePersister;
	}

	public void PlayLevelUnlockedScreenSound()
	{
		// Each one-shot effect follows this pattern: it does nothing when sound is disabled,
		// otherwise it plays the node on this object with default parameters.
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, levelUnlockedScreenSoundNode);
		}
	}
	
	public void PlayRouletteTickSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, rouletteTickSoundNode);
		}
	}
	
	public void PlayRouletteStartSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, rouletteStartSoundNode);
		}
	}
	
	public void PlayRouletteStopSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, rouletteStopSoundNode);
		}
	}
	
	public void PlayButtonSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, buttonSoundNode);
		}
	}
	
	public void PlayNewHintsSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, freeTipsScreenSoundNode);
		}
	}

	public void PlayLightingSound()
	{
		if (_statePersister.SoundEnabled) {
			AudioParameters soundParams = new AudioParameters();
			soundParams.Pitch = _lightingCurrentPitch;
			// The pitch for this play is read before the increment, so a raise only affects the
			// next play. With an offset of 0.2, the first play is at 1, a quick second play is
			// still at 1 (the stored pitch becomes 1.2), and a quick third is at 1.2.
			if (_timeToResetLightingPitch > 0)
			{
				_lightingCurrentPitch += pitchIncreaseOffset;
			}
			InPlayer player = InAudio.Play(gameObject, lightingSoundNode, soundParams);
			// Every play re-arms the countdown, so a fast series keeps escalating, and
			// UpdateTimers resets the pitch once the countdown runs out.
			_timeToResetLightingPitch = minTimeToIncreasePitch;
		}
	}
	
	public void PlayBoneUpSound()
	{
		if (_statePersister.SoundEnabled) {
			AudioParameters soundParams = new AudioParameters();
			soundParams.Pitch = _boneUpCurrentPitch;
			// Same escalation as the lighting sound, but ResetBonePitch resets the bone up and
			// bone down pitches together.
			if (_timeToResetBoneUpPitch > 0)
			{
				_boneUpCurrentPitch += pitchIncreaseOffset;
			}
			InAudio.Play(gameObject, boneUpSoundNode, soundParams);
			_timeToResetBoneUpPitch = minTimeToIncreasePitch;
		}
	}
	
	public void PlayBoneDownSound()
	{
		if (_statePersister.SoundEnabled) {
			AudioParameters soundParams = new AudioParameters();
			soundParams.Pitch = _boneDownCurrentPitch;
			if (_timeToResetBoneDownPitch > 0)
			{
				_boneDownCurrentPitch += pitchIncreaseOffset;
			}
			InAudio.Play(gameObject, boneDownSoundNode, soundParams);
			_timeToResetBoneDownPitch = minTimeToIncreasePitch;
		}
	}
	
	public void PlayBoneRotateSound(int curBoneIndex = 0, int ofBones = 1)
	{
		float minPitch = 1;
		float maxPitch = 3;
		// Spreads the pitch from 1 toward 3 across the bones: index 2 of 4 gives 2/4*2+1 = 2, and
		// index 0 gives 1.
		float pitch = (maxPitch - minPitch) / ofBones * curBoneIndex + minPitch;
		
		if (_statePersister.SoundEnabled) {
			AudioParameters soundParams = new AudioParameters();
			soundParams.Pitch = pitch;
			InAudio.Play(gameObject, boneRotatedSoundNode, soundParams);
		}
	}
	
	public void PlayPopupSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, popupSoundNode);
		}
	}
	
	public void PlayPotionDropSound()
	{
		if (_statePersister.SoundEnabled) {
			AudioParameters soundParams = new AudioParameters();
			soundParams.Pitch = _potionDropCurrentPitch;
			if (_timeToResetPotionDropPitch > 0)
			{
				_potionDropCurrentPitch += pitchIncreaseOffset;
			}
			InPlayer player = InAudio.Play(gameObject, potiondropSoundNode, soundParams);
			_timeToResetPotionDropPitch = minTimeToIncreasePitch;
		}
	}
	
	public void PlayUsingHintSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, usingHintSoundNode);
		}
	}
	
	public void PlayWinScreenSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, winScreenSoundNode);
		}
	}
	
	public void PlayWordSolvedSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, wordSolvedSoundNode);
		}
	}
	
	public void PlayPotionDropStartSound()
	{
		if (_statePersister.SoundEnabled) {
			AudioParameters soundParams = new AudioParameters();
			soundParams.Pitch = _potionDropStartCurrentPitch;
			if (_timeToResetPotionDropStartPitch > 0)
			{
				_potionDropStartCurrentPitch += pitchIncreaseOffset;
			}
			InPlayer player = InAudio.Play(gameObject, potiondropStartSoundNode, soundParams);
			_timeToResetPotionDropStartPitch = minTimeToIncreasePitch;
		}
	}
	
	public void PlaySlidingBookSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, slidingBookSoundNode);
		}
	}
	
	public void PlayNewLevelUnlockedSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, newLevelUnlockedSoundNode);
		}
	}
	
	public void PlayBoneFreezeSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, boneFreezeSoundNode);
		}
	}
	
	public void PlayBoneDefreezeSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, boneDefreezeSoundNode);
		}
	}
	
	public void PlayBoneBombSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, boneBombSoundNode);
		}
	}
	
	public void PlayBoneBombTickSound(int secondsLeft = 10)
	{
		int maxSeconds = 10;
		
		if (_statePersister.SoundEnabled) {
			// Below ten seconds the tick rises linearly, from 1.2 at 9 seconds to 3 at 0; for
			// example, 5 seconds gives 3 - 2*5/10 = 2. At ten seconds or more it plays with
			// default parameters.
			if (secondsLeft < maxSeconds) {
				AudioParameters soundParams = new AudioParameters();
				soundParams.Pitch = 3f - 2f * secondsLeft / maxSeconds;
				InAudio.Play(gameObject, boneBombTickNode, soundParams);
			} else {
				InAudio.Play(gameObject, boneBombTickNode);
			}
		}
	}
	
	public void PlayBoneUnderIceSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, boneUnderIceSoundNode);
		}
	}
	
	public void PlayMissionInSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, missionInSoundNode);
		}
	}
	
	public void PlayMissionOutSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, missionOutSoundNode);
		}
	}
	
	public void PlayBoxOpenedSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, boxOpenedSoundNode);
		}
	}
	
	public void PlayLogoSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, logoSoundNode);
		}
	}
	
	public void PlayLeafStartSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, leafStartSoundNode);
		}
	}
	
	public void PlayLeafStopSound()
	{
		if (_statePersister.SoundEnabled) {
			InAudio.Play(gameObject, leafStopSoundNode);
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Music restarts on resume only after the first call, and only while AdvertisingManager
		// reports neither a video nor an interstitial showing. PlayMusic then adds its own enabled
		// and already-playing checks.
		if (!pauseStatus && !_firstStart && !SingletonMonoBehaviour<AdvertisingManager>.Instance.IsVideoShowing && !SingletonMonoBehaviour<AdvertisingManager>.Instance.IsInterstitialShowing) {
			PlayMusic();
		}
		_firstStart = false;
	}
	
	/// <summary>
	/// Resets both bone pitches and countdowns at once, so when either countdown expires the
	/// other's escalation is cancelled too.
	/// </summary>
	public void ResetBonePitch()
	{
		_timeToResetBoneUpPitch = 0;
		_boneUpCurrentPitch = 1;
		_timeToResetBoneDownPitch = 0;
		_boneDownCurrentPitch = 1;
	}

	private void UpdateTimers()
	{
		// Bone countdowns may end slightly below zero, and their reset runs only when the pitch
		// was actually raised. The lighting and potion timers instead force pitch 1 on every idle
		// frame.
		if (_timeToResetBoneUpPitch > 0)
		{
			_timeToResetBoneUpPitch -= Time.deltaTime;
		}
		else if (_boneUpCurrentPitch > 1)
		{
			ResetBonePitch();
		}
		if (_timeToResetBoneDownPitch > 0)
		{
			_timeToResetBoneDownPitch -= Time.deltaTime;
		}
		else if (_boneDownCurrentPitch > 1)
		{
			ResetBonePitch();
		}
		if (_timeToResetLightingPitch > 0)
		{
			_timeToResetLightingPitch -= Time.deltaTime;
		}
		else
		{
			_timeToResetLightingPitch = 0;
			_lightingCurrentPitch = 1;
		}
		if (_timeToResetPotionDropPitch > 0)
		{
			_timeToResetPotionDropPitch -= Time.deltaTime;
		}
		else
		{
			_timeToResetPotionDropPitch = 0;
			_potionDropCurrentPitch = 1;
		}
		if (_timeToResetPotionDropStartPitch > 0)
		{
			_timeToResetPotionDropStartPitch -= Time.deltaTime;
		}
		else
		{
			_timeToResetPotionDropStartPitch = 0;
			_potionDropStartCurrentPitch = 1;
		}
	}
	
	public void PlayMusic()
	{
		if (_statePersister.MusicEnabled) {
			MyDebug.Log( "SM: Play music" );
			// A theme starts only when none of the three is playing, so repeated calls never stack
			// music. The start and levels scenes get the start theme. Any other scene gets the
			// daily theme when a daily puzzle is being played, which also restarts the daily
			// timer, and the main theme otherwise.
			if (!InAudio.Music.IsPlaying(startMusicTheme) && !InAudio.Music.IsPlaying(mainMusicTheme) && !InAudio.Music.IsPlaying(dailyMusicTheme)) 
			{
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == startSceneName || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == levelsSceneName) 
				{
					InAudio.Music.Play(startMusicTheme);
				} 
				else
				{
					if (_statePersister.playingDailyPuzzle)
					{
						_timePlayedDailyMusic = 0;
						_countTimeDailyMusic = true;
						InAudio.Music.Play(dailyMusicTheme);
					}
					else
					{
						InAudio.Music.Play(mainMusicTheme);
					}
				}
			}
		}
	}
	
	public void PlayStartScreenMusic()
	{
		if (_statePersister.MusicEnabled) {
			MyDebug.Log( "SM: Play start scene music" );
			// The fade-outs and the timer stop happen only when music is enabled, and the start
			// theme fades in unless it is already playing.
			InAudio.Music.FadeAndStop(mainMusicTheme, crossFadeDuration);
			InAudio.Music.FadeAndStop(dailyMusicTheme, crossFadeDuration);
			if (!InAudio.Music.IsPlaying(startMusicTheme)) {
				InAudio.Music.PlayWithFadeIn(startMusicTheme, crossFadeDuration);
			}
			_countTimeDailyMusic = false;
		}
	}
	
	public void PlayMainGameMusic()
	{
		// Unlike the start-screen variant, the other themes fade out even with music disabled, and
		// the main theme then fades in without an already-playing check.
		InAudio.Music.FadeAndStop(startMusicTheme, crossFadeDuration);
		InAudio.Music.FadeAndStop(dailyMusicTheme, crossFadeDuration);
		if (_statePersister.MusicEnabled) {
			MyDebug.Log( "SM: Play main scene music" );
			InAudio.Music.PlayWithFadeIn(mainMusicTheme, crossFadeDuration);
			_countTimeDailyMusic = false;
		}
	}

	public void PlayDailyGameMusic()
	{
		InAudio.Music.FadeAndStop(startMusicTheme, crossFadeDuration);
		InAudio.Music.FadeAndStop(mainMusicTheme, crossFadeDuration);
		// Starting the daily theme restarts the played-time counter from 0.
		if (_statePersister.MusicEnabled) {
			MyDebug.Log( "SM: Play daily scene music" );
			InAudio.Music.PlayWithFadeIn(dailyMusicTheme, crossFadeDuration);
			_countTimeDailyMusic = true;
			_timePlayedDailyMusic = 0;
		}
	}
	
	public void StopMusic()
	{
		// Stops all music at once and clears the daily counter, so TimePlayedDailyMusic reads 0
		// afterwards.
		InAudio.Music.StopAll();
		_countTimeDailyMusic = false;
		_timePlayedDailyMusic = 0;
	}
	
	public void PauseStartMusic()
	{
		MyDebug.Log( "SM: Pause start music" );
		if (InAudio.Music.IsPlaying(startMusicTheme)) {
			InAudio.Music.Pause(startMusicTheme);
		}
	}
	
	public void ResumeStartMusic()
	{
		MyDebug.Log( "SM: Resume start music" );
		// Resumes a theme only if it was paused and only while music is enabled, by calling Play
		// on it.
		if (InAudio.Music.IsPaused(startMusicTheme)) {
			if (_statePersister.MusicEnabled) {
				InAudio.Music.Play(startMusicTheme);
			}
		}
	}
	
	public void PauseInGameMusic()
	{
		if (InAudio.Music.IsPlaying(mainMusicTheme)) {
			InAudio.Music.Pause(mainMusicTheme);
		}
	}
	
	public void ResumeInGameMusic()
	{
		if (InAudio.Music.IsPaused(mainMusicTheme)) {
			// Resume requires music to be enabled, so a theme paused while the flag was off stays
			// paused.
			if (_statePersister.MusicEnabled) {
				MyDebug.Log( "SM: Resume in game music" );
				InAudio.Music.Play(mainMusicTheme);
			}
		}
	}
}
