/*
 * Plays sound effects through a fixed pool of MAX_SE_CHANNEL CriAtomSource channels, reused in
 * round-robin order, and returns the channel index so callers can query it later. The state moves
 * from NONE to ROM_ONLY, once CheckInitializedRom finds the "ROM" cue sheet loaded, or to OK, once
 * CheckInitialized finds the "SE" sheet loaded; Unload returns it to NONE. In ROM_ONLY only cues
 * that CriAtomWrapper reports as ROM sounds play. Initialize must run first, since playback,
 * stopping and status checks all index the channel array it builds.
 */
using UnityEngine;

/// <summary>
/// SE再生制御
/// </summary>
public class SeManager
{
	/// <summary>
	/// Number of channels, so at most this many effects overlap before the oldest channel is
	/// reused.
	/// </summary>
	public const int MAX_SE_CHANNEL = 8;

	/// <summary>
	/// The states are checked in order: NONE blocks all playback, ROM_ONLY allows only ROM cues,
	/// and OK allows every cue.
	/// </summary>
	private enum INIT_TYPE
	{
		NONE,
		ROM_ONLY,
		OK
	}

	/// <summary>
	///  初期化状態
	/// </summary>
	private static INIT_TYPE m_initialized = INIT_TYPE.NONE;
	/// <summary>
	/// オーディオソースのリスト
	/// </summary>
	private static CriAtomSource[] m_AtomSourceList;
	/// <summary>
	/// 使用中のオーディオソースリストのインデックス
	/// </summary>
	private static int m_curAtomSource = 0;

	/// <summary>
	/// 有効かどうか
	/// </summary>
	private static bool m_enable;

	/// <summary>
	/// オーディオキューシート
	/// </summary>
	private static CriAtomExAcb m_acb = null;

	/// <summary>
	/// 場合によっては固定
	/// </summary>
	private static int m_jingle = -1;

	public static void SetEnable(bool b)
	{
		m_enable = b;
	}

	public static int PlaySE(string se_name)
	{
		return _PlaySE(se_name);
	}

	public static int PlaySE(string se_name,float volume)
	{
		return _PlaySE(se_name,volume);
	}

	/// <summary>
	/// 条件によって他のBGMを小さくして流す
	/// </summary>
	/// <param name="se_name">Se_name.</param>
	public static int PlayJingle(string se_name, bool continuous=false)
	{
		// The channel index is remembered so IsJinglePlaying can check it; a failed play stores
		// -1.
		m_jingle = _PlaySE(se_name);
		// 音質変更
		BgmManager.Attenuate(true, continuous);
		return m_jingle;
	}

	/// <summary>
	/// ジングルが流れているかどうか
	/// </summary>
	/// <returns><c>true</c> if is jingle playing; otherwise, <c>false</c>.</returns>
	public static bool IsJinglePlaying()
	{
		// After a jingle ends, the reset below makes later calls return here without touching the
		// channels.
		if(m_jingle == -1)
		{
			return false;
		}
		var result = m_AtomSourceList[m_jingle].status == CriAtomSource.Status.Playing ||
			m_AtomSourceList[m_jingle].status == CriAtomSource.Status.Prep;
		if(!result)
		{
			m_jingle = -1;
		}
		return result;
	}

	private static int _PlaySE(string se_name,float volume=1f)
	{
		if(m_initialized == INIT_TYPE.NONE)
		{
			return -1;
		}
		// Lets built-in sounds play before the downloadable SE sheet is ready.
		if(m_initialized == INIT_TYPE.ROM_ONLY &&
			!CriAtomWrapper.IsRomSound(se_name))
		{
			return -1;
		}
		if(!m_enable)
		{
			// SEが設定で再生off
			return -1;
		}
		if(m_acb == null){
			m_acb = CriAtom.GetAcb("SE");
		}
		// The channel used this time; the cursor then advances.
		int play_atom_source = m_curAtomSource;
			
		CriAtomSource atom_source=m_AtomSourceList[play_atom_source];
		atom_source.volume=volume;
		atom_source.cueName = se_name;
		// Each play picks its cue sheet by cue name, so one channel can alternate between ROM and
		// SE cues.
		atom_source.cueSheet = (CriAtomWrapper.IsRomSound(se_name))?"ROM":"SE";
		atom_source.Play(se_name);

		// Wraps the cursor: with 8 channels, playing on channel 7 sets it back to 0, so the ninth
		// effect cuts off the one still playing there.
		if (++m_curAtomSource >= m_AtomSourceList.Length) {
			m_curAtomSource = 0;
		}
		return play_atom_source;
	}

	public static void PlaySelect()
	{
		PlaySE("SIM_09");
	}

	public static void PlaySpecialSelect()
	{
		PlaySE("SIM_15");
	}

	public static void PlayCancel()
	{
		PlaySE("SIM_10");
	}

	public static void PlayOpenWindow()
	{
		PlaySE("SIM_18");
	}

	public static void PlayUseGem()
	{
		PlaySE("SIM_13");
	}

	/// <summary>
	/// 指定の名前のSEを別途停止させる
	/// 不具合が起きた場合に使用する
	/// </summary>
	/// <param name="se_name">Se_name.</param>
	public static void StopSE(string se_name)
	{
		_StopSE(se_name);
	}

	/// <summary>
	/// すべてのSEを別途停止させる
	/// 不具合が起きた場合に使用する
	/// </summary>
	public static void StopSE()
	{
		_StopSE();
	}

	public static void Unload()
	{
		// The sheet is only unloaded, and the state reset, when the state is not NONE.
		if (m_initialized == INIT_TYPE.NONE) {
			return;
		}
		CriAtomWrapper.UnloadSE ("SE");
		m_acb = null;
		m_initialized = INIT_TYPE.NONE;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Initialize()
	{
		// Channels are built only in the NONE state.
		if(m_initialized!=INIT_TYPE.NONE) return;
		// オーディオソースコンポーネント
		m_AtomSourceList=new CriAtomSource[MAX_SE_CHANNEL];

		for (int i=0; i<MAX_SE_CHANNEL; ++i) {

			// オーディオソースの親をトランスフォームを持つ
			GameObject obj = new GameObject(string.Format("SE_{0:D2}", i));
			// Channel objects go under the "sound" child of StaticManager when it exists, and
			// otherwise under the one of SystemRoot.
			if(SingletonBase<StaticManager>.Instance == null){
				obj.transform.parent = SingletonBase<SystemRoot>.Instance.transform.Find("sound");
			}else{
				obj.transform.parent = SingletonBase<StaticManager>.Instance.transform.Find("sound");
			}
			// オーディオソースを持つ
			CriAtomSource atom_source = obj.AddComponent<CriAtomSource>();
			atom_source.cueSheet = "SE";

			m_AtomSourceList[i] = atom_source;
		}

		m_initialized = INIT_TYPE.NONE;
		m_enable = GameFunction.IsEnabled_SE();
	}

	/// <summary>
	/// ROMサウンドのみの再生を初期化してもよいかをチェック
	/// </summary>
	/// <returns><c>true</c>, if initialized rom was checked, <c>false</c> otherwise.</returns>
	public static bool CheckInitializedRom()
	{
		// Does not step back from OK; it only upgrades from NONE.
		if(m_initialized == INIT_TYPE.NONE )
		{
			CriAtomCueSheet acb = CriAtom.GetCueSheet("ROM");
			if(acb != null && !acb.IsLoading)
			{
				m_initialized = INIT_TYPE.ROM_ONLY;
			}
		}
		
		return (m_initialized != INIT_TYPE.NONE);
	}

	/// <summary>
	/// 初期化が出来ているかどうか
	/// </summary>
	public static bool CheckInitialized()
	{
		// Upgrades from NONE or ROM_ONLY once the SE sheet has finished loading.
		if(m_initialized != INIT_TYPE.OK)
		{
			CriAtomCueSheet acb = CriAtom.GetCueSheet("SE");
			if(acb != null && !acb.IsLoading)
			{
				m_initialized = INIT_TYPE.OK;
			}
		}
		
		return (m_initialized == INIT_TYPE.OK ? true : false);
	}

	private static bool IsSePlayingBase(string se_name)
	{
		// Only the first channel whose last cue matches decides the result.
		foreach(CriAtomSource atom_source in m_AtomSourceList)
		{
			if(atom_source.cueName == se_name){
				bool result = atom_source.status == CriAtomSource.Status.Playing 
					|| atom_source.status == CriAtomSource.Status.Prep;
				return result;
			}
		}
		return false;
	}

	public static bool IsSePlaying(string se_name)
	{

		return IsSePlayingBase(se_name);
	}
	public static bool IsSePlaying(int index)
	{

		bool result = m_AtomSourceList[index].status == CriAtomSource.Status.Playing 
			|| m_AtomSourceList[index].status == CriAtomSource.Status.Prep;
		return result;
	}

	private static void _StopSE()
	{
		if(m_initialized == INIT_TYPE.NONE)
		{
			return;
		}
		foreach(CriAtomSource atom_source in m_AtomSourceList)
		{
			atom_source.Stop();
		}
	}
	private static void _StopSE(string name)
	{
		if(m_initialized == INIT_TYPE.NONE)
		{
			return;
		}
		// Stops every channel whose last cue matches, whether or not it is still sounding.
		foreach(CriAtomSource atom_source in m_AtomSourceList)
		{
			if(atom_source.cueName == name){
				atom_source.Stop();
			}
		}
	}
}
