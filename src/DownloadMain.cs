/*
 * Runs the asset download as a Procedure state machine ticked from Update. InitDownloadText starts
 * the asset bundle data sequence, and CheckContentsStatus refreshes each entry.
 * InitDownloadContents then adds the download tags and, depending on tutorial, option or
 * preference mode, confirms, starts or cancels. Callbacks move the state on, and DownloadComplete
 * sets isDone and calls m_complete_delegate. Starting and cancelling both call m_start_delegate
 * first. The screen stays awake while the singleton lives.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public class DownloadMain : SingletonBase<DownloadMain>
{
    private const float RETRY_TIMER = 5f;
	/// <summary>
	/// Bytes per second passed to DownloadMin for the two time estimates shown in confirmation
	/// messages.
	/// </summary>
	private const long SPEED_WIFI = 10L * 1024L * 1024L;
	private const long SPEED_3G = 3L * 1024L * 1024L;
	
	private Procedure m_Proc = new Procedure();
	private ConnectBase m_Connector = new ConnectBase();
	private bool m_Done = false;
	private bool m_retry = false;
	private bool m_temp_no_more = false;

	public string[] download_tag;
	public bool	m_is_tutorial_download;// チュートリアルのDLでPlayerPrefs使うとまずいので例外処理の為の条件
	public bool	m_call_from_option;
	public bool	m_ignore_check_status;// デバッグ用。状態確認を無視して処理をすすめる
	/// <summary>
	/// Holds Time.time when the data sequence starts, then the seconds it took once it completes.
	/// </summary>
	public static float minDownloadTime;

	public static bool forceDelete;

	public bool isDone{ get{ return m_Done; } }
	public bool isTutorialDownload	{ get{ return m_is_tutorial_download; } }
	public System.Action m_complete_delegate;
	public System.Action m_start_delegate;

	private int m_sleep_timeout;

	void Start()
	{
	}

	void Update()
	{
		m_Proc.Execute();
	}

	protected override void OnSingletonAwake(){
		// A stored URL_SCHEME of the prefix plus CACHE_CLEAR requests deleting the asset folder;
		// the key is removed so it acts only once.
		string scheme_param = PlayerPrefs.GetString("URL_SCHEME");
		string prefix = "sen-no-kaizoku.util://";
		if( scheme_param.StartsWith( prefix ) && scheme_param.Replace( prefix, string.Empty ) == "CACHE_CLEAR" )
		{
			forceDelete = true;
		}
		PlayerPrefs.DeleteKey("URL_SCHEME");
		PlayerPrefs.SetInt( "DOWNLOAD_CONFIRM_NO_MORE", 1 );

		m_sleep_timeout = Screen.sleepTimeout;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		m_Proc.Func = InitDownloadText;
	}
	protected override void OnSingletonDestroy(){
		Screen.sleepTimeout = m_sleep_timeout;

		m_Proc = null;
		if( m_Connector!=null && m_Connector.IsConnecting==true ){
			m_Connector.Abort();
		}
		m_Connector = null;
	}

	
	private IEnumerator ChangeFuncTimer( System.Action func, float wait )
	{
		yield return new WaitForSeconds( wait );
		m_Proc.Func = func;
	}

	/// <summary> アセットバンドル取得の成否確認のためcallback登録
	/// </summary>
	void CallbackCompleteAssetBundle()
	{
		// E.g. a sequence started at 12.0 and completed at 15.5 gives 3.5.
		minDownloadTime = Time.time - minDownloadTime;
		m_Proc.Func = CheckContentsStatus ;
	}
	void CallbackErrorAssetBundle(Exception exception)
	{
		m_Proc.Func = DownloadError;

		var IO = exception as System.IO.IOException;
		var ERR = exception as AssetBundleDownloadException;

		// File I/O failures, a plain IOException included, get a dialog without retry, and the
		// state idles in DownloadError; other errors can retry from InitDownloadText.
		if( IO != null || (ERR != null && ERR.errorCode == AssetBundleDownloadException.ERRORCODE.FILEIO) ){
			if( IO != null ){
				exception = new AssetBundleDownloadException(IO.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
			}
			NetworkExceptionDialog.Request( NetworkExceptionDialog.CALLER_ID.DLMAIN_TEXT, exception, null, null );
		}else{
			NetworkExceptionDialog.Request( NetworkExceptionDialog.CALLER_ID.DLMAIN_TEXT, exception, ()=>{
				m_Proc.Func = InitDownloadText;
			}, Localization.Get( "ERROR_BUTTON_RETRY" ) );
		}
	}

	/// <summary> DL準備（ステート管理）
	/// </summary>
	void InitDownloadText()
	{
		// オプションから呼ばれたアセットバンドルDLは前回使った分を引き続き使用
		if( m_call_from_option ){
			m_Proc.Func = CheckContentsStatus;
			return;
		}else if( m_ignore_check_status ){	// デバッグ用。
			m_Proc.Func = InitDownloadContents;
			return;
		}

		// The data is cleared and the folder deleted once if forceDelete is set; the sequence
		// callbacks move the state out of WaitDownloadText.
		AssetBundleData.Instance.Clear();
		if( forceDelete ){
			AssetBundleData.Instance.DeleteFolder();
			forceDelete = false;
		}
		minDownloadTime = Time.time;
		AssetBundleData.Instance.StartSequence( CallbackCompleteAssetBundle, CallbackErrorAssetBundle );
		m_Proc.Func = WaitDownloadText;
	}

	/// <summary> DL終了待ち
	/// </summary>
	void WaitDownloadText()
	{
		// DL終了コールバックで状態を変更
	}

	/// <summary> 動的アセットのDL状態確認
	/// </summary>
	void CheckContentsStatus()
	{
		foreach (var item in ABD.Data)
		{
			if (item == null)
			{
				continue;
			}

			item.CheckState();
		}
		
		m_Proc.Func = InitDownloadContents;
	}

	/// <summary>ファイルサイズを文字列に変換して返す
	/// </summary>
	/// <param name="size">ファイルサイズ(Byte数)</param>
	public static string ConvertFileSize( float size )
	{
		string str = string.Empty;

		// Uses the largest unit reached, with one decimal: 1536 gives 1.5KB, 5242880 gives 5.0MB,
		// and 512 gives 0.5KB.
		if( 1024.0f * 1024.0f * 1024.0f <= size )
		{
			str = ( size / (1024.0f * 1024.0f * 1024.0f) ).ToString("0.0") + "GB";
		}else if( 1024.0f * 1024.0f <= size )
		{
			str = ( size / (1024.0f * 1024.0f) ).ToString("0.0") + "MB";
		}else{
			str = ( size / 1024.0f ).ToString("0.0") + "KB";
		}

		return str;
	}

	/// <summary>分単位のダウンロード時間を返す。
	/// wifi環境前提ではないので最低値は1分
	/// </summary>
	/// <param name="bps">Bit/second 毎秒ビット量</param>
	public static int DownloadMin( long size, long bps )
	{
		// Integer math: 31457280 bytes at SPEED_WIFI is 31457280 / 1048576 = 30 s, 0 min, returns
		// 1; at SPEED_3G, 31457280 / 314572 = 100 s, 1 min, returns 2.
		int sec = (int)( size / ( bps/10 ) ) / 60;
		// ちょっと早めに見積りを出す。
		return sec + 1;
	}

	void InitDownloadContents()
	{
		for (int i = 0; i < download_tag.Length; i++)
		{
			AssetBundleDownload.Instance.AddDownloadTag(download_tag[i]);
		}

		// A retry starts at once, and tutorial or option calls go through StartConfirm. Otherwise
		// the checkbox dialog shows only while the preference is 0, which OnSingletonAwake sets to
		// 1, and any other value cancels.
		if( AssetBundleDownload.Instance.IsDownloadData )
		{
			if( m_retry )
			{
				StartDownload();
			}else
			{
				long size = AssetBundleDownload.Instance.TotalSize;
				if( m_is_tutorial_download )
				{
					StartConfirm( size );
				}else if( m_call_from_option )
				{
					StartConfirm( size );
				}else
				{
			        if (PlayerPrefs.GetInt("DOWNLOAD_CONFIRM_NO_MORE", 0) == 0)
					{
                        string message = string.Format( Localization.Get("DOWNLOAD_CONFIRM"), ConvertFileSize(size), DownloadMin( size, SPEED_WIFI ), DownloadMin( size, SPEED_3G ) );
						UIDialogData data = new UIDialogData( Localization.Get( "DOWNLOAD_CONFIRM_CAPTION" ), message, DialogBase.Type.NoYes, Localization.Get( "DOWNLOAD_LATER" ), Localization.Get( "DOWNLOAD_START_NOW" ) );
						var dialog = CheckBoxDialog.Open( data, null, (rep) =>
						{
							// No or Cancel postpones and any other reply starts; ticking the
							// checkbox stores the preference.
							if( rep == WindowResponse.Reply.No || rep == WindowResponse.Reply.Cancel )
							{
								DownloadCancel();
							}
							else
							{
								StartDownload();
							}
						}, 
						(check) =>
						{
							PlayerPrefs.SetInt( "DOWNLOAD_CONFIRM_NO_MORE", check ? 1 : 0 );
						},
						Localization.Get( "DOWNLOAD_START_NO_MORE" ), false);

						dialog.m_window.AndroidBackKeyDelegate = () => {
							dialog.m_window.SendMessage( "OnClickClose", dialog.gameObject, SendMessageOptions.DontRequireReceiver );
						};
					}
					else
					{
						DownloadCancel();
						return;
					}
				}
			}
			// The state idles until the dialog replies or CallbackDownload move it on.
			m_retry = false;
			m_Proc.Func = WaitDownloadContents;
		}
		else
		{
			// With nothing to fetch, an option call shows a notice whose reply cancels; any other
			// call cancels at once.
			if( m_call_from_option ){
				string message = Localization.Get("DOWNLOAD_NO_DATA" );
				UIDialogData data = new UIDialogData( Localization.Get("DOWNLOAD_CONFIRM_CAPTION") , message , DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), string.Empty );
				DialogMessage.Open( data, null, (rep) =>
				{
					DownloadCancel();
				} );
				m_Proc.Func = WaitDownloadContents;
			}else{
				DownloadCancel();
			}
		}

	}
	void DownloadCancel()
	{
		// Calls m_start_delegate even though nothing downloads, then finishes through
		// DownloadComplete.
		AssetBundleDownload.Instance.ClearDownload();
		if( m_start_delegate != null )
		{
			m_start_delegate();
		}
		m_Proc.Func = DownloadComplete;
	}
	void StartConfirm(long size)
	{
		string message = string.Format( Localization.Get("DOWNLOAD_CONFIRM_START"), ConvertFileSize(size), DownloadMin( size, SPEED_WIFI ), DownloadMin( size, SPEED_3G ) );
		// The tutorial uses a one-button Confirm dialog. Here a No reply starts and anything else
		// cancels.
		UIDialogData data = new UIDialogData( Localization.Get( "DOWNLOAD_CONFIRM_CAPTION" ), message, m_is_tutorial_download ? DialogBase.Type.Confirm : DialogBase.Type.NoYes, Localization.Get( "DOWNLOAD_START" ), Localization.Get( "DOWNLOAD_LATER" ) );
		var dialog = DialogMessage.Open( data, null, (rep) =>
		{
			if( rep == WindowResponse.Reply.No )
			{
				StartDownload();
			}
			else
			{
				DownloadCancel();
			}
		} );
		if( m_is_tutorial_download )
		{
			// During the tutorial, the Android back key asks to quit the app.
			dialog.m_window.AndroidBackKeyDelegate = () => {
				ApplicationQuitConfirmDialog.Open();
			};
		}
	}
	void StartDownload()
	{
		AssetBundleDownload.Instance.DownloadStart( CallbackDownload, false, true );
		if( m_start_delegate != null )
		{
			m_start_delegate();
		}
	}

	/// <summary> アセットバンドルのDL結果
	/// </summary>
	void CallbackDownload( Exception exception )
	{
		if( exception == null )
		{
			m_Proc.Func = DownloadComplete;
		}
		else
		{
			m_Proc.Func = DownloadError;

			var ERR = exception as AssetBundleDownloadException;
			var IO = exception as System.IO.IOException;
			// As in CallbackErrorAssetBundle, file I/O errors get no retry. Other errors flag a
			// download exception for retry and offer RetryDownload with this callback.
			if( IO != null || (ERR != null && ERR.errorCode == AssetBundleDownloadException.ERRORCODE.FILEIO) ){
				if( IO != null ){
					exception = new AssetBundleDownloadException(IO.Message, AssetBundleDownloadException.ERRORCODE.FILEIO);
				}
				NetworkExceptionDialog.Request( NetworkExceptionDialog.CALLER_ID.ABMGR_DL, exception, null, null );
			}else{
				if( ERR != null ){
					ERR.retry = true;
				}
				NetworkExceptionDialog.Request( NetworkExceptionDialog.CALLER_ID.ABMGR_DL, exception, ()=>{
					AssetBundleDownload.Instance.RetryDownload( CallbackDownload );
				}, Localization.Get( "ERROR_BUTTON_RETRY" ) );
			}
		}
	}

	/// <summary> DL終了待ち
	/// </summary>
	void WaitDownloadContents()
	{
		// DL終了コールバックで状態を変更
	}

	/// <summary> DL件数０
	/// </summary>
	void DownloadComplete()
	{
		// isDone turns true and the procedure stops before m_complete_delegate runs.
		m_Done = true;
		m_Proc.Func = null;
		if( m_complete_delegate != null )
		{
			m_complete_delegate();
		}
	}

	void DownloadError()
	{
	}
}
