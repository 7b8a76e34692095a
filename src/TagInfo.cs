/*
 * Pairs an AndroidGradleTagType with its text in a serializable struct.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public struct TagInfo
{
    public AndroidGradleTagType type;
    public string text;
}
