using System;
using UnityEngine;

#region Classes

/// <summary>
/// LL android application state register.
/// </summary>
public class LLApplicationStateRegister : MonoBehaviour
{
    #region Delegates

    /// <summary>
    /// LLNative Delegate.
    /// </summary>
    /// <param name="isBackgroundEntered">Bool value let us to know, were we wait open or go away from application.</param>
    private delegate void LLNativeDelegate(bool isBackgroundEntered);

    #endregion

    #region Events

    /// <summary>
    /// Listeners get the negation of the flag that LLActivity passes in.
    /// </summary>
    public static event Action<bool> OnApplicationEnteredBackground;

    #endregion

    #region Initialize
    /// <summary>
    /// Start observer app state.
    /// </summary>
    public static void Initialize()
    {
        // Each call adds another subscription, so calling twice delivers every change twice.
        LLActivity.OnChangeVisibleState += ApplicationEnteredBackground;
    }

    #endregion


    #region Private methods

    /// <summary>
    /// Work with events and call our OnApplicationEnteredBackground, if it isn't null.
    /// </summary>
    /// <param name="isBackgroundEntered">Has background been entered?</param>
    [AOT.MonoPInvokeCallback(typeof(LLNativeDelegate))]
    static void ApplicationEnteredBackground(bool isBackgroundEntered)
    {
        // With no listeners the change is dropped, not kept for later subscribers.
        if (OnApplicationEnteredBackground != null)
        {
            isBackgroundEntered = !isBackgroundEntered;
            OnApplicationEnteredBackground(isBackgroundEntered);
        }
    }

    #endregion

}

#endregion
