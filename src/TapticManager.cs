/*
 * Lists the notification kinds and impact strengths used for haptic feedback.
 */
using UnityEngine;

public enum TapticNotification
{
    Success,
    Warning,
    Error
}

public enum TapticImpact
{
    Light,
    Midium,
    Heavy
}
