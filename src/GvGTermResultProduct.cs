/*
 * Plays the GvG term result dialog. Create instantiates the prefab and calls Setup, which decides
 * win, draw or lose from the two point totals. Setup then prepares the title, gauge, SD textures,
 * flash and reward text, hooks the tap listener and starts the phase chain. Phases 1 to 3 are
 * coroutines that each call PlayNextPhase when they finish: the intro animation, the gauge
 * count-up, then the result animation, a tap and the close animation. Phase 4 clears the stored
 * guild result and destroys the dialog, and GvGTermResultInfo polls Phase to know when that has
 * happened.
 */
using UnityEngine;
using System.Collections;
using System;

public class GvGTermResultProduct : MonoBehaviour
{
    private const string ANIM_NAME_1    = "GvgBattleResult1";
    private const string ANIM_NAME_2    = "GvgBattleResult2";
    private const string ANIM_NAME_LOSE = "GvgBattleResult2_lose";
    private const string ANIM_NAME_DRAW = "GvgBattleResult2_draw";
    private const string ANIM_NAME_CLOSE = "GvgBattleResultClose";

	#region SerializeField
    [SerializeField]
    Animation   m_animation;
    [SerializeField]
    UILabel     m_title;
    [SerializeField]
    GameObject  m_title_frame;
    [SerializeField]
    Color       m_title_color_win;
    [SerializeField]
    Color       m_title_color_lose;
    [SerializeField]
    Color       m_title_color_draw;
    [SerializeField]
    UILabel     m_vs;

    [SerializeField]
    float m_gauge_product_duration = 0.8f;
    [SerializeField]
    GvGSeasonResultProductCell  m_gauge_set;
    [SerializeField]
    GameObject  m_player_lose_set;
    [SerializeField]
    GameObject  m_enemy_lose_set;
    [SerializeField]
    UITexture   m_tex_right;
    [SerializeField]
    UITexture   m_tex_left;
    [SerializeField]
    UILabel     m_reward_title;
    [SerializeField]
    UICustomLabel     m_reward_text;
    
    [SerializeField]
    GameObject m_flase_set;

    private Texture2D m_win_sd_tex;
    private Texture2D m_lose_sd_tex;

    [SerializeField]
    UIEventListener  m_event_listener;
	#endregion

	#region header
    private static string GvGResultSDPath = "Assets/Download/Textures/GvG/Result/";
    public static string WinSDPath
    {
        get { return GvGResultSDPath + "win.png"; }
    }
    public static string LoseSDPath
    {
        get { return GvGResultSDPath + "lose.png"; }
    }

    public static string[] SDPathList
    {
        get
        {
            // Builds a new two-element array on every read, with the win path first.
            return new string[2] { WinSDPath, LoseSDPath };
        }
    }
	#endregion

	#region make
    /// <summary>
    /// m_term_result is set only through the ResultData setter.
    /// </summary>
    enum TermResult
    {
        WIN,
        DRAW,
        LOSE,
    }
    /// <summary>
    /// Releases the asset bundles behind both SD textures loaded in LoadSDTexture, then runs the
    /// manager's pending unloads.
    /// </summary>
    void OnDestroy(){
        AssetBundleData.Unload(WinSDPath,true);
        AssetBundleData.Unload(LoseSDPath,true);
        AssetBundleManager.UnloadExec();
    }

    public static GvGTermResultProduct Create( SvGvGTermResult result_data )
    {
        // Runs Setup immediately, so the phase chain has already started by the time the caller
        // gets the component.
        var go = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/GvG/gvg_battle_result.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center );
        var com = go.GetComponent<GvGTermResultProduct>();
        com.Setup( result_data );
        return com;
    }

	#endregion

	#region enum
    System.Action<GameObject> on_tap_event;
	#endregion

	#region properties
    public int Phase 
    {
        get { return m_phase; }
    }
	#endregion

	#region member
    int m_phase;

    TermResult m_term_result;

    SvGvGTermResult m_result_data;
    private  SvGvGTermResult ResultData 
    {
        get
        {
            return m_result_data;
        }
        set
        {
            m_result_data = value;

            // The outcome comes only from the two point totals. my_point 120 against en_point 100
            // is WIN, 100 against 100 is DRAW, and 90 against 100 is LOSE.
            if( m_result_data.my_point > m_result_data.en_point )
            {
                m_term_result = TermResult.WIN;
            }
            else if(  m_result_data.my_point ==m_result_data.en_point )
            {
                m_term_result = TermResult.DRAW;
            }
            else
            {
                m_term_result = TermResult.LOSE;
            }
        }
    }
	#endregion

	#region OVERRIDE_METHOD
    public void Setup( SvGvGTermResult result_data )
    {
        // Must run first, because SetTitle, SetFlash and the later phases all read m_term_result,
        // which this assignment sets.
        ResultData = result_data;
        SetTitle();

        SetGaugeInit();

        LoadSDTexture();

        SetFlash();

        SetRewards();

        m_event_listener.onClick = OnTap;

        //  最初のフェーズの実行
        m_phase = 0;
        // m_phase starts at 0 and PlayNextPhase increments it before dispatching, so this call
        // runs Phase1.
        PlayNextPhase();
    }

    void LoadSDTexture()
    {
        m_win_sd_tex  = ResourceLoader.Load( WinSDPath  ) as Texture2D;
        m_lose_sd_tex = ResourceLoader.Load( LoseSDPath ) as Texture2D;
    }

    void SetTitle()
    {
        string title = string.Empty;
        switch( m_term_result )
        {
            case TermResult.WIN:
                m_title_frame.SetActive(true);
                title = Localization.Get( "GVG_TERM_RESULT_TITLE_WIN" );
                m_title.gradientBottom = m_title_color_win;
                break;
            case TermResult.DRAW:
                m_title_frame.SetActive(false);
                title = Localization.Get( "GVG_TERM_RESULT_TITLE_DRAW" );
                m_title.gradientBottom = m_title_color_draw;
                break;
            case TermResult.LOSE:
                m_title_frame.SetActive(false);
                title = Localization.Get( "GVG_TERM_RESULT_TITLE_LOSE" );
                m_title.gradientBottom = m_title_color_lose;
                break;
        }

        m_title.text = title;
    }

    void SetGaugeInit()
    {
        // Only prepares the gauge. Its count-up is started later, in Phase2.
        m_gauge_set.Setup( ResultData, true );
    }

    void SetFlash()
    {
        if( m_term_result == TermResult.WIN )
        {
            m_flase_set.SetActive( true );
        }
        else
        {
            m_flase_set.SetActive( false );
        }
    }

    void SetRewards()
    {
        m_reward_title.text = Localization.Get( "GVG_TERM_RESULT_MESSAGE_TITLE" );
        
        // A non-empty server text takes priority and goes through SetTagText so its tags are
        // parsed. Otherwise the localized default is set as plain text.
        if( m_result_data.result_info_text != null && m_result_data.result_info_text.Length > 0 )
        {
            // 貢献度報酬に関する特別なメッセージが設定されている場合はそっちを優先して表示する
            m_reward_text.SetTagText(m_result_data.result_info_text);
        }
        else
        {
            // 特別なメッセージがない場合は通常のメッセージを設定
            m_reward_text.text = Localization.Get( "GVG_TERM_RESULT_MESSAGE_TEXT" );
        }
    }

    /// <summary>
    /// Each phase calls this again when it finishes, chaining phases 1 to 4. Phase4 runs
    /// synchronously, and any value above 4 does nothing.
    /// </summary>
    void PlayNextPhase()
    {
        m_phase++;
        if( Phase == 1 )
        {
            StartCoroutine( Phase1() );
        }
        else if( Phase == 2 )
        {
            StartCoroutine( Phase2() );
        }
        else if( Phase == 3 )
        {
            StartCoroutine( Phase3() );
        }
        else if( Phase == 4 )
        {
            Phase4();
        }
    }

    IEnumerator Phase1()
    {
        m_animation.Play( ANIM_NAME_1 );
        while( m_animation.isPlaying )
        {
            yield return null;
        }

        PlayNextPhase();
    }

    IEnumerator Phase2()
    {
        // Waits until the gauge reports CompleteCountUp. The SD textures appear only after the
        // count-up, followed by a 0.2 second pause.
        m_gauge_set.PlayCountUp( m_gauge_product_duration );
        while( !m_gauge_set.CompleteCountUp )
        {
            yield return null;
        }

        SetSDTex();

        yield return new WaitForSeconds(0.2f);

        PlayNextPhase();
    }

    void SetSDTex()
    {
        switch( m_term_result )
        {
            // WIN puts the win image on the left and the lose image on the right. LOSE swaps them,
            // and DRAW clears both.
            case TermResult.WIN:
                m_tex_left.mainTexture   = m_win_sd_tex;
                m_tex_right.mainTexture  = m_lose_sd_tex;
                break;
            case TermResult.LOSE:
                m_tex_left.mainTexture  = m_lose_sd_tex;
                m_tex_right.mainTexture = m_win_sd_tex;
                
                break;
            case TermResult.DRAW:
                m_tex_right.mainTexture  = null;
                m_tex_left.mainTexture   = null;
                break;
        }
    }

    IEnumerator Phase3()
    {
        PlayJingle();

        switch ( m_term_result )
        {
            case TermResult.WIN:  m_animation.Play( ANIM_NAME_2 );      break;
            case TermResult.DRAW: m_animation.Play( ANIM_NAME_DRAW );   break;
            case TermResult.LOSE: m_animation.Play( ANIM_NAME_LOSE );   break;
        }

        while( m_animation.isPlaying )
        {
            yield return null;
        }

        // The tap handler is installed only after the result animation ends. Taps during phases 1
        // and 2, or during that animation, reach OnTap while on_tap_event is null and are ignored.
        bool tap = false;
        on_tap_event = (obj)=>
        {
            tap = true;
        };
        while( !tap )
        {
            yield return null;
        }

        m_animation.Play( ANIM_NAME_CLOSE );
        while( m_animation.isPlaying )
        {
            yield return null;
        }
        // Cleared after the close animation, so taps made after this point do nothing.
        on_tap_event = null;

        PlayNextPhase();
    }

    void PlayJingle()
    {
        switch ( m_term_result )
        {
            case TermResult.WIN:  SeManager.PlayJingle( "ME_03" ); break;
            case TermResult.DRAW: SeManager.PlayJingle( "ME_01" ); break;
            case TermResult.LOSE: SeManager.PlayJingle( "ME_02" ); break;
        }
    }

    void Phase4()
    {
        // Clears the guild's stored term result before destroying the dialog. Phase already reads
        // 4 here, which is what GvGTermResultInfo waits for.
        Guild.GvGTermResultData = null;
        UIManager.DestroyUIObject( gameObject );    // ui destroy.
    }

    /// <summary>
    /// Click entry point wired in Setup. It forwards taps only while Phase3 has a handler
    /// installed.
    /// </summary>
    void OnTap( GameObject go )
    {
        if( on_tap_event != null )
        {
            on_tap_event(go);
        }
    }
	#endregion

}
