/*
 * Draws a smoothed frame time and FPS in the top-left corner and persists across scene loads
 * through DontDestroyOnLoad.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	float deltaTime = 0.0f;

	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
	}

	void Update ()
	{
		// This is a moving average that moves 10% toward each new frame. For example, 0.020 with a
		// 0.030 frame becomes 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI ()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		// Integer division gives a font and label height of 2% of the screen height. For example,
		// h = 1080 gives 21.
		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
