using System;
using System.Collections.Generic;
using UnityEngine;

#if !UNITY_WEBGL
public class AssetBundleDownloadException : Exception
{
	public enum ERRORCODE
	{
		UNKNOWN = 0,	///< 不明
		FILEIO,			///< ファイルIO
	};

	public AssetBundleDownloadException( string msg, ERRORCODE code ) : base( msg )
	{
		errorCode = code;
	}
	
	public ERRORCODE errorCode;
	public bool retry = false;			///< リトライする場合、true。呼び出し元で処理が開始される
}

public class AssetBundleDownload : MonoBehaviour {
	static AssetBundleDownload	m_Instance;
	List<DownloadData>			m_List = new List<DownloadData>();
	AssetBundleDownloadRoutine[]m_Routine;
	int							m_RoutineIndex;
	bool						m_Downloading;
	Exception					m_Exception;
	int							m_Index;
	bool						m_Indicator;

	bool						m_Retry;

	Action<Exception>			m_DownloadDelegate;

	void Awake()
	{
		if ( Memory.TotalMemory() <= 1024 * 1024 ) {
			m_Routine = new AssetBundleDownloadRoutine[2];
		} else {
			m_Routine = new AssetBundleDownloadRoutine[4];
		}

		if( m_Instance != null )
			return;
        
	    m_Instance = this;
	}

	// Use this for initialization
	void Start () {
	}

	int gc_count;

	void Update () {

		if ( ! AssetBundleData.Instance.IsComplete )
		{
			return;
		}
		if( ! m_Downloading )
			return;

		gc_count++;
		
		bool			bProc = false;
		bool			bRetry = false;

		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;

			if( m_Routine[i].Exception != null )
			{
				m_Exception = m_Routine[i].Exception;
				bProc = false;
				if ( m_Retry ) {
					bRetry = true;
				}
				break;
			}
			
			if( ! m_Routine[i].IsDownload )
				continue;
			
			bProc = true;
		}
		
		if( ! bProc )
		{
			if ( ! bRetry ) {
				EndProcess();
			} else {
				
				// ダウンロード中フラグをオフ
				m_Downloading = false;
			}
			if( m_DownloadDelegate != null )
			{
				m_DownloadDelegate( m_Exception );
				m_DownloadDelegate = null;
			}
		}
	}

	public bool DownloadStart( Action<Exception> dlgt, bool indicator = false, bool enableRetry = false ) 
	{
		m_Retry = enableRetry;

		if( this.m_List.Count <= 0 || this.m_Index >= this.m_List.Count)
		{
			return false;
		}

		this.m_Downloading = true;
		this.m_Exception = null;

		if ( indicator && ! m_Indicator ) {
			m_Indicator = true;
			SystemFunction.ShowIndicator( true, Spinner.Msg.Downloading );
		}

		while( this.m_Index < this.m_List.Count )
		{
			DownloadData	data = this.m_List[this.m_Index++];
			this.m_RoutineIndex = this.m_RoutineIndex % this.m_Routine.Length;
			if ( m_Routine[m_RoutineIndex] == null ) {
				m_Routine[m_RoutineIndex] = this.gameObject.AddComponent<AssetBundleDownloadRoutine>();
			}
			this.m_Routine[this.m_RoutineIndex].AddDownload(data);
			this.m_RoutineIndex++;
		}
		
		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;

			m_Routine[i].DownloadStart( enableRetry, i );
		}

		if( dlgt != null )
		{
			this.m_DownloadDelegate += dlgt;
		}

		return true;
	}

	public void RetryDownload( Action<Exception> dlgt )
	{
		this.m_Downloading = true;
		this.m_Exception = null;

		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;

			m_Routine[i].DownloadStart( true, i );
		}

		if( dlgt != null )
		{
			this.m_DownloadDelegate += dlgt;
		}
	}

	public void Abort()
	{
		EndProcess();

		if( m_DownloadDelegate != null )
		{
			m_DownloadDelegate( m_Exception );
			m_DownloadDelegate = null;
		}
	}
	
	void EndProcess()
	{
		this.m_Downloading = false;
		this.m_List.Clear();
		this.m_Index = 0;
		this.m_RoutineIndex = 0;

		if ( m_Indicator ) {
		    SystemFunction.ShowIndicator(false, Spinner.Msg.Downloading );
		    m_Indicator = false;
		}

		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;

			m_Routine[i].Clear();
		}
	}

	public static AssetBundleDownload Instance
	{
		get
		{
			return m_Instance;
		}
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
			return m_Downloading;
		}
	}

	public int TotalCount
	{
		get
		{
			return m_List.Count;
		}
	}
	
	public long TotalSize
	{
		get
		{
			long totalsize = 0;
			foreach ( DownloadData data in m_List ) {
				totalsize += data.file_size;
			}

			return totalsize;
		}
	}

	public int GetCurrentCount()
	{
		if ( ! IsDownloadData )
		{
			return 0;
		}

		int restNum = 0;

		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;
			
			restNum += m_Routine[i].Rest;
		}
		
		return restNum;
	}

	public float GetProgress()
	{
		if ( ! IsDownloadData )
		{
			return 0.0f;
		}

		float prog = 0.0f;

		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;
			
			prog += m_Routine[i].Progress;
		}
		
		return prog;
	}
	
	// ダウンロード中ファイルサイズ付きのプログレスを取得
	public long GetProgressFileSize()
	{
		if ( ! IsDownloadData )
		{
			return 0;
		}
		
		long prog = 0;
		
		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;
				
			prog += m_Routine[i].ProgressTotalSize;
		}
		
		return prog;
	}

	public bool AddDownload( DownloadData data, bool immediate = false, Action<DownloadData> dlgt = null ) 
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return false;
		}

		if( data.pack != null ) 
		{
			if ( data.expect_cache ) {
				data.pack.expect_cache = true;
			}
			return AddDownload( data.pack, immediate, dlgt );
		}

		if( data.NeedDownload )
		{
			data.immediate = immediate;
			if( immediate ) data.refcount++;
			data.dlgt += dlgt;

			if( ! m_List.Contains(data) ) m_List.Add(data);

			return true;
		}

		if( data.Downloading )
		{
			data.immediate = immediate;
			if( immediate ) data.refcount++;
			data.dlgt += dlgt;
			return true;
		}

		return false;
	}

	public void AddDownload( DownloadData[] data ) 
	{
		AddDownload( data, false );
	}

	public void AddDownload( DownloadData[] data, bool immediate ) 
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return;
		}

		if( data == null ) return;

		for( int i = 0 ; i < data.Length ; i++ )
		{
			AddDownload( data[i], immediate, null );
		}
	}

	public void AddDownload( List<DownloadData> data )
	{
		AddDownload( data, false );
	}

	public void AddDownload( List<DownloadData> data, bool immediate)
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return;
		}

		if( data == null ) return;

		for( int i = 0 ; i < data.Count ; i++ )
		{
			AddDownload( data[i], immediate, null );
		}
	}

	public void ClearDownload()
	{
		m_List.Clear();
	}

	public bool AddDownload( string file ) 
	{
		return AddDownload( file, false );
	}

	public bool AddDownload( string file, bool immediate ) 
	{
		return AddDownload( file, immediate, null );
	}

	public bool AddDownload( string file, bool immediate, Action<DownloadData> dlgt ) 
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return false;
		}
		return AddDownload( ABD.GetDataFullPath( file ), immediate, dlgt );
	}

	public void AddDownload( string[] files ) 
	{
		AddDownload( files, false );
	}

	public void AddDownload( string[] files, bool immediate ) 
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return;
		}

		if( files == null ) return;

		for( int i = 0 ; i < files.Length ; i++ )
		{
			AddDownload( files[i], immediate );
		}
	}

	public void AddDownloadDirectory( string path ) 
	{
		AddDownloadDirectory( path, false );
	}

	public void AddDownloadDirectory( string path, bool immediate ) 
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return;
		}
		AddDownload( ABD.DirectoryDictionary[path], immediate );
	}

	public void AddDownloadDirectory( string[] paths ) 
	{
		AddDownloadDirectory( paths, false );
	}

	public void AddDownloadDirectory( string[] paths, bool immediate ) 
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return;
		}

		if( paths == null ) return;

		for( int i = 0 ; i < paths.Length ; i++ )
		{
			AddDownloadDirectory( paths[i], immediate );
		}
	}

	public void AddDownloadCategory( string category ) 
	{
		AddDownloadCategory( category, false );
	}

	public void AddDownloadCategory( string category, bool immediate ) 
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return;
		}
		AddDownload( ABD.CategoryDictionary[category], immediate );
	}

	public void AddDownloadCategory( string[] categories ) 
	{
		AddDownloadCategory( categories, false );
	}

	public void AddDownloadCategory( string[] categories, bool immediate ) 
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return;
		}

		if( categories == null ) return;

		for( int i = 0 ; i < categories.Length ; i++ )
		{
			AddDownloadCategory( categories[i], immediate );
		}
	}

	public void AddDownloadTag( string tag ) 
	{
		AddDownloadTag( tag, false );
	}

	public void AddDownloadTag( string tag, bool immediate ) 
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return;
		}
		AddDownload( ABD.TagDictionary[tag], immediate );
	}

	public void AddDownloadCategoryTag( string category, string tag ) 
	{
		AddDownloadCategoryTag( category, tag, false );
	}

	public void AddDownloadCategoryTag( string category, string tag, bool immediate ) 
	{
		if ( ! ResourceLoader.NeedDownloadData ) {
			return;
		}
		AddDownload( ABD.TagDictionary[tag].FindAll( (DownloadData t) => { return string.Compare(t.category, category) == 0; } ), immediate );
	}
}
#endif
