/*
 * Bridges a Unity scene to the Noah singleton: it sets debug and SSL flags on Awake, connects once
 * started or resumed, suspends and closes on pause and destroy, and receives result callbacks as
 * JSON strings. Each callback decodes its string into a Hashtable, reads the "result" entry as an
 * integer and sorts it with Noah.ConvertResultState. Only OnConnect and OnCommit change state.
 * OnConnect marks the handler connected and sets the GUID after a completed connection. OnCommit
 * retries failed commits using the static retry_count, which resuming the app also clears.
 */
using UnityEngine;
using System;
using System.Collections;
using NoahUnity;

public class NoahHandler : MonoBehaviour, NoahHandlerInterface {
	/// <summary>
	/// Read only in Awake, so a change takes effect only if it is made before this component wakes.
	/// </summary>
	public static bool noahDebug = false;

    public static string app_name = "Jack";

    public static string consumer_key = "YOUR_CONSUMER_KEY";
    public static string secret_key = "YOUR_SECRET_KEY";
    public static string action_id = "YOUR_ACTION_ID";
	
	/// <summary>
	/// Cleared in Awake and set by OnConnect after any callback whose string decodes, whatever its
	/// result code.
	/// </summary>
	public static bool connected = false;

	/// <summary>
	/// Assigned in Awake, so if there are several instances, the one that woke last is kept.
	/// </summary>
	public static NoahHandler Instance;

	/// <summary>
	/// Counts commit retries in OnCommit. It is static, so every instance shares it; it is reset on
	/// resume, by a completed or full result, and once three retries are used up.
	/// </summary>
	private static int retry_count;

	
	/// <summary>
	/// Skips the call while a connection attempt is still running, so Start and each resume cannot
	/// stack overlapping connects.
	/// </summary>
	private void Connect()
	{
		if (Noah.Instance.IsConnecting () == false) {
			Noah.Instance.Connect (consumer_key, secret_key, action_id);
		}
	}

	public void Awake () {
		Instance = this;
		// Disabling the component here makes Unity hold back Start, and with it the first Connect,
		// until something enables the component again.
		enabled = false;
		connected = false;
		
		// Both flags are set before any Connect, since Awake runs ahead of Start.
		Noah.Instance.SetDebugMode (noahDebug);
		Noah.Instance.SetSSLConnectFlag (true);
	}

	public void Start () {
		Connect ();
	}

	public void OnApplicationPause(bool flag) {
		// On pause the banner is closed before suspending; on return the order is Resume, then
		// counter reset, then Connect.
		if (flag == true) {
	    	Noah.Instance.CloseBanner ();
	        Noah.Instance.Suspend ();
		} else {
	        Noah.Instance.Resume ();
			
			//retry_countがなくなると、ずっと出ないままになるので...
			retry_count = 0;
	        Connect ();
		}        
	}

    public void OnDestroy() {
        // Suspends before closing: the same order as on pause, followed by the final Close.
        Noah.Instance.Suspend();
        Noah.Instance.Close();
    }
    
	/// <summary>
	/// 15分間隔で通知で飛んでくるハンドル
	/// 特に何もする必要はないので、何も書かない
	/// </summary>
	public void On15minutes() {
	}

	/// <summary>
	/// 成果コミット完了時に飛んでくる通知
	/// </summary>
	public void OnCommit(string arg) {
		// A string that does not decode to a JSON object gives null, and the callback does
		// nothing. A missing "result" key throws at ToString, and a non-integer value throws in
		// Int32.Parse.
		Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {            
	        return;
	    }
	    string result_code     = result ["result"].ToString();
		switch(Noah.ConvertResultState(Int32.Parse(result_code))) {
			case Noah.ResultState.Offline:    // オフライン    (Result Code:3)
			case Noah.ResultState.Failed:     // リクエスト失敗(Result Code:5)
				// Worked trace: on three failures in a row, retry_count goes 1, 2, 3 and a new
				// Commit is sent each time. The fourth failure finds 3, sends nothing and resets
				// the count to 0, so the next failure starts a fresh round of three.
				if (retry_count < 3){
					Noah.Instance.Commit(action_id);
					retry_count++;
				}else{
					retry_count = 0;
				}
			break;
			// Both a completed and a full result clear the counter, so later failures get the full
			// three retries again.
			case Noah.ResultState.Complete:    // リクエスト完了(Result Code:4)
			retry_count = 0;
            break;
            case Noah.ResultState.Full:       // 満杯(キューもしくはキャッシュ) (Result Code:0)
				retry_count = 0;
            break;
			
			default:
			break;
		}   		
	}

	/// <summary>
	/// 初期化・接続失敗
	/// </summary>
	public void OnConnect(string arg) {
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if(result == null) {
	        return;
	    }
	    string result_code     = result ["result"].ToString();
	
	    switch(Noah.ConvertResultState(Int32.Parse(result_code))) {
			case Noah.ResultState.Offline:                 //オフライン(Result Code:3)
			break;
			case Noah.ResultState.Failed:                  // リクエスト失敗(Result Code:5)
			break;
			case Noah.ResultState.Complete:                // リクエスト完了(Result Code:4)
				// The GUID comes from the saved "account_id" preference, or an empty string when
				// none is stored.
				Noah.Instance.SetGUID(PlayerPrefs.GetString("account_id", string.Empty));       // インストール時に SetGUID
			
				break;
			
			default:
			break;
		}       
		// Also reached for offline and failed results, so connected means a callback arrived, not
		// that the connection succeeded.
		connected = true;
	}

	/// <summary>
	/// 成果物削除完了
	/// </summary>
	public void OnDelete(string arg) {
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {
	        return;
	    }
	    string result_code     = result ["result"].ToString();
	    // As in the later handlers, every branch only breaks. Beyond the decode and the exceptions
	    // from ToString or Int32.Parse, the outcome has no effect.
	    switch(Noah.ConvertResultState(Int32.Parse(result_code))) {
			case Noah.ResultState.Offline:     // オフライン    (Result Code:3)            
				break;
			case Noah.ResultState.Failed:      // リクエスト失敗(Result Code:5)    
				break;
			case Noah.ResultState.Complete:    // リクエスト完了(Result Code:4)
				break;
			default:
				break;
	    }  
	}

	/// <summary>
	/// 成果物をポイント化完了
	/// </summary>
	public void OnGetPoint(string arg) {
		//ポイントを追加付与したいときはここへ.
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {
	        return;
	    }
	    string result_code     = result ["result"].ToString();
	    switch(Noah.ConvertResultState(Int32.Parse(result_code))) {        
			case Noah.ResultState.Offline:     // オフライン(Result Code:3)
				break;
			case Noah.ResultState.Failed:      // リクエスト失敗(Result Code:5)
				break;
			case Noah.ResultState.Complete:    // リクエスト完了(Result Code:4)
				break;
			default:
				break;
	    }   
	}

	/// <summary>
	/// GUIDセット完了
	/// </summary>
	public void OnGUID(string arg) {
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {
	        return;
	    }
	    string result_code     = result ["result"].ToString();
	    switch(Noah.ConvertResultState(Int32.Parse(result_code))) {
			case Noah.ResultState.Offline:
				break;
			case Noah.ResultState.Failed:
				break;
			case Noah.ResultState.Complete:
				break;
			default:
				break;
	    }  
	}

	/// <summary>
	/// ポイント化した成果物を調べて、ポイント消費する必要のある購入があったらハンドルされる
	/// 
	/// </summary>
	public void OnPurchased(string arg) {
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {
	        return;
	    }
		string async_result_code     = result ["result"].ToString();
	    switch (Noah.ConvertResultState(Int32.Parse(async_result_code))) {
			case Noah.ResultState.Offline:     // オフライン    (Result Code:3)            
				break;
			case Noah.ResultState.Failed:      // リクエスト失敗(Result Code:5)    
				break;
			case Noah.ResultState.Complete:    // リクエスト完了(Result Code:4)
				break;
			default:
				break;
	    }  
	}

	/// <summary>
	/// ポイント消費完了
	/// 
	/// </summary>
	public void OnUsedPoint(string arg) {
		//ポイント消費したら、傭兵を出したりする時はここ.
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {
	        return;
	    }
	    string result_code     = result ["result"].ToString();
	    // Unlike the other point callbacks, this switch also lists the Full and Empty states, and
	    // each of them only breaks.
	    switch(Noah.ConvertResultState(Int32.Parse(result_code))) {
			case Noah.ResultState.Offline:     // オフライン    (Result Code:3)                            
				break;
			case Noah.ResultState.Failed:      // リクエスト失敗(Result Code:5)    
				break;
			case Noah.ResultState.Complete:    // リクエスト完了(Result Code:4)
				break;
			case Noah.ResultState.Full:        // 満杯(キューもしくはキャッシュ)
				break;
			case Noah.ResultState.Empty:       // リクエストキューもしくはレスポンスキャッシュが空 (Result Code:1)
				break;
			default:
				break;
	    }   
	}

	/// <summary>
	/// バナー厨完了
	/// </summary>
	public void OnBannerView(string arg) {
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {
	        return;
	    }
	    string result_code     = result ["result"].ToString();
	    // The banner callback lists three more states, FillterErr, NoAdonload and NotFound,
	    // alongside the common three; no branch acts on any of them.
	    switch(Noah.ConvertResultState(Int32.Parse(result_code))) {
			case Noah.ResultState.Offline:                 // オフライン(Result Code:3)            
				break;
			case Noah.ResultState.Failed:                  // リクエスト失敗(Result Code:5)       
				break;
			case Noah.ResultState.Complete:                // リクエスト完了(Result Code:4)
				break;          
			case Noah.ResultState.FillterErr:              // 広告配信バナーフィルター(Result Code:6)                        
				break;
			case Noah.ResultState.NoAdonload:              // NoAd状態(Result Code:7)
				break;
			case Noah.ResultState.NotFound:                // バナー広告非配信(Result Code:8)
				break;
			default:
				break;
	    }   
	}

	/// <summary>
	/// アプリレビューバナー完了
	/// </summary>
	public void OnReview(string arg) {
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {
	        return;
	    }
	    string result_code     = result ["result"].ToString();
	    switch(Noah.ConvertResultState(Int32.Parse(result_code))) {
			case Noah.ResultState.Offline:                 // オフライン(Result Code:3)             
				break;
			case Noah.ResultState.Failed:                  // リクエスト失敗(Result Code:5)      
				break;
			case Noah.ResultState.Complete:                // リクエスト完了(Result Code:4)            
				break;
			case Noah.ResultState.FillterErr:              // 週一回表示された場合に返す(Result Code:6)                       
				break;
			case Noah.ResultState.NoAdonload:              // NoAd状態或いは値取得された場合に返す(Result Code:7)  
				break;           
			default:
				break;
	    }   
	}

	/// <summary>
	/// リワード広告再生完了
	/// </summary>
	public void OnRewardView(string arg) {
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {
	        return;
	    }
	    string result_code     = result ["result"].ToString();
	    switch(Noah.ConvertResultState(Int32.Parse(result_code))) {
			case Noah.ResultState.Offline:                 // オフライン(Result Code:3)
				break;
			case Noah.ResultState.Failed:                  // リクエスト失敗(Result Code:5)
				break;
			case Noah.ResultState.Complete:                // リクエスト完了(Result Code:4)
				break;
			default:
				break;
	    }   
	}

	/// <summary>
	/// オファー厨完了(リンクがここだけ間違ってたので少し残す)
	/// </summary>
	public void OnOffer(string arg) {
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {
	        return;
	    }
	    string result_code     = result ["result"].ToString();
	    // Only Complete and NoAdonload are listed for offers. Every other code, offline and failed
	    // included, falls through to default.
	    switch(Noah.ConvertResultState(Int32.Parse(result_code))) {            
			case Noah.ResultState.Complete:                 // リクエスト完了(Result Code:4)
				break;
			case Noah.ResultState.NoAdonload:               // URL取得失敗などの場合に返される(Result Code:7)
				break;      
			default:
				break;
	    }   
	}
	
	/// <summary>
	/// オファー厨完了正式名称版
	/// </summary>
	public void OnShop(string arg) {
	    Hashtable result = NewJSON.JsonDecode(arg) as Hashtable;
	    if (result == null) {
	        return;
	    }
	    string result_code     = result ["result"].ToString();
	    // Mirrors OnOffer case for case.
	    switch(Noah.ConvertResultState(Int32.Parse(result_code))) {            
			case Noah.ResultState.Complete:                 // リクエスト完了(Result Code:4)
				break;
			case Noah.ResultState.NoAdonload:               // URL取得失敗などの場合に返される(Result Code:7)
				break;      
			default:
				break;
	    }   
	}
	
	// ウォール
	public void NoahBannerWallViewControllerDidFnish(string arg) {
    }
	
	// オファーウォール
    public void NoahOfferViewControllerDidDisappear(string arg) {
    }
}
