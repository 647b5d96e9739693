using System;
using System.Collections.Generic;
using UnityEngine;

#if !UNITY_WEBGL
/// <summary>
/// Loads the stored asset bundles that AssetBundleManager queues with AddLoad, spread over a few
/// AssetBundleLoadRoutine components, and reports the result to the delegate given to LoadStart.
/// </summary>
public class AssetBundleLoad : MonoBehaviour {
	static AssetBundleLoad		m_Instance;
	List<DownloadData>			m_List = new List<DownloadData>();
	AssetBundleLoadRoutine[]	m_Routine;
	int							m_RoutineIndex;
	bool						m_Loading;
	int							m_Index;
	bool						m_Indicator;

	Action<bool>				m_LoadDelegate;

	void Awake()
	{
		if ( Memory.TotalMemory() <= 1024 * 1024 ) {
			m_Routine = new AssetBundleLoadRoutine[2];
		} else {
			m_Routine = new AssetBundleLoadRoutine[4];
		}

		if( m_Instance != null )
			return;

		m_Instance = this;
	}

	void Update () {

		if( ! m_Loading )
			return;

		bool			bSuccess = true;

		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;

			if( m_Routine[i].IsLoad )
				return;

			if( m_Routine[i].IsError )
				bSuccess = false;
		}

		EndProcess();
		if( m_LoadDelegate != null )
		{
			Action<bool> dlgt = m_LoadDelegate;
			m_LoadDelegate = null;
			dlgt( bSuccess );
		}
	}

	/// <summary>
	/// ロード開始. With single, every file goes through one routine, in the order added.
	/// </summary>
	public bool LoadStart( Action<bool> dlgt, bool indicator, bool single )
	{
		if( this.m_List.Count <= 0 || this.m_Index >= this.m_List.Count)
		{
			return false;
		}

		this.m_Loading = true;

		if ( indicator && ! m_Indicator ) {
			m_Indicator = true;
			SystemFunction.ShowIndicator( true, Spinner.Msg.Loading );
		}

		int routine_num = single ? 1 : m_Routine.Length;
		while( this.m_Index < this.m_List.Count )
		{
			DownloadData	data = this.m_List[this.m_Index++];
			this.m_RoutineIndex = this.m_RoutineIndex % routine_num;
			if ( m_Routine[m_RoutineIndex] == null ) {
				m_Routine[m_RoutineIndex] = this.gameObject.AddComponent<AssetBundleLoadRoutine>();
			}
			this.m_Routine[this.m_RoutineIndex].AddLoad(data);
			this.m_RoutineIndex++;
		}

		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;

			m_Routine[i].LoadStart();
		}

		if( dlgt != null )
		{
			this.m_LoadDelegate += dlgt;
		}

		return true;
	}

	public void Abort()
	{
		EndProcess();

		if( m_LoadDelegate != null )
		{
			Action<bool> dlgt = m_LoadDelegate;
			m_LoadDelegate = null;
			dlgt( false );
		}
	}

	void EndProcess()
	{
		this.m_Loading = false;
		this.m_List.Clear();
		this.m_Index = 0;
		this.m_RoutineIndex = 0;

		if ( m_Indicator ) {
			SystemFunction.ShowIndicator( false, Spinner.Msg.Loading );
			m_Indicator = false;
		}

		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;

			m_Routine[i].Clear();
		}
	}

	public static AssetBundleLoad Instance
	{
		get
		{
			return m_Instance;
		}
	}

	public bool IsLoad
	{
		get
		{
			return m_Loading;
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

	// ロード中ファイルサイズ付きのプログレスを取得
	public long GetProgressFileSize()
	{
		long prog = 0;

		for( int i = 0 ; i < m_Routine.Length ; i++ )
		{
			if ( m_Routine[i] == null )
				continue;

			prog += m_Routine[i].ProgressTotalSize;
		}

		return prog;
	}

	/// <summary>
	/// ロード予約. Every call takes a reference that AssetBundleData.UnloadExec gives back; a file
	/// in a pack loads the pack. A file already loaded (or coming back from the cache) is not read
	/// again.
	/// </summary>
	public void AddLoad( DownloadData data )
	{
		if( data.pack != null )
		{
			AddLoad( data.pack );
			return;
		}

		data.refcount++;

		if( data.IsReadyToUse )
		{
			AssetBundleData.CheckCache( data );
			return;
		}

		if( ! data.Loading && ! m_List.Contains(data) )
		{
			m_List.Add(data);
		}
	}
}
#endif
