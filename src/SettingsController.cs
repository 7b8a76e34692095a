using UnityEngine;

/// <summary>
/// The settings panel: its music, sound and haptics toggles (UISwitchedButtonController) show what
/// StatePersister keeps and send the messages that change it; the music follows at once.
/// </summary>
public class SettingsController : MonoBehaviour
{
    public UISwitchedButtonController musicToggle;
    public UISwitchedButtonController soundToggle;
    public UISwitchedButtonController hapticsToggle;

    void Start()
    {
        StatePersister sp = Toolbox.Instance.statePersister;
        musicToggle.IsOn = sp.MusicEnabled;
        soundToggle.IsOn = sp.SoundEnabled;
        hapticsToggle.IsOn = sp.TapticEnabledByUser;
    }

    public void MusicOn()
    {
        Toolbox.Instance.statePersister.MusicEnabled = true;
        Toolbox.Instance.soundManager.PlayMusic();
    }

    public void MusicOff()
    {
        Toolbox.Instance.statePersister.MusicEnabled = false;
        Toolbox.Instance.soundManager.StopMusic();
    }

    public void SoundOn()
    {
        Toolbox.Instance.statePersister.SoundEnabled = true;
    }

    public void SoundOff()
    {
        Toolbox.Instance.statePersister.SoundEnabled = false;
    }

    public void HapticsOn()
    {
        Toolbox.Instance.statePersister.TapticEnabledByUser = true;
    }

    public void HapticsOff()
    {
        Toolbox.Instance.statePersister.TapticEnabledByUser = false;
    }
}
