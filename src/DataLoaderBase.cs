/*
 * Base component for data loaders. Awake prepares the Datas dictionary. Start waits for
 * AssetBundleManager.IsDone, then runs LoadBinary and then ThreadWorker directly on the main
 * thread, and clears IsLoading when they return.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public abstract class DataLoaderBase : MonoBehaviour
{
	public Dictionary<object, Dictionary<IPrimaryKey, object>> Datas { get; private set; }

	/// <summary>
	/// Starts true, so IsLoading reads true until Start has finished.
	/// </summary>
	protected bool		m_is_loading	= true;
	public bool IsLoading { get { return m_is_loading; } }

	private Thread		m_thread;
	protected bool		m_exit_flag;

	/// <summary>
	/// Public, and reset at the start of every load run.
	/// </summary>
	public bool			m_error_flag;
	
	protected abstract void LoadBinary();
	protected abstract void ThreadWorker();

	protected virtual void Awake()
	{
		m_error_flag	= false;
		this.Datas		= new Dictionary<object, Dictionary<IPrimaryKey, object>>();
		m_thread		= new Thread( new ThreadStart( ThreadWorker ) );
	}

	protected virtual void OnDestroy()
	{
		// The null check makes a repeated call harmless for Datas.
		if( this.Datas != null )
		{
			this.Datas.Clear();
			this.Datas = null;
		}
	}

	// MEMO < DataTableManagerがMonoBehaviorだと怒られるため、自身でnullを代入する
	public void Destroy(){
		// Runs OnDestroy explicitly before destroying the component.
		OnDestroy();
		GameObject.DestroyObject( this );
	}

	IEnumerator Start()
	{
		while( ! AssetBundleManager.IsDone )
		{
			yield return null;
		}

		LoadBinary();
		m_exit_flag = false;
		m_is_loading		= true;
		m_error_flag		= false;
		// Called synchronously, so loading finishes within this step.
		ThreadWorker();
		m_is_loading		= false;
	}

	private void OnApplicationQuit()
	{
		m_exit_flag = true;
		m_thread.Abort();
	}
}
