/*
 * Shifts a set of UI objects by a fixed offset while a press is held, and snaps them back to
 * positions recorded in Awake on release. If the pointer leaves during a press, they move back; if
 * it re-enters, they move again; releasing ends the press. While interactible is false, every
 * handler does nothing.
 */
using UnityEngine;

public class ButtonObjectsMover : MonoBehaviour 
{

	public GameObject[] objectsToMove;
	public Vector2 offset;
	public bool interactible = true;
	private Vector2[] _defPoses;
	private bool _pressed = false;

	void Awake () 
	{
		FixDefPoses ();
	}

	private void FixDefPoses ()
	{
		_defPoses = new Vector2[objectsToMove.Length];
		for (int i = 0; i < objectsToMove.Length; i++) 
		{
			_defPoses [i] = objectsToMove [i].GetComponent<RectTransform>().anchoredPosition;
		}
	}

	public void OnPointerDown () 
	{
		if (interactible)
			{
				_pressed = true;
				PressObjects ();
			}
	}


	public void OnPointerUp ()
	{
		if (interactible) 
		{
		_pressed = false;
		ReleaseObjects ();
		}
	}

	public void OnPointerEnter ()
	{
		if (!interactible)
			return;
		if (_pressed)
			PressObjects ();
	}

	public void OnPointerExit ()
	{
		if (!interactible)
			return;
		if (_pressed)
			ReleaseObjects ();
	}

	private void PressObjects ()
	{
		for (int i = 0; i < objectsToMove.Length; i++) 
		{
			if (objectsToMove[i] != null)
				objectsToMove [i].GetComponent<RectTransform>().anchoredPosition += offset;
		}
	}

	private void ReleaseObjects ()
	{
		for (int i = 0; i < objectsToMove.Length; i++) 
		{
			if (objectsToMove[i] != null)
				objectsToMove [i].GetComponent<RectTransform>().anchoredPosition = _defPoses[i];
		}
	}
}
