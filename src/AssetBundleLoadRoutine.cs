using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads its queue of already stored asset bundles / raw files one after another from the download
/// folder: a bundle into data.asset, a raw file into data.bytes. AssetBundleLoad runs several.
/// </summary>
public class AssetBundleLoadRoutine : MonoBehaviour
{
	/// <summary>
	/// デバッグ用: true の間はロードを止める
	/// </summary>
	public static bool m_is_block = false;

#if !UNITY_WEBGL
	List<DownloadData>		m_List = new List<DownloadData>();
	DownloadData			m_CurrentLoadData;
	bool					m_Loading;
	bool					m_Error;
	long					m_totalsize;
	WWW						m_WWW;

	void OnDestroy()
	{
		this.Clear();
	}

	public bool IsLoad
	{
		get
		{
			return m_Loading;
		}
	}

	/// 失敗したロードがあったか
	public bool IsError
	{
		get
		{
			return m_Error;
		}
	}

	// 総ロード済みとプログレスの合計サイズを取得する
	public long ProgressTotalSize
	{
		get
		{
			long totalsize = m_totalsize;

			if ( m_CurrentLoadData != null && m_WWW != null ) {
				totalsize += (long)(m_CurrentLoadData.file_size * m_WWW.progress);
			}

			return totalsize;
		}
	}

	public void AddLoad( DownloadData data )
	{
		if( data == null ) return;

		m_List.Add(data);
	}

	public bool LoadStart()
	{
		// While loading, data added later is taken by the running loop.
		if( m_List.Count <= 0 || m_Loading )
		{
			return false;
		}

		m_Loading = true;
		m_Error = false;
		m_totalsize = 0;
		StartCoroutine( LoadAll() );
		return true;
	}

	public void Clear()
	{
		StopAllCoroutines();

		if ( m_CurrentLoadData != null )
		{
			m_CurrentLoadData.CheckState();
		}

		if ( m_WWW != null )
		{
			m_WWW.Dispose();
		}
		m_WWW = null;
		m_List.Clear();
		m_CurrentLoadData = null;
		m_Loading = false;
	}

	IEnumerator LoadAll()
	{
		while( m_List.Count > 0 )
		{
			while( m_is_block )
			{
				yield return null;
			}

			m_CurrentLoadData = m_List[0];
			yield return StartCoroutine( Load( m_CurrentLoadData ) );

			m_totalsize += m_CurrentLoadData.file_size;
			m_CurrentLoadData = null;
			m_List.RemoveAt(0);
		}
		m_Loading = false;
	}

	//保存済みのデータを読み込む
	IEnumerator Load( DownloadData data )
	{
		data.state = DownloadData.STATE.LOADING;

		// バンドルは .unity3d 付きで保存されている
		bool rawdata = string.Compare( data.type, ABD.FILE_TYPE_RAWDATA ) == 0;
		string FilePath = ABD.GetWWWDataPath() + data.path + data.file + "." + data.ext;
		if( ! rawdata )
		{
			FilePath += ".unity3d";
		}

		m_WWW = new WWW( FilePath );
		yield return m_WWW;

		if( m_WWW.error == null )
		{
			if( rawdata )
			{
				data.bytes = m_WWW.bytes;
			}
			else
			{
				data.asset = m_WWW.assetBundle;
			}
			data.file_size = m_WWW.bytesDownloaded;
			data.state = DownloadData.STATE.LOADED;
			if ( data.dlgt != null )
			{
				data.dlgt.Invoke(data);
				data.dlgt = null;
			}
		}
		else
		{
			data.state = DownloadData.STATE.LOAD_ERROR;
			m_Error = true;
		}
		if ( m_WWW != null )
		{
			m_WWW.Dispose();
		}
		m_WWW = null;
	}
#endif
}
