using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class AssetBundleDownloadRoutine : MonoBehaviour
{
	const float TIME_OUT = 5.0f;
		
#if !UNITY_WEBGL
	List<DownloadData>					m_List = new List<DownloadData>();
	Exception				m_Exception;
	DownloadData			m_CurrentDownloadData;
	int						m_RequestCount;
	int						m_CompleteCount;
	bool					m_RetryDownload;
	Procedure               m_Proc = new Procedure();
	long                    m_totalsize;
	SevenZip.Compression.LZMA.Decoder m_coder;
	WWW                     m_WWW;
	int                     m_index;
	
	void Update ()
	{
		m_Proc.Execute();
	}
	
	void OnDestroy()
	{
		this.Clear();
	}

	void Dispose()
	{
		if ( m_WWW != null ) 
		{
			m_WWW.Dispose();
			m_WWW = null;
		}
	}

	void Init()
	{
		// プロローグデータのダウンロードは、ロード外でおこなっている
		if ( m_index != 0 && ! TutorialManager.IsIntroDone && SceneManager.GetSceneObject("opening") != null ) 
		{
			return;
		}

		Dispose();

		m_Exception = null;
		m_CurrentDownloadData = this.m_List[0];
		StartCoroutine( Download( m_CurrentDownloadData ) );

		m_Proc.Func = this.Wait;
	}
	
	void Wait()
	{
	}
	
	void Success()
	{
		m_CompleteCount++;
		m_CurrentDownloadData = null;
		m_totalsize += m_List[0].file_size;
		m_List.RemoveAt(0);
		
		
		if( m_List.Count <= 0 )
		{
			m_Proc.FuncExec = Finish;
		}
		else
		{
			m_Proc.FuncExec = Init;
		}
	}
	
	void Error()
	{
		// プロローグデータのダウンロードは、ロード外でおこなっている
		if ( ! TutorialManager.IsIntroDone && SceneManager.GetSceneObject("opening") != null ) 
		{
			m_Exception = null;
			m_Proc.Func = Init;
			return;
		}

		m_CurrentDownloadData = null;
		
		if ( m_RetryDownload  ) {
			m_Proc.FuncExec = RetryWait;
		} else {
			m_Proc.FuncExec = Finish;
		}
	}
	
	void RetryWait()
	{
		m_Proc.Func = null;
	}
	
	void Finish()
	{
		Dispose();
		m_List.Clear();
		m_Proc.Func = null;
		m_coder = null;
	}
	
	public Exception Exception
	{
		get
		{
			return m_Exception;
		}
	}
	
	public int Rest {
		get
		{
			return m_List.Count;
		}
	}
	
	public float Progress {
		get
		{
			if ( m_WWW == null )
			{
				return 0.0f;
			}
			return m_WWW.progress;
		}
	}
	
	// 総ダウンロード済みとプログレスの合計サイズを取得する
	public long ProgressTotalSize
	{
		get
		{
			long totalsize = m_totalsize;
			
			if ( m_List.Count > 0 && m_WWW != null ) {
				totalsize += (long)(m_List[0].file_size * m_WWW.progress);
			}
			
			return totalsize;
		}
	}
	
	public bool DownloadStart(bool enableRetry, int index)
	{
		if( m_List.Count <= 0 )
		{
			return false;
		}
		
		if( m_Proc.Func != null )
		{
			return false;
		}

		m_index = index;
		m_totalsize = 0;
		m_RequestCount = m_List.Count;
		m_CompleteCount = 0;
		m_Proc.Func = Init;
		m_Exception = null;
		m_RetryDownload = enableRetry;
		m_coder = new SevenZip.Compression.LZMA.Decoder();
		return true;
	}
	
	public bool IsDownloadData
	{
		get
		{
			return m_List.Count > 0;
		}
	}
	
	public bool IsDownload
	{
		get
		{
			return m_Proc.Func != null;
		}
	}
	
	public int DownloadRequestCount
	{
		get{ return m_RequestCount; }
	}
	
	public int DownloadCompleteCount
	{
		get{ return m_CompleteCount; }
	}
	
	public void AddDownload( DownloadData data )
	{
		if( data == null ) return;
		
		m_List.Add(data);
	}
	
	public void Clear()
	{
		StopAllCoroutines();

		if ( m_CurrentDownloadData != null )
		{
			m_CurrentDownloadData.CheckState();
		}

		Dispose();

		m_Exception = null;
		m_List.Clear();
		m_RequestCount = 0;
		m_CompleteCount = 0;
		m_CurrentDownloadData = null;
		m_Proc.Func = null;
	}
	
	//ABからのデータダウンロード用の関数
	IEnumerator Download(DownloadData data)
	{
		string DownloadPath = string.Empty;

		// ここのYieldは時間をおいて処理するというよりは、BuildResourceListの処理のために入れた
		// メインスレッドとマルチスレッドの同時処理を回避するためのもの
		yield return null;
		
		try
		{
			if( ! Directory.Exists( ABD.GetAssetDownloadPath() + data.path ) )
			{
				Directory.CreateDirectory( ABD.GetAssetDownloadPath() + data.path );
			}

			Dispose();
	
			DownloadPath = ABD.PATCH_SERVER_URL + data.path + data.file + "." + data.ext;

			if( string.Compare( data.type, ABD.FILE_TYPE_RAWDATA ) != 0 )//テキスト系以外の場合は、.unity3dを付ける
			{
				DownloadPath = ABD.PATCH_SERVER_URL + data.path + data.file + "." + data.ext;
				DownloadPath += ".unity3d.lzma";
			}
			else
			{
				DownloadPath = ABD.PATCH_SERVER_URL + data.path + data.file + "." + data.ext;
			}

			m_WWW = GetWWW( DownloadPath );
			data.state = DownloadData.STATE.DOWNLOADING;
		}
		catch( Exception e )
		{
			//ダウンロード的なエラーが発生した場合は何もしない
			data.state = DownloadData.STATE.DL_ERROR;
			m_Exception = e;
			m_Proc.FuncExec = Error;
		}
		
		//ダウンロード的なエラーが発生した場合は何もしない
		if( m_Exception != null)
		{
			yield break;
		}
	
		//WWWのダウンロードを待つ
		yield return m_WWW;
		
		if( m_WWW != null && m_WWW.error == null )
		{
			byte[] buff = null;
			string FilePath = ABD.GetAssetDownloadPath() + data.path + data.file + "." + data.ext;

			if( string.Compare( data.type, ABD.FILE_TYPE_RAWDATA ) != 0 )//テキスト系以外の場合は、.unity3dを付ける
			{
				FilePath += ".unity3d";

				bool processing = true;
				byte[] src = m_WWW.bytes;
				Exception decompressError = null;

				var thread = new System.Threading.Thread(() =>
				{
					try
					{
						LZMAtools.DecompressLZMAByteArrayToFile(src, FilePath, m_coder);
					}
					catch( Exception ex )
					{
						decompressError = ex;
					}
					finally
					{
						processing = false;
					}
				});
										
				thread.Start();
				
				while (processing)
				{
					yield return null;
				}

				if( decompressError != null )
				{
					data.state = DownloadData.STATE.DL_ERROR;
					m_Exception = decompressError;
					m_Proc.FuncExec = Error;
					yield break;
				}
			}			
			else
			{
				buff = m_WWW.bytes;
				
				try
				{
					using (FileStream fs = new FileStream(  FilePath, FileMode.Create, FileAccess.ReadWrite ) )
					{
						fs.Write(buff, 0, buff.Length);
					}
				}
				catch( Exception e )
				{
					data.state = DownloadData.STATE.DL_ERROR;
					m_Exception = e;
					m_Proc.FuncExec = Error;
					yield break;
				}
			}

			data.state = DownloadData.STATE.EXISTS;

			try
			{
				WriteVersion( data );
			}
			catch( Exception e )
			{
				data.state = DownloadData.STATE.DL_ERROR;
				m_Exception = e;
				m_Proc.FuncExec = Error;
				yield break;
			}
			
			//オンデマンド処理
			if( data.immediate )
			{
				if( string.Compare( data.type, ABD.FILE_TYPE_RAWDATA ) == 0 )//テキスト系
				{
					if( string.Compare( data.ext, "acf" ) != 0 && string.Compare( data.ext, "acb" ) != 0 )
					{
						data.bytes = buff;
						data.file_size = buff.Length;
						data.state = DownloadData.STATE.LOADED;
						if ( data.dlgt != null ) 
						{
							data.dlgt.Invoke(data);
							data.dlgt = null;
						}
					}
				}
				else
				{
					Dispose();
					
					FilePath = ABD.GetWWWDataPath() + data.path + data.file + "." + data.ext + ".unity3d";

					m_WWW = new WWW(FilePath);
					yield return m_WWW;
					
					data.asset = m_WWW.assetBundle;
					data.file_size = m_WWW.bytesDownloaded;
					data.state = DownloadData.STATE.LOADED;
					if ( data.dlgt != null ) 
					{
						data.dlgt.Invoke(data);
						data.dlgt = null;
					}
				}

				data.immediate = false;
			}
			
			buff = null;

			m_Proc.FuncExec = Success;
		}
		else
		{
			data.state = DownloadData.STATE.DL_ERROR;
			m_Exception = new AssetBundleDownloadException( m_WWW.error, AssetBundleDownloadException.ERRORCODE.UNKNOWN );
			m_Proc.FuncExec = Error;
		}
	}

	// WWWの取得 Download オーバーロード
	WWW GetWWW( string url ) {

		Dictionary<string, string> header = new Dictionary<string, string>();
		header [ "User-Agent" ]  = "Example Web Client 2015";

		return new WWW(url , null , header );
	}
	
	// バージョンデータを書き込む
	void WriteVersion( DownloadData data )
	{
		// 旧バージョンがある場合はそこに上書きして更新する
		if ( ABD.FileMD5.ContainsKey( data.id ) ) {
			
			ABD.FileMD5[ data.id ] = data.md5;
			ABD.FileRevision[ data.id ] = data.revision;
			
			using( StreamWriter streamWriter = new StreamWriter( ABD.GetAssetDownloadPath() + ABD.VERSION_TEXT_FILE ) ) {
				
				foreach (string path in ABD.FileMD5.Keys)
				{
					
					string write = path + ":" + ABD.FileMD5[ path ].ToString() + ":" + ABD.FileRevision[ path ].ToString();
					streamWriter.WriteLine( write );
				}
				
				streamWriter.Close();
			}
		}
			
		//旧バージョンがない場合はただただ描き込み
		else {
			using( StreamWriter streamWriter = new StreamWriter( ABD.GetAssetDownloadPath() + ABD.VERSION_TEXT_FILE , true) )
			{
				streamWriter.WriteLine(data.id + ":" + data.md5.ToString()  + ":" + data.revision.ToString() );
				streamWriter.Close();
			}
			
			ABD.FileMD5[ data.id ] = data.md5;
			ABD.FileRevision[ data.id ] = data.revision;
		}
	}
#endif
}
