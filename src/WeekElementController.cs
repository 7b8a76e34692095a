/*
 * Marks an element as opened by setting its Image overrideSprite, with an optional win sound. It
 * does this either at once or after a delay, with a scale pop and a particle spawned as a child.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WeekElementController : MonoBehaviour
{
    public GameObject drop;
    public Text dropText;
    public Image selfImage;
    public GameObject particle;

    [Space]
    public Sprite openedPic;

    /// <summary>
    /// Stored because Invoke cannot pass arguments to OpenAndScale.
    /// </summary>
    private bool _withSound = false;
    [Space]
    public float scaleTime = 0.2f;

    public void SwitchToOpened(float delayTime = 0f, bool animated = false, bool withSound = false)
    {
        _withSound = withSound;
        if (animated)
        {
            Invoke("OpenAndScale", delayTime);
        }
        else
        {
            if (_withSound)
                Singleton<Toolbox>.Instance.soundManager.PlayWinScreenSound();
            
            selfImage.overrideSprite = openedPic;
        }
    }

    void OpenAndScale()
    {
        if (_withSound)
            Singleton<Toolbox>.Instance.soundManager.PlayWinScreenSound();
        
        selfImage.overrideSprite = openedPic;
        // Scales to 1.15 over scaleTime, then ScaleBack returns to 1 over scaleTime again; the
        // default 0.2 gives a 0.4 second pop.
        transform.DOScale(1.15f, scaleTime).OnComplete(ScaleBack);

        if (gameObject.activeInHierarchy)
            if (particle != null)
            {
                var part = Instantiate(particle);
                // worldPositionStays false keeps the particle's local layout relative to this
                // element.
                part.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>(), false);
            }
        
    }

    void ScaleBack()
    {
        transform.DOScale(1f, scaleTime);
    }
}
