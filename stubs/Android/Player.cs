/*
 * Stand-in of the Java side's bridge back to the engine, and of the Android bitmap decoder that
 * JalsatoReceiver.OnCapture hands a screen capture to.
 */
using System.Linq;
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		/// <summary>Sends a message to the active game object of that name, as the native side does.</summary>
		public static void UnitySendMessage(string gameObject, string methodName, string message)
		{
			GameObject target = GameObject.Find(gameObject);
			if (target == null)
			{
				Debug.LogError("UnitySendMessage: no object " + gameObject);
				return;
			}
			target.SendMessage(methodName, message);
		}
	}
}

namespace android.graphics
{
	public class Bitmap
	{
		public int width;
		public int height;
	}

	public static class BitmapFactory
	{
		/// <summary>A bitmap of the PNG's size, or null for bytes that are not a PNG.</summary>
		public static Bitmap decodeByteArray(byte[] data, int offset, int length)
		{
			int[] size = Texture2D.PngSize(data.Skip(offset).Take(length).ToArray());
			return size == null ? null : new Bitmap { width = size[0], height = size[1] };
		}
	}
}
