/*
 * Helpers the SDK calls on the game's side. CaptureScreen reads the screen into a texture of the
 * screen's size and hands it to the callback, for the Android widget.
 */
using System;
using UnityEngine;

public class JalsatoUtility
{
	private static JalsatoUtility _instance = new JalsatoUtility();

	private JalsatoUtility() {}

	public static JalsatoUtility GetInstance()
	{
		return _instance;
	}

	public void CaptureScreen(Action<Texture2D> onCaptured)
	{
		Texture2D image = new Texture2D(Screen.width, Screen.height);
		image.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		image.Apply();
		if (onCaptured != null) {
			onCaptured(image);
		}
	}
}
