/*
 * Forwards ad-tracking calls to a Java plugin singleton on Android. Every public method first logs
 * its own name. Then, only when running on Android, it loads the plugin class, fetches the
 * instance through the static getter and invokes one Java method with the arguments. On any other
 * platform a call does nothing beyond that log line, and SetConfig only warns that it is an iOS
 * API. No state is kept between calls, so they may be made in any order.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace Jalsato
{
	public class AdsTracking
	{
		#region iOS
		public enum IOSDeviceId
		{
			All,
			MacAddress,
			UDID,
			UUID,
			OpenUDID,
		}

		/// <summary>
		/// DllImport of "__Internal" binds these declarations to native functions linked statically
		/// into the iOS player rather than to a separate library.
		/// </summary>
		[DllImport("__Internal")]
		private static extern void grAdTracking_SetConfig_(IOSDeviceId deviceId, bool isHash);

		[DllImport("__Internal")]
		private static extern void grAdTracking_Track_(string urlScheme, string accessCode);

		[DllImport("__Internal")]
		private static extern void grAdTracking_Event_(string accessCode, string actionKey, string memberId);

		[DllImport("__Internal")]
		private static extern void grAdTracking_AddCourse_(string accessCode, string courseCode, string memberId);

		[DllImport("__Internal")]
		private static extern void grAdTracking_ChangeCourse_(string accessCode, string courseCode, string memberId);

		[DllImport("__Internal")]
		private static extern void grAdTracking_RemoveCourse_(string accessCode, string courseCode, string memberId);
		#endregion

		#region Android
		/// <summary>
		/// These values cross to Java as their int codes, so renumbering them changes what the
		/// plugin receives.
		/// </summary>
		public enum DialogType
		{
			Button	 = 0, //!< Button
			CheckBox = 1, //!< CheckBox
		}

		/// <summary>
		/// Java class looked up afresh by every Android call below.
		/// </summary>
		private const string JAVA_CLASS = "net.jalsato.asdk.unity.ad.AdsTrackingPlugin";
		/// <summary>
		/// Name of the static Java method that returns the plugin instance.
		/// </summary>
		private const string GET_INSTANCE = "getInstance";
		#endregion


		public static void SetConfig(IOSDeviceId deviceId, bool isHash)
		{
			GLog.d("Jalsato.AdsTracking.SetConfig");

			// Logs a warning and returns, so nothing is forwarded on any platform.
			GLog.PrintOnlyIOS();
		}

		public static void Track(string appId, string accessCode)
		{
			GLog.d("Jalsato.AdsTracking.Track");

			// The platform check keeps the JNI calls out of the editor and other players, where
			// AndroidJavaClass has no Java runtime to reach.
			if (Application.platform == RuntimePlatform.Android)
			{
				// Both using blocks release their JNI references right after the single call, so
				// nothing is cached and each call repeats the class lookup and getInstance.
				using (AndroidJavaClass ajc = new AndroidJavaClass(JAVA_CLASS))
				{
					using (AndroidJavaObject ajo = ajc.CallStatic<AndroidJavaObject>(GET_INSTANCE))
					{
						ajo.Call("track");
					}
				}
			}
		}

		public static void SetupPermission(DialogType dialogType)
		{
			GLog.d("Jalsato.AdsTracking.SetupPermission");

			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass ajc = new AndroidJavaClass(JAVA_CLASS))
				{
					using (AndroidJavaObject ajo = ajc.CallStatic<AndroidJavaObject>(GET_INSTANCE))
					{
						// The enum is cast to int for the Java call, e.g. CheckBox arrives as 1
						// and Button as 0.
						ajo.Call("setupPermission", (int)dialogType);
					}
				}
			}
		}

		public static void RepairPermission(DialogType dialogType)
		{
			GLog.d("Jalsato.AdsTracking.RepairPermission");

			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass ajc = new AndroidJavaClass(JAVA_CLASS))
				{
					using (AndroidJavaObject ajo = ajc.CallStatic<AndroidJavaObject>(GET_INSTANCE))
					{
						// Same pattern as SetupPermission, differing only in the Java method name.
						ajo.Call("repairPermission", (int)dialogType);
					}
				}
			}
		}

		public static void Event(string accessCode, string eventCode, string memberId)
		{
			GLog.d("Jalsato.AdsTracking.Event");

			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass ajc = new AndroidJavaClass(JAVA_CLASS))
				{
					using (AndroidJavaObject ajo = ajc.CallStatic<AndroidJavaObject>(GET_INSTANCE))
					{
						ajo.Call("event", eventCode, memberId);
					}
				}
			}
		}

		public static void AddCourse(string accessCode, string courseCode, string memberId)
		{
			GLog.d("Jalsato.AdsTracking.AddCourse");

			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass ajc = new AndroidJavaClass(JAVA_CLASS))
				{
					using (AndroidJavaObject ajo = ajc.CallStatic<AndroidJavaObject>(GET_INSTANCE))
					{
						ajo.Call("addCourse", courseCode, memberId);
					}
				}
			}
		}

		public static void ChangeCourse(string accessCode, string courseCode, string memberId)
		{
			GLog.d("Jalsato.AdsTracking.ChangeCourse");

			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass ajc = new AndroidJavaClass(JAVA_CLASS))
				{
					using (AndroidJavaObject ajo = ajc.CallStatic<AndroidJavaObject>(GET_INSTANCE))
					{
						ajo.Call("changeCourse", courseCode, memberId);
					}
				}
			}
		}

		public static void RemoveCourse(string accessCode, string courseCode, string memberId)
		{
			GLog.d("Jalsato.AdsTracking.RemoveCourse");

			if (Application.platform == RuntimePlatform.Android)
			{
				using (AndroidJavaClass ajc = new AndroidJavaClass(JAVA_CLASS))
				{
					using (AndroidJavaObject ajo = ajc.CallStatic<AndroidJavaObject>(GET_INSTANCE))
					{
						ajo.Call("removeCourse", courseCode, memberId);
					}
				}
			}
		}
	}
}
