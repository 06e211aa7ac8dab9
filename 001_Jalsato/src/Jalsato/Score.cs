/*
 * Holds one leaderboard score and reports new scores through the Android LeaderboardPlugin. A
 * score built in code carries only a leaderboard ID and value, for use with ReportScore. Scores
 * from the server come from DeserializeList, which Leaderboard also uses. It turns a JSON array of
 * objects into Score instances with rank, user ID and formatted value.
 */
using System;
using System.Collections;
using System.Text;

using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato
{
  /**
   * <summary>スコア</summary>
   */
  public class Score : IScore
  {
    /**
     * <summary>スコア数の最大値</summary>
     */
    public const int MaxScoreCount = 65535;

    #region Constructors
    /**
     * <summary>スコアのコンストラクタ</summary>
     */
    public Score()
    {
      // Rank 0 and a null user ID and formatted value mark a score not yet filled from server
      // data. date is set to the creation time in UTC, and nothing here replaces it.
      _leaderboardID  = string.Empty;
      _value          = 0L;
      _formattedValue = null;
      _userID         = null;
      _rank           = 0;
      _date           = DateTime.UtcNow; 
    }

    /**
     * <summary>スコアのコンストラクタ</summary>
     * <param name="leaderboardId">ランキングID</param>
     * <param name="value">スコア値</param>
     */
    public Score(string leaderboardId, long value)
    {
      _leaderboardID  = leaderboardId;
      _value          = value;
      _formattedValue = null;
      _userID         = null;
      _rank           = 0;
      _date           = DateTime.UtcNow;
    }
    #endregion

    /**
     * <returns>変換結果</returns>
     */
    public override string ToString()
    {
      StringBuilder s = new StringBuilder(256);
      s.AppendFormat("leaderboardID={0}\n", leaderboardID);
      s.AppendFormat("value={0}\n",         value);
      s.AppendFormat("formattedValue={0}\n",formattedValue);
      s.AppendFormat("userID={0}\n",        userID);
      s.AppendFormat("rank={0}\n",          rank);
      return s.ToString();
    }

    /// <summary>
    /// Sends leaderboardID and value to the plugin's createScore. On other platforms nothing is
    /// sent and onComplete is never called.
    /// </summary>
    public void ReportScore(Action<bool> onComplete)
    {
      GLog.d("Jalsato.Score#ReportScore");
      switch (Application.platform)
      {
      case RuntimePlatform.Android:
        using (AndroidJavaClass  cls  = new AndroidJavaClass("net.jalsato.asdk.unity.LeaderboardPlugin"))
          using (AndroidJavaObject java = cls.CallStatic<AndroidJavaObject>("getInstance"))
        {
          JalsatoReceiver receiver = JalsatoReceiver.Receiver;
          string callback = receiver.AddCallback(
            (result) =>
            {
              if (onComplete != null)
              {
                onComplete(true);
              }
            },
            (json) =>
            {
              // The failure payload is decoded as a JSON string and logged as a warning before
              // false is reported.
              string error = MiniJSON.JsonDecode(json) as string;
              GLog.w(error);
              if (onComplete != null)
              {
                onComplete(false);
              }
          });
          java.Call("createScore", receiver.name, callback, leaderboardID, value);
        }
        break;
      }
    }
    #region Properties
    /**
     * <summary>ランキングのグローバルID</summary>
     */
    public string leaderboardID
    {
      get { return _leaderboardID; }
      set { _leaderboardID = value; }
    }

    /**
     * <summary>スコア値</summary>
     */
    public long value
    {
      get { return _value; }
      set { _value = value; }
    }

    /**
     * <summary>最高スコアの更新日時</summary>
     */
    [Obsolete]
    public DateTime date
    {
      get { return _date; }
    }

    /**
     * <summary>フォーマットされたスコア値</summary>
     */
    public string formattedValue
    {
      get { return _formattedValue; }
    }

    /**
     * <summary>ユーザのID</summary>
     */
    public string userID
    {
      get { return _userID; }
    }

    /**
     * <summary>順位</summary>
     */
    public int rank
    {
      get { return _rank; }
    }
    #endregion

    #region Destructor
    /// <summary>
    /// Empty finalizer that releases nothing.
    /// </summary>
    ~Score()
    {
    }
    #endregion

    #region Private Methods
    /**
     * <summary>Hashtableからスコアに変換する</summary>
     * <param name="table">内容</param>
     * <returns>Scoreクラスオブジェクト</returns>
     */
    private static Score ConvertFromHashtable(Hashtable table)
    {
      // Starts from the default constructor and overrides only the keys present. Key names must
      // match exactly, for example formattedvalue in lower case and userId, or the field keeps its
      // default.
      Score ret = new Score();
      if (table.ContainsKey("leaderboardID"))
      {
        ret._leaderboardID = (string)table["leaderboardID"];
      }
      if (table.ContainsKey("value"))
      {
        // Numbers are unboxed as double and then narrowed, so 1234.0 becomes value 1234. rank is
        // narrowed to int the same way.
        ret._value = (long)(double)(table["value"]);
      }
      if (table.ContainsKey("formattedvalue"))
      {
        ret._formattedValue = (string)(table["formattedvalue"]);
      }
      if (table.ContainsKey("userId"))
      {
        ret._userID = (string)(table["userId"]);
      }
      if (table.ContainsKey("rank"))
      {
        ret._rank = (int)(double)(table["rank"]);
      }
      return ret;
    }

    /**
     * <summary>JsonからScoreクラスオブジェクトの配列に変換する</summary>
     * <param name="json">内容（スコア一覧）</param>
     * <returns>Scoreクラスオブジェクトの配列</returns>
     */
    public static Score[] DeserializeList(string json)
    {
      // Returns null when the top level is not a JSON array. Otherwise it returns an array of the
      // same length, with null in each slot whose element was not an object.
      ArrayList  itemlist = MiniJSON.JsonDecode(json) as ArrayList;
      if (itemlist != null)
      {
        Score[]    array    = new Score[itemlist.Count];
        int          index    = 0;
        foreach (object table in itemlist)
        {
          Hashtable  item     = table as Hashtable;
          if (item != null)
          {
            array[index] = ConvertFromHashtable(item);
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
      else
      {
        GLog.e("Invalid json string.");
        return null;
      }
    }
    #endregion

    #region Private Properties
    /// <summary>
    /// Backing fields. All except leaderboardID and value are read-only from outside and are set
    /// only by the constructors and ConvertFromHashtable.
    /// </summary>
    private string     _leaderboardID;
    private long       _value;
    private DateTime   _date;
    private string     _formattedValue;
    private string     _userID;
    private int        _rank;
    #endregion
  }
}
