/*
 * Switches clips on the required AudioSource with a fade out and a fade in, driven each frame by
 * fadeState. Fade stores the next clip, volume and loop flag. Update then lowers the volume to
 * FadeOutThreshold, swaps in the stored clip and raises the volume toward the stored level. Play
 * and OnEnable start a fade-in, Stop and OnDisable clear the state, and Awake starts the source at
 * zero volume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class FadingAudioSource : MonoBehaviour
{
	public enum FadeState
	{
		None = 0,
		FadingOut,
		FadingIn,
	}

	public float FadeOutThreshold = 0.05f;
	public float FadeSpeed = 0.05f;

	private AudioSource audioSource;
	private FadeState fadeState = FadeState.None;
	private AudioClip nextClip;
	private bool nextClipLoop;
	private float nextClipVolume;

	public AudioClip Clip
	{
		get { return audioSource.clip; }
	}

	public bool IsPlaying
	{
		get { return audioSource.isPlaying; }
	}

	public bool Loop
	{
		get { return audioSource.loop; }
	}

	public float Volume
	{
		get { return audioSource.volume; }
	}

	public void Fade(AudioClip clip, float volume, bool loop)
	{
		// A null clip or the clip already loaded is ignored, so asking for the current track again
		// does not restart it.
		if(clip == null || clip == audioSource.clip)
		{
			return;
		}

		nextClip = clip;
		nextClipVolume = volume;
		nextClipLoop = loop;

		//If the audio source is disabled, just switch the clip without trying to fade
		if(audioSource.enabled)
		{
			if(IsPlaying)
			{
				fadeState = FadeState.FadingOut;
			}
			else
			{
				FadeToNextClip();
			}
		}
		else
		{
			FadeToNextClip();
		}
	}

	public void Play()
	{
		// Fades toward nextClipVolume, which stays 0 until Fade is first called, so playing before
		// then stays silent.
		fadeState = FadeState.FadingIn;
		audioSource.Play();
	}

	public void Stop()
	{
		audioSource.Stop();
		fadeState = FadeState.None;
	}

	private void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = 0.0f;
	}

	private void FadeToNextClip()
	{
		audioSource.clip = nextClip;
		audioSource.loop = nextClipLoop; 
		fadeState = FadeState.FadingIn;

		if(audioSource.enabled)
		{
			audioSource.Play();
		}
	}

	private void OnDisable()
	{
		audioSource.enabled = false;
		Stop();
	}

	private void OnEnable()
	{
		audioSource.enabled = true;
		Play();
	}

	private void Update()
	{
		if (!audioSource.enabled)
		{
			return;
		}

		if (fadeState == FadeState.FadingOut)
		{
			// At the default values, volume 1 falls to 0.05 in (1 - 0.05) / 0.05 = 19 seconds.
			if (audioSource.volume > FadeOutThreshold)
			{
				audioSource.volume -= FadeSpeed * Time.deltaTime;
			}
			else
			{
				FadeToNextClip();
			}
		}
		else if (fadeState == FadeState.FadingIn)
		{
			if (audioSource.volume < nextClipVolume)
			{
				audioSource.volume += FadeSpeed * Time.deltaTime;
			}
			else
			{
				fadeState = FadeState.None;
			}
		}
	}
}
