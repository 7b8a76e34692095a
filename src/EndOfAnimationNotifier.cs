/*
 * Relays an animation-end call by sending a named message to each object in whoToNotify, then
 * invoking onAnimationEnd.
 */
using UnityEngine;

public class EndOfAnimationNotifier : MonoBehaviour
{

    public GameObject[] whoToNotify;

    public string defaultMessage;
    public UnityEngine.Events.UnityEvent onAnimationEnd;

	public void OnAnimationEnd(string mess)
    {
        // Only an empty string falls back to defaultMessage; null is passed on as is.
        if (mess == string.Empty)
        {
            mess = defaultMessage;
        }
        for (int i = 0; i < whoToNotify.Length; i++)
        {
            whoToNotify[i].SendMessage(mess, null, SendMessageOptions.DontRequireReceiver);
        }
        if (onAnimationEnd != null)
        {
            onAnimationEnd.Invoke();
        }
	}
}
