/*
 * Schedules and cancels local notifications through the Android LocalNotificationPlugin. Set reads
 * optional values from a Hashtable under the Key constants and passes them to _Set. _Set registers
 * a handler on JalsatoReceiver and asks the plugin to schedule the notification. Cancel removes a
 * notification by its ID. On other platforms both Set and Cancel return false without contacting
 * the plugin.
 */
using System;
using System.Collections;

using UnityEngine;

namespace Jalsato
{
  /**
   * <summary>ローカルプッシュクラス</summary>
   */
  public class LocalNotification
  {
    /**
     * <summary>ローカルプッシュID登録時のキー情報</summary>
     */
    public const string KeyNotifyId = "notifyId";

    /**
     * <summary>ローカルプッシュタイトル登録時のキー情報</summary>
     */
    public const string KeyTitle = "title";

    /**
     * <summary>ローカルプッシュメッセージ登録時のキー情報</summary>
     */
    public const string KeyMessage = "message";

    /**
     * <summary>ローカルプッシュ通知時に表示されるバーのタイトル登録時のキー情報</summary>
     */
    public const string KeyBarTitle = "barTitle";

    /**
     * <summary>ローカルプッシュ時刻のキー情報</summary>
     */
    public const string KeyInterval = "interval";

    /**
     * <summary>ローカルプッシュ通知に紐付けられるパラメータ情報</summary>
     */
    public const string KeyCallbackParam = "callbackParam";

    #region Constructors
    /// <summary>
    /// All members are static; an instance holds no state.
    /// </summary>
    public LocalNotification()
    {
    }
    #endregion

    /**
     * <summary>ローカルプッシュ設定</summary>
     * <param name="parameters">ローカルプッシュに設定する内容</param>
     * <param name="onNotified">通知時のコールバック</param>
     * <returns>処理結果 true/false</returns>
     */
    public static bool Set(Hashtable parameters, Action<string> onNotified)
    {
      GLog.d("Jalsato.LocalNotification#Set");
      switch (Application.platform)
      {
      case RuntimePlatform.Android:
        // Defaults for absent keys: ID 0, interval 0, and empty strings for every text value.
        int notifyId = 0;
        string title = string.Empty;
        string message = string.Empty;
        string barTitle = string.Empty;
        int interval = 0;
        string cbParam = string.Empty;
        if (parameters.ContainsKey(KeyNotifyId))
        {
          // Values are unboxed directly, so notifyId and interval must be stored as int. A long or
          // double under these keys makes the cast throw.
          notifyId = (int)parameters[KeyNotifyId];
        }
        if (parameters.ContainsKey(KeyTitle))
        {
          title = (string)parameters[KeyTitle];
        }
        if (parameters.ContainsKey(KeyMessage))
        {
          message = (string)parameters[KeyMessage];
        }
        if (parameters.ContainsKey(KeyBarTitle))
        {
          barTitle = (string)parameters[KeyBarTitle];
        }
        if (parameters.ContainsKey(KeyInterval))
        {
          interval = (int)parameters[KeyInterval];
        }
        if (parameters.ContainsKey(KeyCallbackParam))
        {
          cbParam = (string)parameters[KeyCallbackParam];
        }
        // Returns the plugin's own true or false result from set.
        return _Set(notifyId, title, message, barTitle, interval, cbParam, onNotified);
      }
      return false;
    }
    /**
     * <summary>ローカルプッシュ設定解除</summary>
     * <param name="notifyId">ローカルプッシュID</param>
     * <returns>処理結果</returns>
     */
    public static bool Cancel(int notifyId)
    {
      GLog.d("Jalsato.LocalNotification#Cancel");
      switch (Application.platform)
      {
      case RuntimePlatform.Android:
        using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LocalNotificationPlugin"))
          using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
        {
          // Returns the plugin's result for cancelling that ID.
          return java.Call<bool>("cancel", notifyId);
        }
      }
      return false;
    }

    #region Private Methods

    private static bool _Set(int notifyId, string title, string message, string barTitle, int interval, string cbParam, Action<string> onNotified)
    {
       using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LocalNotificationPlugin"))
         using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
		 {
 	       JalsatoReceiver receiver = JalsatoReceiver.Receiver;
           // Only a success handler is registered. Its JSON payload is decoded as a string and
           // handed to onNotified, which receives null if the payload is not a JSON string.
           string callback = receiver.AddCallback(
             (json) =>
             {
               string notifiedParam = MiniJSON.JsonDecode(json) as string;
               if (onNotified != null)
               {
                 onNotified(notifiedParam);
               }
             },
             null);

		   // receiver.name and callback are sent so the plugin can route its later answer to the
		   // handler above.
		   return java.Call<bool>("set", receiver.name, callback, notifyId, title, message, barTitle, interval, cbParam);
         }
    }

    #endregion
  }
}
