/*
 * Start records the orientation and the main camera's aspect as a baseline. Each Update compares
 * the live values with it, stores a new value before raising the matching event, so a handler that
 * reads them sees the new state. Each event fires at most once per frame.
 */
using System;
using UnityEngine;

/// <summary>
/// Watches the device orientation and the camera aspect and tells when either changes.
/// </summary>
public class DeviceChange : MonoBehaviour
{
    public event Action<DeviceOrientation> OnOrientationChange;
    public event Action OnCameraAspectChange;

    private DeviceOrientation _orientation;
    private float _aspect;

    void Start()
    {
        _orientation = Input.deviceOrientation;
        _aspect = Camera.main.aspect;
    }

    void Update()
    {
        if (Input.deviceOrientation != _orientation)
        {
            _orientation = Input.deviceOrientation;
            if (OnOrientationChange != null)
            {
                OnOrientationChange(_orientation);
            }
        }

        // Approximately keeps float rounding between two equal aspects from counting as a change.
        if (!Mathf.Approximately(Camera.main.aspect, _aspect))
        {
            _aspect = Camera.main.aspect;
            if (OnCameraAspectChange != null)
            {
                OnCameraAspectChange();
            }
        }
    }
}
