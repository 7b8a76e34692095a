/*
 * Holds a serializable splash entry: a name plus width and height values.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public struct SplashInfo
{
    public string splashName;
    public int width;
    public int height;
}
