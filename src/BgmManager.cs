/*
 * Plays background music through two CriAtomSource objects used in turn, so the track being
 * replaced can fade out on one source while the next cue starts on the other. All state is static.
 * Update runs on the component every frame and carries out the fades that StopBGM and Attenuate
 * only set up. The expected order is Initialize to create the sources, then polling
 * CheckInitializedRom or CheckInitialized until a cue sheet has loaded, then StartScene or
 * StartBGM. StartBGM returns without playing anything while the state is still NONE. SetEnable
 * keeps the requested cue name while music is off and plays it again when music is turned back on.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
/**
* @brief	BGMマネージャ
*/
///////////////////////////////////////////////////////////////////////////////
public class BgmManager : MonoBehaviour
{
	// Cue Sheet Nameはリリースに合わせて変更する事
	const string CUE_SHEET_NAME	= "BGM";


	/// <summary>
	/// StartBGM flips m_current_source between 0 and 1 and plays the new cue on that source. This
	/// field is null until Initialize runs and is set back to null by Unload.
	/// </summary>
	static CriAtomSource[] m_bgm_source	 = null;
	static int m_current_source;
	/// <summary>
	/// Holds the name of the cue last requested, and is empty after StopBGM. IsPlaying and the
	/// same-name check in StartBGM read it, so it tracks requests rather than what the source is
	/// actually outputting.
	/// </summary>
	static string m_bgm_name = string.Empty;
	static float m_current_volume;
	/// <summary>
	/// A multiplier from 0 to 1 that Update applies on top of m_current_volume to the source at
	/// m_fade_source during fade-out, ducking and recovery.
	/// </summary>
	static float m_fade_volume;
	/// <summary>
	/// Index of the source that Update is adjusting, or -1 when no source is being adjusted.
	/// </summary>
	static int m_fade_source = -1;
	/// <summary>
	/// True while a fade-out is running. Update handles it before anything else, and Attenuate
	/// ignores its calls while it is set.
	/// </summary>
	static bool m_fade_flag;
	static bool m_attenuate_flag;
	/// <summary>
	/// When false, ducking ends by itself once SeManager reports that no jingle is playing. When
	/// true, ducking lasts until Attenuate(false) is called.
	/// </summary>
	static bool m_attenuate_continuous;
	/// <summary>
	/// When false, StartBGM only records the requested name, so that SetEnable(true) can start it
	/// later.
	/// </summary>
	static bool m_enable;

	/// <summary>
	/// NONE means no cue sheet is confirmed. ROM_ONLY means only the "ROM" sheet is ready, so only
	/// cues accepted by CriAtomWrapper.IsRomSound play. OK means the "BGM" sheet is ready.
	/// CheckInitializedRom and CheckInitialized move the state forward.
	/// </summary>
	enum INIT_TYPE 
	{
		NONE,
		ROM_ONLY,
		OK,
	}
	static INIT_TYPE m_initialized = INIT_TYPE.NONE;

//------------------------------------------------------------------------------
	/**
	* @brief	更新
	*/
//------------------------------------------------------------------------------
	void Update()
	{
		if(m_initialized == INIT_TYPE.NONE){
			return;
		}
		
		// フェードアウト処理
		if(m_fade_flag == true){
			// Fade-out drops the multiplier by 2.0 per second, so starting from 1.0 it takes 0.5
			// s. At zero the old source is stopped and m_fade_source is set back to -1.
			m_fade_volume -= Time.deltaTime * 2.0f;
			if(m_fade_volume < 0.0f){
				m_fade_volume = 0.0f;
				m_bgm_source[m_fade_source].Stop();
				m_fade_source = -1;
				m_fade_flag = false;
			}else{
				m_bgm_source[m_fade_source].volume = m_fade_volume * m_current_volume;
			}
		}else if(m_fade_source != -1){
			
			// 減衰かフェードインか
			if(m_attenuate_flag == true){
				// 減衰処理
				if(m_fade_volume > 0.3f){
					// Ducking falls at 8.0 per second down to a floor of 0.3. From 1.0 this takes
					// about 0.09 s and leaves the music at 30% of m_current_volume.
					m_fade_volume -= Time.deltaTime * 8.0f;
					if(m_fade_volume < 0.3f){
						m_fade_volume = 0.3f;
					}
					m_bgm_source[m_fade_source].volume = m_fade_volume * m_current_volume;
				}
				// The duck ends only after the jingle stops. The else branch below then raises the
				// volume again.
				if(!SeManager.IsJinglePlaying() && m_attenuate_continuous == false){
					m_attenuate_flag = false;
				}
			}else{
				// フェードイン
				if(m_fade_volume < 1.0f){
					// Recovery climbs at 8.0 per second back to 1.0. m_fade_source stays set
					// afterwards, so this branch keeps running each frame but changes nothing.
					m_fade_volume += Time.deltaTime * 8.0f;
					if(m_fade_volume > 1.0f){
						m_fade_volume = 1.0f;
					}
					m_bgm_source[m_fade_source].volume = m_fade_volume * m_current_volume;
				}
			}
		}
	}

//------------------------------------------------------------------------------
	/**
	* @brief	サウンドON/OFF処理
	* @param	bool b
	* @return	void
	*/
//------------------------------------------------------------------------------
	public static void SetEnable( bool b )
	{
		m_enable = b;
		if(m_enable == false){
			// StopBGM clears m_bgm_name, so the name is saved here and put back afterwards to
			// remember which track to resume.
			string name = m_bgm_name;
			StopBGM();
			m_bgm_name = name;
		}else{
			// The name is cleared first because StartBGM skips a cue equal to m_bgm_name. Without
			// this step the remembered track would never restart.
			string name = m_bgm_name;
			m_bgm_name = string.Empty;
			StartBGM(name);
		}
	}

//------------------------------------------------------------------------------
	/**
	* @brief	BGMの鳴っている現在のＢＧＭの名前
	* @param	None
	* @return	void
	*/
//------------------------------------------------------------------------------
	public static string CrntBgmName
	{
		get { return m_bgm_name; }
	}

//------------------------------------------------------------------------------
	/**
	 * @brief シーン開始に伴う音楽プレイ
	 * @param	string scene
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static void StartScene( string scene )
	{
		// シーンによる音楽の選択
		string name = null;
		// "title", "result" and any unlisted scene fall through to default and give "NONE", which
		// stops the music. Scenes that share a cue, such as "sim" and "sim_friend", leave the
		// current track playing.
		switch(scene){
		case "title":
		case "result":
		default:
			name = "NONE";
			break;
		case "battle":
			name = "RTS_01";
			break;
		case "sim":
		case "sim_friend":
		case "sell_heroes":
			name = "SIM_01";
			break;
		case "map":
			name = "MAP_01";
			break;
		case "gacha":
		case "scout":
			name = "PUB_01";
			break;
		case "guild":
		case "dojo":
			name = "SIM_02";
			break;
		case "tower":
			name = "RTS_06";
			break;
		case "conquest":
			name = "MAP_04";
			break;
		}
		
		// 音楽開始
		if(name == "NONE"){ // NONE = 無音
			StopBGM();
		}else if(name != m_bgm_name){ // 新しく再生
			StartBGM(name);
		}
	}

//------------------------------------------------------------------------------
	/**
	 * @brief BGM データのアンロード
	 * @param	void
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static void Unload()
	{
		// This returns while the state is NONE, so the unload steps after it run only once
		// initialization has happened.
		if(m_initialized == INIT_TYPE.NONE){
			return;
		}

		// This call has to come before the state becomes NONE, because StopBGM returns immediately
		// in NONE.
		StopBGM();

		// アンロード
		CriAtomWrapper.UnloadBGM("BGM");

		m_initialized = INIT_TYPE.NONE;
		
		// データ削除
		m_bgm_source = null;

		// ループしていた原因はわかってないけど。
		// 一度解放すると、ゲーム終了まで再生できないようになる。
		m_bgm_name = "NONE";
	}
	
//------------------------------------------------------------------------------
	/**
	 * @brief BGM 初期化
	 * @param	void
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static void Initialize()
	{
		// The sources are created only once. Later calls return while they exist, and only Unload
		// clears them so they can be created again.
		if(m_initialized == INIT_TYPE.OK){
			return;
		}
		if(m_bgm_source != null){
			return;
		}

		// サウンド用の箱を用意
		m_bgm_source = new CriAtomSource[2];
		for(int i = 0; i < 2; i++){
			GameObject obj = new GameObject("BGM");
			
			// Each source object is placed under the "sound" child of StaticManager when that
			// exists, and under SystemRoot otherwise.
			if(StaticManager.Instance == null){ // SystemRoot配下に作成		
				obj.transform.parent = SystemRoot.Instance.transform.Find("sound");
			}else{ // StaticManager配下に作成
				obj.transform.parent = StaticManager.Instance.transform.Find("sound");
			}
			CriAtomSource src = obj.AddComponent<CriAtomSource>();
			src.cueSheet = CUE_SHEET_NAME;
			m_bgm_source[i] = src;
		}
		// Starting at 1 means the first StartBGM flips to source 0.
		m_current_source = 1;
		m_fade_flag = false;

		m_enable = GameFunction.IsEnabled_BGM();
		m_initialized = INIT_TYPE.NONE;
	}

//------------------------------------------------------------------------------
	/**
	 * @brief BGM減衰用
	 * @param	bool	b	Bgm減衰
	 * @param	bool	continuous イベント連発の減衰※デフォルトは手動リセット
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static void Attenuate(bool b, bool continuous = false)
	{
		// Ignored while music is disabled or a fade-out is running, so ducking cannot interrupt a
		// stop. Attenuate(true) ducks the current source, and Attenuate(false) lets Update bring
		// it back to full volume.
		if(m_enable == false){
			return;
		}
		if(m_fade_flag == true){
			return;
		}
		m_attenuate_flag = b;
		m_attenuate_continuous = continuous;
		// A multiplier of zero (the initial value, or the value after a finished fade-out) is
		// reset to 1.0 so that ducking starts from full volume.
		if(m_fade_volume == 0.0f){
			m_fade_volume = 1.0f;
		}
		m_fade_source = m_current_source;
	}

//------------------------------------------------------------------------------
	/**
	 * @brief BGM 音量調整
	 * @param	void
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static void SetVolume(float value)
	{
		// Acts only on the current source and needs Initialize to have run. The stored value also
		// scales every fade step in Update.
		m_bgm_source[m_current_source].volume = value;
		m_current_volume = value;
	}
	
//------------------------------------------------------------------------------
	/**
	 * @brief BGM 現在の音量を取得
	 * @param	void
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static float GetVolume()
	{
		return m_bgm_source[m_current_source].volume;
	}

//------------------------------------------------------------------------------
	/**
	 * @brief BGM 再生
	 * @param	void
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static bool StartBGM(string name)
	{
		// enable == false の場合にターゲットbgm_name を記憶
		if(m_enable == false){
			// These early returns report true even though nothing plays. While music is disabled
			// the name is stored, but in NONE it is not stored.
			m_bgm_name = name;
			return true;
		}
		if(m_initialized == INIT_TYPE.NONE){
			return true;
		}
		// In ROM_ONLY, only cues on the ROM list get past this point.
		if(m_initialized == INIT_TYPE.ROM_ONLY){ // ROMでは同一名以外鳴らさない
			if(!CriAtomWrapper.IsRomSound(name)){ // ロムの管理ファイルに指定のサウンドがなければ抜ける
				return true;
			}
		}

		// 既に同名bgmが鳴っている場合は調整しない (acb再度読み込み時に鳴らさなくするため)
		if(m_bgm_name==name){
			return true;
		}

		// Starts the fade-out before the index flips, so the fading track and the new track sit on
		// different sources.
		StopBGM();

		m_bgm_name = name;

		// The XOR swaps the index: 1 becomes 0, and 0 becomes 1.
		m_current_source ^=  1;
		if(m_bgm_source != null) {
			// acb 切り替え
			m_bgm_source[m_current_source].cueSheet = CriAtomWrapper.IsRomSound(name) ? "ROM" : "BGM";
			
			//--------------------------------------------------------------------
			// 音量異常の不具合対応
			// 再生時に音量がmin設定で再生されることがある為、再生時に音量設定を行う
			//--------------------------------------------------------------------
			SetVolume(1.0f);
			//--------------------------------------------------------------------
	
			// cueIndex で再生するcueを指定する
			// → 指定するのは cueSheet に登録されている index であって cueId ではない
			m_bgm_source[m_current_source].Play(name);
		}else{
			return false;
		}
		return true;
	}
	
//------------------------------------------------------------------------------
	/**
	 * @brief BGM 停止
	 * @param	void
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static void StopBGM()
	{
		if(m_initialized == INIT_TYPE.NONE){ return; }
		if(m_bgm_source == null){ return; }
		// The name is cleared even when the source is not playing. The fade-out starts only when
		// the source is playing.
		m_bgm_name = string.Empty;
		if(m_bgm_source[m_current_source].status == CriAtomSource.Status.Playing){
			// The fade begins from the full multiplier and cancels any ducking on that source.
			m_fade_volume = 1.0f;
			m_fade_flag = true;
			m_attenuate_flag = false;
			m_attenuate_continuous = false;
			m_fade_source = m_current_source;
		}
	}
	
//------------------------------------------------------------------------------
	/**
	 * @brief BGM 再生中？
	 * @param	void
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static bool IsPlaying()
	{
		// Checks the requested name rather than the audio. It stays true while music is disabled
		// with a remembered track, and after Unload, which sets the name to "NONE".
		return (m_bgm_name != string.Empty);
	}

//------------------------------------------------------------------------------
	/**
	 * @brief BGM 指定BGM再生	再生中？
	 * @param	string bgm_name
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static bool IsPlaying( string bgm_name )
	{
		return m_bgm_name.Equals(bgm_name);
	}

//------------------------------------------------------------------------------
	/**
	 * @brief BGM 初期化チェック
	 * @param	void
	 * @return	void
	 */
//------------------------------------------------------------------------------
	public static bool CheckInitializedRom()
	{
		// Moves the state only from NONE to ROM_ONLY, and only once the "ROM" sheet exists and has
		// finished loading. It is meant to be polled.
		if(m_initialized == INIT_TYPE.NONE){
			CriAtomCueSheet cueSheet = CriAtom.GetCueSheet("ROM");
			if(cueSheet != null && !cueSheet.IsLoading){
				m_initialized = INIT_TYPE.ROM_ONLY;
			}
		}
		return (m_initialized != INIT_TYPE.NONE);
	}

	public static bool CheckInitialized()
	{
		// Moves the state from NONE or ROM_ONLY to OK once the "BGM" sheet has finished loading.
		// It returns true only in OK.
		if(m_initialized != INIT_TYPE.OK){
			CriAtomCueSheet cueSheet = CriAtom.GetCueSheet("BGM");
			if(cueSheet != null && !cueSheet.IsLoading){
				m_initialized = INIT_TYPE.OK;
			}
		}
		return (m_initialized == INIT_TYPE.OK);
	}
}
