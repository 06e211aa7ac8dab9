/*
 * Routes result messages from the native side to C# callbacks that the game registered earlier.
 * Registration methods store callbacks under ids from one shared counter and return the id, and
 * the matching On… handler decodes JSON carrying "guid" and "message" to find them. Operation
 * callbacks fire once and are removed; task-event callbacks stay. Dialog callbacks stay until
 * Closed arrives. Push, badge, attribute and dashboard handlers keep a single callback each, which
 * a later Set… call replaces, and OnCapture sends a screen capture to the Android widget plugin as
 * a Bitmap.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JalsatoReceiver : MonoBehaviour
{
	/// <summary>
	/// Slot order for the per-id callback arrays; Max is the array length, so any new outcome must
	/// go before it.
	/// </summary>
	enum Result {
		Success,
		Failure,
		Cancel,
		Max,
	}

	private Action<string>[] _pushCallbacks = new Action<string>[(int)PushResult.Max];
	private const string keyGuid = "guid";
	private const string keyMessage = "message";
	private string _registrationId;


	/// <summary>
	/// One counter serves the operation, task-event and dialog tables, so ids never repeat across
	/// them; the first id issued is "1".
	/// </summary>
	static long _guid = 0;
	static JalsatoReceiver _instance = null;
	static Dictionary<string, Action<string>[]> _receiveTable = new Dictionary<string, Action<string>[]>();
	static Action<string> _requestAttributeCallback = null;
	/// <summary>
	/// Entries here are never removed, so a task-event callback can fire any number of times.
	/// </summary>
	static Hashtable _taskEventTable = new Hashtable();
    
	static Action<int> _badgeCountCallback = null;
	static Action _onDashboardClosed = null;
	/// <summary>
	/// Unlike the other tables this one is per instance, so only the component returned by Receiver
	/// sees dialog callbacks registered through it.
	/// </summary>
	Dictionary<string, Action<string>[]> _dialogReceiveTable = new Dictionary<string, Action<string>[]> ();
    
	enum DialogResult {
		Opened,
		Closed,
		Max
	}

	/// <summary>
	/// Interlocked.Increment makes the read-and-add atomic, so two threads asking at once still get
	/// different ids.
	/// </summary>
	public static long GetGuid() {
		return Interlocked.Increment(ref _guid);
	}

	void Start()
	{
	}

	/// <summary>
	/// Any of the three actions may be null; a null slot is skipped when its outcome arrives, but
	/// the entry is still consumed.
	/// </summary>
	public string AddCallback(Action<string> onSuccess, Action<string> onFailure = null, Action<string> onCancel = null)
	{
		Action<string>[] actionArray = new Action<string>[(int)Result.Max];
		actionArray[(int)Result.Success] = onSuccess;
		actionArray[(int)Result.Failure] = onFailure;
		actionArray[(int)Result.Cancel] = onCancel;

		string guid = GetGuid().ToString();
		_receiveTable.Add(guid, actionArray);
		return guid;
	}

	/// <summary>
	/// Returns true only when both keys hold strings; a value of another JSON type becomes null
	/// through the as cast, so {"guid":"7","message":"ok"} succeeds while {"guid":7,"message":"ok"}
	/// fails.
	/// </summary>
	bool GetGuidAndMessage(string json, out string guid, out string message) {
		guid = null;
		message = null;

		Hashtable data = Jalsato.MiniJSON.JsonDecode(json) as Hashtable;
		if (data != null) {
			if(data.Contains(keyGuid)) {
				guid = data[keyGuid] as string;
				GLog.d(string.Format("guid={0}", guid));
			} else {
				GLog.e("guid is none.");
			}

			if(data.Contains(keyMessage)) {
				message = data[keyMessage] as string;
				GLog.d(string.Format("message={0}", message));
			} else {
				GLog.e("message is none.");
			}
		} else {
			GLog.e("JsonDecode error");
		}
		if (guid != null && message != null) {
			return true;
		}

		return false;
	}
	/// <summary>
	/// The entry is removed after whichever outcome arrives first. With id "4" and no onFailure,
	/// OnFailure for "4" calls nothing yet deletes the entry, so a later OnSuccess for "4" logs
	/// Callback Not Found. If the callback throws, the removal is skipped.
	/// </summary>
	bool ExecCallback(string json, Result type)
	{
		string guid;
		string message;
		if (GetGuidAndMessage(json, out guid, out message)) {

			Action<string>[] actionArray = null;
			if(_receiveTable.TryGetValue(guid, out actionArray)) {
				if (actionArray[(int)type] != null) {
					actionArray[(int)type](message);
				}
				_receiveTable.Remove(guid);

				return true;
			} else {
				GLog.e ("Callback Not Found.");
				GLog.e ("_receiveTable does not have guid=" + guid);
			}
		} else {
			GLog.e ("Guid / Message Not Found.");
		}

		return false;
	}

	// Message Function(Not for USER)
	public void OnSuccess(string json)
	{
		bool result = ExecCallback(json, Result.Success);
		if (!result) {
			GLog.e ("OnSuccess failed.");
		}
	}

	public void OnFailure(string json)
	{
		bool result = ExecCallback(json, Result.Failure);
		if (!result) {
			GLog.e("OnFailure failed.");
		}
	}

	public void OnCancel(string json)
	{
		bool result = ExecCallback(json, Result.Cancel);
		if (!result) {
			GLog.e("OnCancel failed.");
		}
	}

	/// <summary>
	/// First access builds a GameObject kept across scene loads; a component added any other way is
	/// never stored in _instance.
	/// </summary>
	public static JalsatoReceiver Receiver {
		get {
			if (_instance == null) {
				GLog.d("Create JalsatoReceiver");
				GameObject obj = new GameObject("JalsatoReceiver");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<JalsatoReceiver>(); 
				return _instance;
			} else {
				return _instance;
			}
		}
	}

	public void SetRequestAttributeCallback(Action<string> callback) 
	{
		_requestAttributeCallback = callback;
	}

	/// <summary>
	/// The payload is passed through without JSON decoding.
	/// </summary>
	public void OnRequestAttributeReceived(string param) {
		if (_requestAttributeCallback != null) {
			_requestAttributeCallback(param);
		}
	}

	public string AddTaskEventCallback(Action taskEventCallback)
	{
		string guid = GetGuid().ToString();
		_taskEventTable.Add(guid, taskEventCallback);
		return guid;
	}

	/// <summary>
	/// A message string is still required even though only the id is used, and the entry stays for
	/// later events.
	/// </summary>
	public bool OnReceivedTaskEvent(string json) {

		string guid;
		string message;
		if (GetGuidAndMessage(json, out guid, out message)) {
			// The Hashtable indexer returns null for a missing key instead of throwing, which is
			// what lets this check handle unknown ids.
			if(_taskEventTable[guid] != null) {
				(_taskEventTable[guid] as Action)();
				return true;
			} else {
				GLog.e ("Callback Not Found.");
				GLog.e ("_taskEventTable does not have guid=" + guid);
			}
		} else {
			GLog.e ("Guid / Message Not Found.");
		}

		return false;
	}

 	void Awake () {
     	DontDestroyOnLoad (gameObject);
    }
    
    /**
    * Captureされた画像を元に、ウィジェット領域を更新する
    */
    public void OnCapture(string data) {
    	// The data argument is ignored. The captured texture is PNG-encoded so Android's
    	// BitmapFactory can decode it. The using blocks release each Java reference after
    	// setImageWithResize.
    	GLog.d("JalsatoReceiver#OnCapture");
    	// ゲーム側に挟み込まれているコールバックを実行し、画像を受け取る
    	JalsatoUtility.GetInstance().CaptureScreen(image => {
			using (AndroidJavaClass widgetPlugin = new AndroidJavaClass("net.jalsato.asdk.unity.WidgetPlugin")) {
				using (AndroidJavaObject instance = widgetPlugin.CallStatic<AndroidJavaObject>("getInstance")) {

					// Texture2DをバイナリからBitmapオブジェクトに変換する
					byte[] binaryImage = image.EncodeToPNG();
					using (AndroidJavaClass bitmapFactory = new AndroidJavaClass("android.graphics.BitmapFactory")) {
						// Offset 0 with the full length decodes the whole PNG array.
						using (AndroidJavaObject bitmapImage = bitmapFactory.CallStatic<AndroidJavaObject>("decodeByteArray", binaryImage, 0, binaryImage.Length)) {
							instance.Call("setImageWithResize", bitmapImage);
						}
					}
				}
			}
    	});
    }

    public void SetBadgeCountCallback(Action<int> callback) {
        _badgeCountCallback = callback;
    }

    public void OnBadgeCountUpdated(string param) {
        // Parsing runs before the null check, so a non-numeric param throws even when no callback
        // is set; a null param gives 0.
        int badgeCount = Convert.ToInt32(param);
        if (_badgeCountCallback != null) {
            _badgeCountCallback(badgeCount);
        }
    }
    
	public string registrationId
	{
		get { return _registrationId; }
	}


	public void SetPushCallback(
		Action<string> onRegistered,
		Action<string> onMessage,
		Action<string> onError)
	{
		// Replaces all three at once, so any action passed as null clears that slot.
		_pushCallbacks = new Action<string>[(int)PushResult.Max];
		_pushCallbacks[(int)PushResult.Registered] = onRegistered;
		_pushCallbacks[(int)PushResult.Message] = onMessage;
		_pushCallbacks[(int)PushResult.Error] = onError;
	}

	// Message Function(Not for USER)
	enum PushResult {
		Registered,
		Message,
		Error,
		Max
	}

	bool ExecCallback(string json, PushResult type)
	{
		// The payload must be a bare JSON string such as "\"abc\"", which yields abc. There is no
		// id lookup, so these callbacks persist across messages.
		string message = Jalsato.MiniJSON.JsonDecode(json) as string;
		if (message != null && _pushCallbacks != null && _pushCallbacks[(int)type] != null)
		{
			_pushCallbacks[(int)type](message);
			return true;
		}

		return false;
	}

	// Message Function(Not for USER)
	public void OnRegistered(string json)
	{
		_registrationId = Jalsato.MiniJSON.JsonDecode(json) as string;
		bool result = ExecCallback(json, PushResult.Registered);
		if (!result) {
			GLog.e ("OnRegistered failed.");
		}
	}

	public void OnMessage(string json)
	{
		bool result = ExecCallback(json, PushResult.Message);
		if (!result) {
			GLog.e ("OnMessage failed.");
		}
	}

	public void OnError(string json)
	{
		bool result = ExecCallback(json, PushResult.Error);
		if (!result) {
			GLog.e ("OnError failed.");
		}
	}



	public string AddDialogCallback(Action<string> onOpened, Action<string> onClosed)
	{
		Action<string>[] actionArray = new Action<string>[(int)DialogResult.Max];
		actionArray [(int)DialogResult.Opened] = onOpened;
		actionArray [(int)DialogResult.Closed] = onClosed;
		
		string guid = GetGuid ().ToString ();
		_dialogReceiveTable.Add (guid, actionArray);
		return guid;
	}
	
	bool ExecCallback(string json, DialogResult type)
	{
		string guid;
		string message;
		if (GetGuidAndMessage(json, out guid, out message)) {
			
			Action<string>[] actionArray = null;
			if(_dialogReceiveTable.TryGetValue(guid, out actionArray)) {
				// The entry survives Opened, so Opened may fire repeatedly; Closed ends it.
				if (actionArray[(int)type] != null) {
					actionArray[(int)type](message);
				}

				if (type == DialogResult.Closed) {
					_dialogReceiveTable.Remove(guid);
				}
				return true;
			}
		}
		return false;
	}

	public void OnOpened(string json)
	{
		bool result = ExecCallback(json, DialogResult.Opened);
		if (!result) {
			GLog.e ("OnOpened failed");
		}
	}
	
	public void OnClosed(string json)
	{
		bool result = ExecCallback(json, DialogResult.Closed);
		if (!result) {
			GLog.e ("OnClosed failed");
		}
	}

	public void SetDashboardCallback(Action onClosed) {
		_onDashboardClosed = onClosed;
	}

	/// <summary>
	/// The message argument is only received, never used.
	/// </summary>
	public void OnDashboardClosed(string message) {
		GLog.d ("OnDashboardClosed");
		if (_onDashboardClosed != null) {
			_onDashboardClosed ();
		}
	}
}
