/*
 * Connects an Animator to a UnityEvent: AnimationComplete relays to the inspector-assigned
 * listeners, and StopAnimation sets the End trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class ProgressElementController : MonoBehaviour
{

    public UnityEvent animationComplete;

    private Animator _anim;

    void Awake()
    {
        _anim = GetComponent<Animator>();
    }

    public void AnimationComplete()
    {
        if (animationComplete != null)
        {
            animationComplete.Invoke();
        }
    }

    public void StopAnimation()
    {
        // Looks up the Animator again when called before Awake has run.
        if (_anim == null)
        {
            _anim = GetComponent<Animator>();
        }
        _anim.SetTrigger("End");
    }
}
