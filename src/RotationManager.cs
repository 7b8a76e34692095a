/*
 * Fits an orthographic main camera to a reference background sprite whenever the screen switches
 * between portrait and landscape, using either device orientation or camera aspect as the signal.
 * Awake picks the mode, subscribes to the matching event of the DeviceChange component on the same
 * object and applies the layout once, and OnDestroy removes that same subscription. Each change
 * resizes the camera, may shift it, and swaps the two canvases. It then notifies the reposition
 * targets and the UnityEvent, skipping the Awake call unless notifyOthersAtStart is set.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(DeviceChange))]
public class RotationManager : MonoBehaviour
{
	public enum HowToCheck
	{
		ByResolution,
		ByOrientation,
		ByAuto
	}
	
	public HowToCheck howToCheck = HowToCheck.ByAuto;
	public Sprite referenceBackgroundImage;
	public float refBackMult = 1;
	public float cameraYOffset;
	public bool moveCameraUpper = true;

	public GameObject[] repositionTargets;
	public string repositionMessage;

	public bool notifyOthersAtStart;

	[Header("Notify by event")]
	public UnityEvent onRotateNow;
	
	[Header("Canvas")]
	public GameObject portraitCanvas;
	public GameObject landscapeCanvas;
	private DeviceChange _dc;

	private bool _wasFirstStart;
	private Vector2 _imgSize;
	private Camera _mainCamera;
	
	private void Awake()
	{
		// ByAuto is never kept: it becomes ByResolution before the switch, so every later switch
		// sees only the two concrete modes.
		if (howToCheck == HowToCheck.ByAuto)
		{
			howToCheck = HowToCheck.ByResolution;
		}
		_dc = GetComponent<DeviceChange>();
		_wasFirstStart = false;
		PrepareImgSize();
		switch (howToCheck)
		{
			case HowToCheck.ByOrientation:
				PrepareOrientationChangeHandler();
				DeviceOrientationChanged(Input.deviceOrientation);
				break;
			case HowToCheck.ByResolution:
				PrepareResolutionChangeHandler();
				DeviceCameraAspectChanged();
				break;
		}	
	}

	private void OnDestroy()
	{
		switch (howToCheck)
		{
			case HowToCheck.ByOrientation:
				RemoveOrientationChangeHandler();
				break;
			case HowToCheck.ByResolution:
				RemoveResolutionChangeHandler();
				break;
		}
	}

	private void PrepareOrientationChangeHandler()
	{
		_dc.OnOrientationChange += DeviceOrientationChanged;
	}

	private void RemoveOrientationChangeHandler()
	{
		_dc.OnOrientationChange -= DeviceOrientationChanged;
	}

	private void PrepareResolutionChangeHandler()
	{
		_dc.OnCameraAspectChange += DeviceCameraAspectChanged;
	}

	private void RemoveResolutionChangeHandler()
	{
		_dc.OnCameraAspectChange -= DeviceCameraAspectChanged;
	}

	private void PrepareImgSize()
	{
		// Cached once, since later calls skip while the width is non-zero. The size is in pixels:
		// a sprite 10 units wide at 100 pixels per unit with refBackMult 1 gives 1000.
		if (_imgSize.x == 0 && referenceBackgroundImage != null) {
			_imgSize = new Vector2( referenceBackgroundImage.bounds.size.x * refBackMult * referenceBackgroundImage.pixelsPerUnit,
				referenceBackgroundImage.bounds.size.y * refBackMult * referenceBackgroundImage.pixelsPerUnit);
		}
	}
	
	private void DeviceOrientationChanged(DeviceOrientation orientation) {
		switch (orientation) {
			case DeviceOrientation.LandscapeLeft:
			case DeviceOrientation.LandscapeRight:
				ChangeCameraToLanscape();
				break;
			case DeviceOrientation.Portrait:
			case DeviceOrientation.PortraitUpsideDown:
				ChangeCameraToPortrait();
				break;
			default:
				// Orientations that are neither landscape nor portrait, such as face-up or
				// unknown, fall back to the aspect, and an aspect of exactly 1 counts as portrait.
				if(Camera.main.aspect > 1) {
					ChangeCameraToLanscape();
				} else {
					ChangeCameraToPortrait();
				}
				break;
		}
		// With notifyOthersAtStart off, the first call (the one from Awake) only marks the start,
		// and every later call notifies.
		if (notifyOthersAtStart) 
		{
			NotifyOthers();
		}else if(_wasFirstStart)
		{
			NotifyOthers();
		}	
		_wasFirstStart = true;
	}

	private void DeviceCameraAspectChanged()
	{
		if (_mainCamera == null)
		{
			_mainCamera = Camera.main;
		}
		
		if(_mainCamera.aspect > 1) {
			ChangeCameraToLanscape();
		} else {
			ChangeCameraToPortrait();
		}
		
		if (notifyOthersAtStart) 
		{
			NotifyOthers();
		}else if(_wasFirstStart)
		{
			NotifyOthers();
		}	
		
		_wasFirstStart = true;
	}

	private void MoveCamera() {
		if(moveCameraUpper) {
			Camera.main.transform.position = new Vector3(0, cameraYOffset, Camera.main.transform.position.z);
		}
	}
	
	private void MoveCameraBack() {
		if(moveCameraUpper) {
			Camera.main.transform.position = new Vector3(0, 0, Camera.main.transform.position.z);
		}
	}
	
	public void ChangeCameraToLanscape() {
		PrepareImgSize();
		if(referenceBackgroundImage != null) {
			// The half-height is half the image width divided by the aspect, so the full width
			// fits horizontally: 1000 px at aspect 2 and 100 pixels per unit gives 2.5.
			Camera.main.orthographicSize = _imgSize.x / Camera.main.aspect / 2 / referenceBackgroundImage.pixelsPerUnit;
			MoveCamera();
			UpdateCanvasToLandscape();
		}
	}
	
	public void ChangeCameraToPortrait() {
		PrepareImgSize();
		if (referenceBackgroundImage != null) {
			// The half-height equals half the image height, so the full height fits vertically:
			// 1600 px at 100 pixels per unit gives 8.
			Camera.main.orthographicSize = _imgSize.y / 2 / referenceBackgroundImage.pixelsPerUnit;
			MoveCameraBack();
			UpdateCanvasToPortrait();
		}
	}
    
	public void NotifyOthers()
	{
		for (int i = 0; i < repositionTargets.Length; i++)
		{ 	
			// Null and inactive targets are skipped, and the event still fires when the array is
			// empty.
			if(repositionTargets[i] != null && repositionTargets[i].activeInHierarchy)
			{
				repositionTargets[i].SendMessage(repositionMessage);
			}
		}
		onRotateNow.Invoke();
	}
	
	private void UpdateCanvasToPortrait()
	{
		if(portraitCanvas != null && landscapeCanvas != null)
		{
			// Both canvases must be assigned, otherwise neither is touched.
			landscapeCanvas.SetActive(false);
			portraitCanvas.SetActive(true);
		}
	
	}
	
	private void UpdateCanvasToLandscape()
	{
		if(portraitCanvas != null && landscapeCanvas != null)
		{
			portraitCanvas.SetActive(false);
			landscapeCanvas.SetActive(true);
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// On resume only, the configured check runs again, which applies the layout and notifies
		// under the same first-start rule.
		if (!pauseStatus)
		{
			UpdateRotationNow();
		}
	}

	private void UpdateRotationNow()
	{
		switch (howToCheck)
		{
			case HowToCheck.ByOrientation:
				DeviceOrientationChanged(Input.deviceOrientation);
				break;
			case HowToCheck.ByResolution:
				DeviceCameraAspectChanged();
				break;
		}
	}
}
