/*
 * Wraps a leaderboard held by the Android-side LeaderboardPlugin behind Unity's ILeaderboard, and
 * offers static helpers to list leaderboards and fetch scores. Every remote call follows the same
 * path: get the plugin singleton through AndroidJavaClass, register a success and a failure
 * handler on JalsatoReceiver.Receiver, and pass the receiver's name plus the returned key to the
 * Java method, which answers later with a JSON string. Success handlers decode that JSON with
 * MiniJSON and turn Hashtables into Leaderboard or Score objects. Instances are built only from
 * such data, since the constructor is private. Instance state such as the score list, the local
 * user's score and the icon texture is filled in by those handlers. On any platform other than
 * Android these methods send nothing and never call their callbacks.
 */
using System;
using System.Collections;
using System.Text;

using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato
{
  /**
   * <summary>ランキング情報クラス</summary>
   */
  public class Leaderboard : ILeaderboard
  {
    /**
     * <summary>ランキング数の最大値</summary>
     */ 
    public const int MaxLeaderboardCount = 65535;

    /**
     * <summary>フォーマットタイプ</summary>
     */
    public enum Format
    {
      /**
       * <summary>指定なし</summary>
       */
      FormatValue = 0,

      /**
       * <summary>時間形式</summary>
       */
      FormatTime = 2,
    }

    /**
     * <summary>ソートタイプ</summary>
     */
    public enum SortOrder
    {
      /**
       * <summary>降順</summary>
       */
      Descending = 0,

      /**
       * <summary>昇順</summary>
       */
      Ascending = 1,
    }

    #region Constructors
    /**
     * <summary>ランキング情報コンストラクタ</summary>
     */
    private Leaderboard()
    {
      // Defaults used when the server data lacks a key: time format, no decimals, ascending sort,
      // and global all-time scope. ConvertFromHashtable overwrites only the keys it finds.
      _format         = Format.FormatTime;
      _formatDecimal  = 0;
      _formatSuffix   = string.Empty;
      _id             = string.Empty;
      _image          = null;
      _isSecret       = false;
      _loading        = false;
      _localUserScore = null;
      _maxRange       = 0;
      _scores         = null;
      _sortOrder      = SortOrder.Ascending;
      _timeScope      = TimeScope.AllTime;
      _title          = string.Empty;
      _userScope      = UserScope.Global;
    }
    #endregion

    #region ILeaderboard Interfaces
    /**
     * <summary>リーダーボードを作成</summary>
     * <returns>作成したリーダーボード</returns>
     */
    [Obsolete]
    public static Leaderboard CreateLeaderboard()
    {
      // Not supported: logs that fact and returns null, so callers must handle a null leaderboard.
      GLog.PrintNotSupported();
      return null;
    }

    /**
     * <summary>フィルタリスト設定</summary>
     * <param name="userIDs">ユーザIDのリスト</param>
     */
    [Obsolete]
    public void SetUserFilter(string[] userIDs)
    {
      // Not supported; the filter is neither stored nor sent to the plugin.
      GLog.PrintNotSupported();
    }

    /**
     * <summary>リーダーボード読込</summary>
     * <param name="startIndex">開始位置番号（0<)</param>
     * <param name="count">件数（0<)</param>
     * <param name="onComplete">コールバック</param>
     */
    public static void LoadLeaderboards(int startIndex, int count, Action<ILeaderboard[]> onComplete)
    {
      // Both bounds are 1-based: startIndex 1 with count 10 asks for the first ten leaderboards. A
      // value of 0 or less ends the call at once with a null result and no plugin request.
      if (startIndex <= 0)
      {
        GLog.e("Invalid argument: startIndex must be larger than 0");
        onComplete(null);
        return;
      }
      if (count <= 0)
      {
        GLog.e("Invalid argument: count must be larger than 0");
        onComplete(null);
        return;
      }

      GLog.d("Jalsato.Leaderboard#LoadLeaderboards");
      switch (Application.platform)
      {
      case RuntimePlatform.Android:
        using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LeaderboardPlugin"))
          using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
        {
          // The success handler expects a JSON array of leaderboard objects. DeserializeList
          // returns null for a non-array, and that null reaches onComplete just like a failure.
          JalsatoReceiver receiver = JalsatoReceiver.Receiver;
          string callback = receiver.AddCallback(
            (json) =>
            {
              Leaderboard[] result = DeserializeList(json);
              if (onComplete != null)
              {
                onComplete(result);
              }
            },
            (json) =>
            {
              if (onComplete != null)
              {
                onComplete(null);
              }
          });
          // receiver.name and callback let the plugin route its asynchronous answer back to the
          // handlers registered just above.
          java.Call("loadLeaderboards", receiver.name, callback, startIndex, count);
        }
        break;
      }
    }

    /**
     * <summary>ユーザのランキング情報更新</summary>
     * <param name="onComplete">コールバック</param>
     */
    public void LoadScores(Action<bool> onComplete)
    {
      GLog.d("Jalsato.Leaderboard#LoadScores");
      switch (Application.platform)
      {
      case RuntimePlatform.Android:
        using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LeaderboardPlugin"))
          using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
        {
          // Marked as loading before the request. Both handlers clear it, so loading stays true
          // only while the plugin has not answered.
          _loading = true;
          JalsatoReceiver receiver = JalsatoReceiver.Receiver;
          string callback = receiver.AddCallback(
            (json) =>
            {
              // Scores are stored and loading is cleared before the second request for the local
              // user's score. onComplete is reported only when that chained request finishes.
              Score[] result = Score.DeserializeList(json);
              _loading = false;
              _scores  = result;
              LoadMyScore(onComplete);
            },
            (json) =>
            {
              _loading = false;
              // A failed request drops any previously loaded scores rather than keeping the old
              // ones.
              _scores  = null;
              if (onComplete != null)
              {
                onComplete(false);
              }
            });
          // Always requests from rank 1 up to MaxLeaderboardCount (65535) entries, using the
          // current userScope and timeScope. GetScopeId and GetPeriodId map these to the plugin's
          // numeric codes.
          java.Call("loadScores", receiver.name, callback, id, GetScopeId(_userScope), GetPeriodId(_timeScope), 1, MaxLeaderboardCount);
        }
        break;
      }
    }

    /**
     * <summary>ユーザのランキング情報更新</summary>
     * <param name="leaderboard">ランキング情報</param>
     * <param name="onComplete">コールバック</param>
     */
    public static void LoadScores(ILeaderboard leaderboard, Action<bool> onComplete)
    {
      // Forwards to the instance method, so leaderboard must not be null, and its own
      // implementation decides what happens.
      leaderboard.LoadScores(onComplete);
    }

    /**
     * <summary>ランキング情報取得処理</summary>
     * <param name="leaderboardId">取得対象ランキングのID</param>
     * <param name="scope">ユーザのスコープ種別</param>
     * <param name="period">集計期間</param>
     * <param name="start">取得開始位置</param>
     * <param name="count">取得件数</param>
     * <param name="onComplete">コールバック</param>
     */
    public static void LoadScores(string leaderboardId, UserScope scope, TimeScope period, int start, int count, Action<IScore[]> onComplete)
    {
      // Same 1-based check as LoadLeaderboards. An invalid start or count returns null through
      // onComplete without contacting the plugin.
      if (start <= 0)
      {
        GLog.e("Invalid argument: start must be larger than 0");
        onComplete(null);
        return;
      }
      if (count <= 0)
      {
        GLog.e("Invalid argument: count must be larger than 0");
        onComplete(null);
        return;
      }

      GLog.d("Jalsato.LoadScores#LoadScores");
      switch (Application.platform)
      {
      case RuntimePlatform.Android:
        using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LeaderboardPlugin"))
          using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
        {
          JalsatoReceiver receiver = JalsatoReceiver.Receiver;
          string callback = receiver.AddCallback(
            (json) =>
            {
              // Unlike the instance LoadScores, results go only to the callback, and no
              // Leaderboard state is changed.
              Score[] scores = Score.DeserializeList(json);
              if (onComplete != null)
              {
                onComplete(scores);
              }
            },
            (json) =>
            {
              if (onComplete != null)
              {
                onComplete(null);
              }
          });
          java.Call("loadScores", receiver.name, callback, leaderboardId, GetScopeId(scope), GetPeriodId(period), start, count);
        }
        break;
      }
    }

    /**
     * <summary>ランキング情報取得処理</summary>
     * <param name="leaderboardId">取得対象ランキングのID</param>
     * <param name="period">集計期間</param>
     * <param name="onComplete">コールバック</param>
     */
    public static void LoadMyScore(string leaderboardId, TimeScope period, Action<IScore> onComplete)
    {
      GLog.d("Jalsato.Leaderboard#LoadScores");
      switch (Application.platform)
      {
      case RuntimePlatform.Android:
        using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LeaderboardPlugin"))
          using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
        {
          JalsatoReceiver receiver = JalsatoReceiver.Receiver;
          string callback = receiver.AddCallback(
            (json) =>
            {
              // The plugin answers with a list, and only its first entry is taken as the user's
              // score. An empty or undecodable list yields null, the same value a failure gives.
              Score[] scores = Score.DeserializeList(json);
              Score userScore = null;
              if (scores != null && scores.Length > 0)
              {
                userScore = scores[0];
              }
              if (onComplete != null)
              {
                onComplete(userScore);
              }
            },
            (json) =>
            {
              if (onComplete != null)
              {
                onComplete(null);
              }
          });
          // Unlike loadScores, this request carries no user scope, only the leaderboard ID and the
          // period code.
          java.Call("loadMyScores", receiver.name, callback, leaderboardId, GetPeriodId(period));
        }
        break;
      }
    }

    /**
     * <summary>自ユーザのランキング情報削除</summary>
     * <param name="onComplete">コールバック</param>
     */
    public void DeleteScore(Action<bool> onComplete)
    {
      GLog.d("Jalsato.Leaderboard#DeleteScore");
      switch (Application.platform)
      {
      case RuntimePlatform.Android:
        using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LeaderboardPlugin"))
          using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
        {
          // The success handler ignores the JSON payload; the outcome is reported only as true or
          // false.
          JalsatoReceiver receiver = JalsatoReceiver.Receiver;
          string callback = receiver.AddCallback(
            (json) =>
            {
              if (onComplete != null)
              {
                onComplete(true);
              }
            },
            (json) =>
            {
              if (onComplete != null)
              {
                onComplete(false);
              }
          });
          // Deletes the local user's score on the leaderboard named by _id. The cached scores and
          // localUserScore are not cleared here, so call LoadScores again to refresh them.
          java.Call("deleteScore", receiver.name, callback, _id);
        }
        break;
      }
    }

    /// <summary>
    /// Loads the icon in two steps: the plugin first answers with a JSON string key for the image,
    /// then GetIcon fetches the bytes for that key synchronously and replaces image.
    /// </summary>
    public void LoadIcon(Action<bool> onComplete)
    {
      GLog.d("Jalsato.Leaederboard#LoadIcon");
      switch (Application.platform)
      {
      case RuntimePlatform.Android:
        using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LeaderboardPlugin"))
          using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
        {
          JalsatoReceiver receiver = JalsatoReceiver.Receiver;
          string callback = receiver.AddCallback(
            (json) =>
            {
              // If the payload is not a JSON string, uuid becomes null and is still handed to
              // GetIcon.
              string uuid = MiniJSON.JsonDecode(json) as string;
              GetIcon(uuid, onComplete);
            },
            (json) =>
            {
              if (onComplete != null)
              {
                onComplete(false);
              }
          });
          java.Call("loadIcon", receiver.name, callback, id);
        }
        break;
      }
    }

    /**
     * <summary>デバッグ用の文字列に変換する</summary>
     * <returns>変換結果</returns>
     */
    public override string ToString()
    {
      // Writes one key=value line per field for debug output; scores, scopes and image are left
      // out.
      StringBuilder s = new StringBuilder(512);
      s.AppendFormat("id={0}\n", id);
      s.AppendFormat("title={0}\n", title);
      s.AppendFormat("format={0}\n", format);
      s.AppendFormat("formatSuffix={0}\n", formatSuffix);
      s.AppendFormat("formatDecimal={0}\n", formatDecimal);
      s.AppendFormat("sortOrder={0}\n", sortOrder);
      return s.ToString();
    }
    #endregion
    #region Properties
    /**
     * <summary>ランキングのグローバルID</summary>
     */
    public string id
    {
      get { return _id; }
      set { _id = value; }
    }

    /**
     * <summary>ユーザのスコープ種別</summary>
     */
    public UserScope userScope
    {
      get { return _userScope; }
      set { _userScope = value; }
    }

    /**
     * <summary>取得範囲</summary>
     */
    [Obsolete]
    public Range range
    {
      get { return _range; }
      set { _range = value; }
    }

    /**
     * <summary>TimeScope</summary>
     */
    public TimeScope timeScope
    {
      get { return _timeScope; }
      set { _timeScope = value; }
    }

    /**
     * <summary>ランキング情報を読込中か</summary>
     */
    public bool loading
    {
      // Read-only. It is set by LoadScores and its handlers, and by ConvertFromHashtable when the
      // data has a loading flag.
      get { return _loading; }
    }

    /**
     * <summary>ローカルユーザのスコア</summary>
     */
    public IScore localUserScore
    {
      // Filled by the chained LoadMyScore after LoadScores. It is null before that, when the user
      // has no score, and after a failure.
      get { return _localUserScore; }
    }

    /**
     * <summary>ランキング数の最大値</summary>
     */
    [Obsolete]
    public uint maxRange
    {
      get { return _maxRange; }
    }

    /**
     * <summary>ユーザのスコア</summary>
     */
    public IScore[] scores
    {
      // Null until LoadScores succeeds, and null again after a failure. Entries can be null where
      // the JSON list held a non-object.
      get { return _scores; }
    }

    /**
     * <summary>ランキングのタイトル</summary>
     */
    public string title
    {
      get { return _title; }
    }

    /**
     * <summary>ランキングスコアのフォーマットタイプ</summary>
     */
    public Format format
    {
      get { return _format; }
    }

    /// <summary>
    /// Suffix text read from the formatSuffix key; an empty string when the key is absent.
    /// </summary>
    public string formatSuffix
    {
      get { return _formatSuffix; }
    }

    /// <summary>
    /// Number of decimals read from the formatDecimal key; 0 when the key is absent.
    /// </summary>
    public int formatDecimal
    {
      get { return _formatDecimal; }
    }

    /// <summary>
    /// Defaults to Ascending unless the data has a sortOrder. A value of 0 maps to Descending and 1
    /// to Ascending.
    /// </summary>
    public SortOrder sortOrder
    {
      get { return _sortOrder; }
    }

    /// <summary>
    /// Backed by _isSecret, which is read from the isSecret key and is false when that key is
    /// absent.
    /// </summary>
    [Obsolete]
    public bool isSecret
    {
      get { return _isSecret; }
    }

    /// <summary>
    /// Icon texture set by LoadIcon and null until a load succeeds. This object owns it and
    /// destroys the previous texture whenever it replaces it.
    /// </summary>
    public Texture2D image
    {
      get { return _image; }
    }
    #endregion

    #region Private Methods
    // アイコン画像を取得する
    private void GetIcon(string uuid, Action<bool> onComplete)
    {
      // Runs synchronously on the caller's thread. The Java getIcon call returns the raw image
      // bytes, or null when there are none.
      using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LeaderboardPlugin"))
        using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
      {
        byte[] bytes = java.Call<byte[]>("getIcon", uuid);
        if (bytes != null)
        {
          // The 4x4 size is only a placeholder. LoadImage resizes the texture to the decoded
          // image, and it returns false if the bytes are not a supported image.
          Texture2D image = new Texture2D(4, 4);
          if (image.LoadImage(bytes))
          {
            // The old texture is destroyed before replacement because Unity textures are not freed
            // by garbage collection alone. A texture that failed to load is destroyed below for
            // the same reason.
            if (_image != null)
            {
              UnityEngine.Object.Destroy(_image);
            }
            _image = image;
            if (onComplete != null)
            {
              onComplete(true);
            }
          }
          else
          {
            UnityEngine.Object.Destroy(image);
            GLog.e("Jalsato.Leaderboard#GetIcon failed.");
            if (onComplete != null)
            {
              onComplete(false);
            }
          }
        }
        else
        {
          GLog.e("Jalsato.Leaderboard#GetIcon failed.");
          if (onComplete != null)
          {
            onComplete(false);
          }
        }
      }
    }

    // ユーザのスコアを取得する
    private void LoadMyScore(Action<bool> callback)
    {
      // Second step of the instance LoadScores: asks for the local user's score with the current
      // id and timeScope and stores the first entry as localUserScore. It then calls callback with
      // true, even when no score was found.
      using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LeaderboardPlugin"))
        using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
      {
        JalsatoReceiver receiver = JalsatoReceiver.Receiver;
        string key = receiver.AddCallback(
          (json) =>
          {
            Score[] scores = Score.DeserializeList(json);
            if (scores != null && scores.Length > 0)
            {
              _localUserScore = scores[0];
            }
            else
            {
              _localUserScore = null;
            }
            if (callback != null)
            {
              callback(true);
            }
          },
          (json) =>
          {
            _localUserScore = null;
            if (callback != null)
            {
              callback(false);
            }
        });
        java.Call("loadMyScores", receiver.name, key, id, GetPeriodId(_timeScope));
      }
    }

    // Hashtableからランキング情報に変換する
    private static Leaderboard ConvertFromHashtable(Hashtable table)
    {
      // Starts from the constructor defaults and then overrides only the keys present. A value of
      // the wrong JSON type makes its cast throw InvalidCastException.
      Leaderboard ret = new Leaderboard();
      if (table.ContainsKey("loading"))
      {
        ret._loading = (bool)table["loading"];
      }
      if (table.ContainsKey("id"))
      {
        ret._id = (string)table["id"];
      }
      // Scopes are not part of the data and are reset to global and all-time; scores always start
      // empty.
      ret.userScope = UserScope.Global;
      ret.timeScope = TimeScope.AllTime;
      ret._scores   = null;
      if (table.ContainsKey("title")) 
      {
        ret._title = (string)table["title"];
      }
      if (table.ContainsKey("format"))
      {
        // Numbers are unboxed as double before narrowing, so a format of 2 maps to FormatTime and
        // 0 to FormatValue. Other numbers give an unnamed Format value.
        int format = (int)(double)table["format"];
        ret._format = (Leaderboard.Format)format;
      }
      if (table.ContainsKey("formatDecimal"))
      {
        ret._formatDecimal = (int)(double)table["formatDecimal"];
      }
      if (table.ContainsKey("formatSuffix"))
      {
        ret._formatSuffix = (string)(table["formatSuffix"]);
      }
      if (table.ContainsKey("sortOrder"))
      {
        int order = (int)(double)table["sortOrder"];
        ret._sortOrder = (Leaderboard.SortOrder)order;
      }
      if (table.ContainsKey("isSecret"))
      {
        ret._isSecret = (bool)table["isSecret"];
      }
      return ret;
    }

    /// <summary>
    /// Decodes a single leaderboard object, and returns null if the JSON top level is not an
    /// object.
    /// </summary>
    private static Leaderboard Deserialize(string json)
    {
      if (MiniJSON.JsonDecode(json) is Hashtable)
      {
        Hashtable  table = (Hashtable)MiniJSON.JsonDecode(json);
        Leaderboard lb    = ConvertFromHashtable(table);
        return lb;
      }
      return null;
    }

    private static Leaderboard[] DeserializeList(string json)
    {
      // The top level must be a JSON array; otherwise the error is logged and null is returned.
      ArrayList  lbList = MiniJSON.JsonDecode(json) as ArrayList;
      if (lbList == null)
      {
        GLog.e("Invalid json string.");
        return null;
      }
      Leaderboard[] array = new Leaderboard[lbList.Count];
      int index = 0;
      foreach (object table in lbList)
      {
        // A non-object entry leaves a null slot, so array positions match the JSON list. For
        // example, [{...}, 5] gives a two-element array whose second element is null.
        if (table is Hashtable)
        {
          array[index] = ConvertFromHashtable((Hashtable)table);
        }
        else
        {
          GLog.e("Invalid json string.");
          array[index] = null;
        }
        ++index;
      }
      return array;
    }

    /// <summary>
    /// Plugin scope codes: FriendsOnly gives 1, Global gives 2, and any other scope gives 0.
    /// </summary>
    private static int GetScopeId(UserScope scope)
    {
      switch (scope)
      {
      case UserScope.FriendsOnly:
        return 1;
      case UserScope.Global:
        return 2;
      }
      return 0;
    }

    /// <summary>
    /// Plugin period codes: Today gives 0, Week gives 1, and AllTime or any unlisted value gives 2.
    /// </summary>
    private static int GetPeriodId(TimeScope period)
    {
      switch (period)
      {
      case TimeScope.Today:
        return 0;
      case TimeScope.Week:
        return 1;
      case TimeScope.AllTime:
      default:
        return 2;
      }
    }
    #endregion

    #region Private Properties
    /// <summary>
    /// Backing fields, which most read-only properties return directly. They are written by the
    /// constructor, the public setters, ConvertFromHashtable and the asynchronous handlers above.
    /// </summary>
    private bool              _loading;
    private string            _id;
    private UserScope         _userScope;
    private Range             _range;
    private TimeScope         _timeScope;
    private IScore            _localUserScore;
    private uint              _maxRange;
    private IScore[]          _scores;
    private string            _title;
    private Texture2D         _image;
    private Format            _format;
    private int               _formatDecimal;
    private string            _formatSuffix;
    private SortOrder         _sortOrder;
    private bool              _isSecret;
    #endregion
  }
}
