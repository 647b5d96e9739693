/*
 * Runs the guild-versus-guild map screen. Start creates the map and HUD, registers the HUD and the
 * UI facade as map observers, hooks HUD actions and then runs LoadGvgData. LoadGvgData fetches map
 * data from the server, wraps it in a GvGDataWork and picks a side by phase. It then calls
 * LoadMapContents, which loads asset bundles through GvGMap and builds the map. A TimeCounter
 * built from the phase end time is ticked from Update through the Procedure; when it fires, a
 * confirmation dialog opens and the whole load runs again. Two PlayerPrefs keys remember the last
 * phase and repeat count seen, so the phase-change direction and the repeat notice play only when
 * those values differ.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GvG;

//====================================================
/// <summary>
/// GvGメイン画面
/// </summary>
public class GvGMain : SceneObject
{
  #region プロパティ

  /// <summary>
  /// Assigned in OnSingletonAwake and cleared in OnSingletonDestroy; being static lets GvgData be
  /// read by classes such as GvGMap without a reference to this component.
  /// </summary>
  private static GvGMain s_instance = null;

  /// <summary>
  /// Returns null before Awake and also during every reload, because LoadGvgData clears
  /// gvg_data_work before each request; callers must check for null.
  /// </summary>
  public static GvGDataWork GvgData
  {
    get
    {
      if( s_instance == null ){ return null; }
      if( s_instance.gvg_data_work == null ){ return null; }
      return s_instance.gvg_data_work;
    }
  }

  #endregion プロパティ

  #region 変数

  /// <summary>
  /// Stores "season_term_phase" of the last phase shown; LoadGvgData compares it with the current
  /// value to decide whether to play the phase-change direction.
  /// </summary>
  private const string PLAYER_PREFS_PHASE_KEY = "GVG_PHASE";
  /// <summary>
  /// Stores "season_term_repeatcount" last seen; it is blanked whenever the phase string changes,
  /// which suppresses the repeat dialog on the first visit of a new phase.
  /// </summary>
  private const string PLAYER_PREFS_REPEAT_COUNT_KEY = "GVG_REPEAT";

  public bool development = false;
  // テスト用データ
  public GameGvgMapResponse test_data = null;

  private GvGMap gvg_map;
  private GvGHUD gvg_hud;
  private GvgUIFacade gvg_ui;
  /// <summary>
  /// Replaced by a new object on each successful LoadGvgData; the HUD callbacks, LoadMapContents
  /// and the phase-transition dialog all read the current one.
  /// </summary>
  private GvGDataWork gvg_data_work;
  
  // フェーズタイマー
  private GvG.TimeCounter phase_timer = null;

  // これがtrueの間はFade表示を続ける
  private bool is_loading = true;

  //リクエスト
  ConnectBase connecter = new ConnectBase();

  /// <summary>
  /// FuncExec is pointed at the current phase timer's Update after each load, so Update ticks only
  /// the newest timer through proc.Execute.
  /// </summary>
  private Procedure proc = new Procedure();

  #endregion 変数

  /// <summary>
  /// Static values that moge reads and advances while building a response; the offsets are added to
  /// TimeManager.CurrentTime, so they share its units.
  /// </summary>
  public class Debug
  {
    public static long last_access_offset  = -10000;
    public static long phase_start_offset  = -30000;
    public static long phase_end_offset    =  30000;
    public static int  phase_id = 0;
    public static int  term_id = 0;
    public static int  user_guild_id = 0;
  }

  /// <summary>
  /// Builds a GameGvgMapResponse locally. Each guild gets three locations with point_robbed equal
  /// to point_max and ten defenders whose order and user_id run from 0 to 9. Each defender's
  /// location_id comes from the int overload of Random.Range, whose upper bound is exclusive, so it
  /// is 0, 1 or 2.
  /// </summary>
  private static GameGvgMapResponse moge()
  {
    // Zero is treated as unset; the first call copies the player's guild id so the "my" locations
    // and defenders carry it.
    if( Debug.user_guild_id == 0 )
    {
      Debug.user_guild_id = UserDataManager.GuildID;
    }

    GameGvgMapResponse data = new GameGvgMapResponse();

    SvGvGGuild my_guild = new SvGvGGuild();
    SvGvGGuild enmy_guild = new SvGvGGuild();

    my_guild.guild_name = "poge";

    my_guild.locations = new SvGvGLocation[3];
    my_guild.locations[0] = new SvGvGLocation();
    my_guild.locations[0].guild_id = Debug.user_guild_id;
    my_guild.locations[0].location_id = 10;
    my_guild.locations[0].point_robbed = 3;
    my_guild.locations[0].point_max = 3;
    my_guild.locations[1] = new SvGvGLocation();
    my_guild.locations[1].guild_id = Debug.user_guild_id;
    my_guild.locations[1].location_id = 2;
    my_guild.locations[1].point_robbed = 3;
    my_guild.locations[1].point_max = 3;
    my_guild.locations[2] = new SvGvGLocation();
    my_guild.locations[2].guild_id = Debug.user_guild_id;
    my_guild.locations[2].location_id = 4;
    my_guild.locations[2].point_robbed = 3;
    my_guild.locations[2].point_max = 3;

    my_guild.defenders = new SvGvGDefender[10];
    for(int n=0; n<10; n++)
    {
      my_guild.defenders[n] = new SvGvGDefender();
      my_guild.defenders[n].location_id = UnityEngine.Random.Range(0, my_guild.locations.Length);
      my_guild.defenders[n].guild_id = Debug.user_guild_id;
      my_guild.defenders[n].order = n;
      my_guild.defenders[n].user_id = n;
    }

    enmy_guild.guild_name = "hage";

    enmy_guild.locations = new SvGvGLocation[3];
    enmy_guild.locations[0] = new SvGvGLocation();
    enmy_guild.locations[0].guild_id = 1000;
    enmy_guild.locations[0].location_id = 8;
    enmy_guild.locations[0].point_robbed = 3;
    enmy_guild.locations[0].point_max = 3;
    enmy_guild.locations[1] = new SvGvGLocation();
    enmy_guild.locations[1].guild_id = 1000;
    enmy_guild.locations[1].location_id = 15;
    enmy_guild.locations[1].point_robbed = 3;
    enmy_guild.locations[1].point_max = 3;
    enmy_guild.locations[2] = new SvGvGLocation();
    enmy_guild.locations[2].guild_id = 1000;
    enmy_guild.locations[2].location_id = 20;
    enmy_guild.locations[2].point_robbed = 3;
    enmy_guild.locations[2].point_max = 3;

    enmy_guild.defenders = new SvGvGDefender[10];
    for(int n=0; n<10; n++)
    {
      enmy_guild.defenders[n] = new SvGvGDefender();
      enmy_guild.defenders[n].location_id = UnityEngine.Random.Range(0, enmy_guild.locations.Length);
      enmy_guild.defenders[n].guild_id = 1000;
      enmy_guild.defenders[n].order = n;
      enmy_guild.defenders[n].user_id = n;
    }

    // phase_id cycles 1, 2, 3, 1 and each wrap increments term_id. From the initial 0, four calls
    // give 1, 2, 3, then 1 with term_id 1.
    Debug.phase_id ++;
    if( Debug.phase_id > 3 )
    {
      Debug.phase_id = 1;
      Debug.term_id ++;
    }

    data.map_data = new SvGvGMap();
    data.map_data.attack_map_tex = "_map_area_gvg_500_.prefab";
    data.map_data.defence_map_tex = "_map_area_gvg_501_.prefab";
    data.enmy_guild = enmy_guild;
    data.my_guild = my_guild;
    data.phase_id = Debug.phase_id;

    if( Debug.phase_id == 3 ){
      data.last_gvg_access = TimeManager.CurrentTime + Debug.last_access_offset;      
    }else{
      data.last_gvg_access = TimeManager.CurrentTime + Debug.last_access_offset;      
    }

    // With the default offsets the phase began 30000 units before now and ends 30000 after, and
    // the last access is 10000 before now.
    data.start_time      = TimeManager.CurrentTime + Debug.phase_start_offset;
    data.end_time        = TimeManager.CurrentTime + Debug.phase_end_offset ;

    return data;
  }


  /// <summary>
  /// Returns a three-element array with every element null.
  /// </summary>
  private static SvGvgMapUpdate[] hoge()
  {
    SvGvgMapUpdate[] update_array = new SvGvgMapUpdate[3];
    return update_array;
  }


  //===========================================
  // オーバーライド
  //===========================================
  override public void SetEnableWhenWindowActive( bool enable ){}

  /// <summary>
  /// Awake
  /// </summary>
  protected override void OnSingletonAwake()
  {
    // Read from this GameObject here, so it is set before Start registers it as a map observer.
    gvg_ui = GetComponent<GvgUIFacade>();
    
    this.gameObject.layer = LayersDefine.UI_3D;
    is_loading = true;

    // Set before the base Awake runs, so GvgData works as soon as initialisation continues.
    s_instance = this;
    
    base.OnSingletonAwake();
  }
  
  /// <summary>
  /// OnDestroy
  /// </summary>
  protected override void OnSingletonDestroy()
  {
    base.OnSingletonDestroy();
    // Cleared after the base teardown, so GvgData returns null once the screen is gone.
    s_instance = null;
  }

  /// <summary>
  /// シーンロードが終了しているかチェック
  /// </summary>
  public override bool IsSceneLoadCompleted()
  {
    // The scene loader sees completion only after LoadMapContents has finished loading assets and
    // waiting for the fade, or after a failed request in LoadGvgData.
    return !is_loading;
  }

  //===========================================
  // マップ通信、表示
  //===========================================

	// Use this for initialization
	IEnumerator Start()
  {
    //マップ生成
    gvg_map = GvGMap.Create();

    //HUD
    UIManager.BeginGroup("gvg");
    gvg_hud = GvGHUD.Create();
    UIManager.EndGroup();
    
    //マップにGvGHUDからのMapUpdate、Symbolのタッチイベントが来るようにする
    gvg_map.AddObserver(gvg_hud);

    //マップに演出からのシンボルクリックのコールバックリストに登録する
    gvg_map.AddObserver(gvg_ui);

    //HUDからのイベントコールバックを登録
    gvg_hud.SetResponseCallback(
      ( GvGHUD.Action action )
      =>
      {
        // Every action, including the facade notification below, is ignored once less than one
        // second remains. At 0.6 seconds left nothing happens, so no reload or map switch starts
        // while the phase timer is about to fire.
        if( 1 <= phase_timer.TotalSeconds )
        {  //フェーズ終了直前はコマンドを受け付けない

          if( action == GvGHUD.Action.MoveMyMap )
          {        
            // Switches to a side already in memory without a new request; null updates mean no
            // battle log is loaded or replayed, and the switch fades.
            StartCoroutine( LoadMapContents( gvg_data_work.MySide, null, true, false ) );
          }
          else 
          if( action == GvGHUD.Action.MoveEnemyMap )
          {        
            StartCoroutine( LoadMapContents( gvg_data_work.EnemySide, null, true, false ) );
          }
          else
          if( action == GvGHUD.Action.MapUpdateButton )
          {
            // The update and battle-log buttons both refetch with a fade; the log replay itself
            // happens inside LoadGvgData when the data reports IsUpdateReqiered.
            StartCoroutine( LoadGvgData( true ) );  
          }
          else
          if( action == GvGHUD.Action.PlayBattleLogButton )
          {
            StartCoroutine( LoadGvgData( true ) );  
          }

          // The facade is told about every accepted action, after any map load above has been
          // started.
          gvg_ui.OnHUDAction( action );
        }
      }
    );

    // The first load runs without a fade; Start ends only when it completes.
    yield return StartCoroutine( LoadGvgData(false) );
  }

  /// <summary>
  /// Fades to black, closes the member list, requests map data and waits for the request. It then
  /// chooses the side by phase, rebuilds the phase timer, updates the PlayerPrefs keys and either
  /// sends the player to the guild screen or loads the map, plays the phase direction and battle
  /// log, and requests a phase tutorial.
  /// </summary>
  private IEnumerator LoadGvgData( bool do_fade )
  {
    //フェード処理
    if( do_fade )
    {
      Fade.Start( Color.black, 0.5f );
      while( !Fade.IsDone ) yield return null;
    }

    // Waits until the HUD reports the member list closed before the data it was built from is
    // discarded.
    gvg_hud.CloseMemberList();
    while( gvg_hud.IsOpenMemberList() ){ yield return null; }

    // Cleared so the null check after the request can tell success from failure, since the
    // callback assigns it only on success.
    gvg_data_work = null;

    connecter.Request(
      GameGvgMapRequest.Create(),
      (bool i_success, ServerWebResponse i_response)=>
      {
        if( i_success )
        {
          GameGvgMapResponse map_data = (GameGvgMapResponse)i_response;
          gvg_data_work = new GvGDataWork( map_data );
          // Battle logs go to the update player as soon as data arrives; ApplyUpdates in
          // LoadMapContents prepares them after the map is rebuilt.
          gvg_map.SetUpdates( gvg_data_work.MapUpdateWorks );
        }
      },false, true, OnServerErrorMessage
    );

    // The request callback has run by the time this loop exits, so gvg_data_work reflects the
    // outcome.
    while( connecter.IsConnecting ){ yield return null; }

    // On failure the previous screen stays as it was; the black fade is cleared and is_loading is released.
    if( gvg_data_work == null )
    {
      is_loading = false;
      if( do_fade ){ Fade.Start( Color.clear, 0.5f ); }
      yield break;
    }

    bool back_to_guild = false;

    GvGGuildDataWork map_work = null;
    // PREPARE and PROVISION show the player's own side, while BATTLE and RESULT show the enemy
    // side.
    switch( gvg_data_work.PhaseId )
    {
      case GvGDataWork.PREPARE:
      case GvGDataWork.PROVISION:
        map_work = gvg_data_work.MySide;
        break;
      
      case GvGDataWork.BATTLE:
        map_work = gvg_data_work.EnemySide;
        break;
          
      case GvGDataWork.RESULT:
        map_work = gvg_data_work.EnemySide;
        // In RESULT, a last access earlier than the phase start sends the player to the guild
        // screen through Guild.Check instead of showing the map.
        if( gvg_data_work.LastAccessTime < gvg_data_work.PhaseStartTime )
        {
          back_to_guild = true;
        }
        break;
    }

    // A new timer is made for each load, and OnPhaseTransition runs when it reaches the phase end
    // time.
    phase_timer = new TimeCounter( gvg_data_work.PhaseEndTime );
    phase_timer.AddTimeReachEvent( OnPhaseTransition );
    proc.FuncExec = phase_timer.Update;

    string saved_phase = PlayerPrefs.GetString( PLAYER_PREFS_PHASE_KEY, string.Empty );
    string now_phase   = string.Format( "{0}_{1}_{2}", gvg_data_work.SeasonId, gvg_data_work.TermId, gvg_data_work.PhaseId );
    bool phase_changed = false;

    // Example: stored "3_2_1" and now "3_2_2" differ, so the new string is saved and the repeat
    // key is blanked, which keeps the repeat dialog from opening on this visit.
    if( saved_phase != now_phase )
    {
      phase_changed = true;
      PlayerPrefs.SetString( PLAYER_PREFS_PHASE_KEY, now_phase );
      PlayerPrefs.SetString( PLAYER_PREFS_REPEAT_COUNT_KEY, string.Empty );
    }

    if( back_to_guild )
    {
      Guild.Check();
    }
    else
    {
      BgmManager.StartBGM( gvg_data_work.Bgm );    // BGM

      gvg_hud.SetData( gvg_data_work );
      gvg_hud.ResetStartAnimation();

      // A match exists when the enemy side is present with a non-empty guild name; without one,
      // the cloud overlay is loaded over the map.
      bool mached = ( gvg_data_work.EnemySide != null )
                 && ( ! string.IsNullOrEmpty( gvg_data_work.EnemySide.GuildName ) );

      // Updates are passed only when IsUpdateReqiered, so hero textures for the logs are loaded
      // and the update player is prepared.
      yield return StartCoroutine( LoadMapContents( map_work, gvg_data_work.IsUpdateReqiered ? gvg_data_work.MapUpdateWorks : null, do_fade, ( ! mached ) ) );
      if( phase_changed )
      {
        yield return StartCoroutine( gvg_ui.Direct_PhaseChange( gvg_data_work.PhaseId ) );
      }

      if( gvg_data_work.IsUpdateReqiered )  //戦闘中
      {
        // Skipping stops playback and rebuilds the same side with no updates and no fade, leaving
        // the map in its final state; the wait loop below ends once the map reports it is no
        // longer playing.
        GvGSkipButton skip_btn = GvGSkipButton.Create( ()=>
          {
            gvg_map.StopUpdatePlayer();
            StartCoroutine( LoadMapContents( map_work, null, false, ( ! mached ) ) );
          }
        );

        gvg_map.Play();
        while( gvg_map.IsUpdatePlaying ){ yield return null; }

        skip_btn.Close();
      }

      gvg_hud.PlayStartAnimation();

      string saved_repeat = PlayerPrefs.GetString( PLAYER_PREFS_REPEAT_COUNT_KEY, string.Empty );
      string now_repeat   = string.Format( "{0}_{1}_{2}", gvg_data_work.SeasonId, gvg_data_work.TermId, gvg_data_work.MySide.RepeatCount );
      // Example: stored "3_2_1" and now "3_2_2" with a count of 2 opens the notice. After a phase
      // change the stored value is empty, so no notice opens, and a count of 0 never opens it.
      if( ( saved_repeat != string.Empty )
       && ( gvg_data_work.MySide.RepeatCount != 0 )
       && ( saved_repeat != now_repeat ) )
      {
        DialogMessage.Open( DIALOG_KIND.GVG_INFO_REPEAT, null, null ); 
      }

      // Stored on every map visit, so the notice fires once per change of the repeat count.
      PlayerPrefs.SetString( PLAYER_PREFS_REPEAT_COUNT_KEY, now_repeat );
      
      // PREPARE has no case here, so that phase requests no tutorial.
      switch( gvg_data_work.PhaseId )
      {
        case GvGDataWork.PROVISION:
          TutorialManager.RequestTutorial_Ingame( TutorialIngameDef.GUILD_GvgMap_Provision );
          break;
        case GvGDataWork.BATTLE:
          TutorialManager.RequestTutorial_Ingame( TutorialIngameDef.GUILD_GvgMap_Battle );
          break;
        case GvGDataWork.RESULT:
          TutorialManager.RequestTutorial_Ingame( TutorialIngameDef.GUILD_GvgMap_Result );
          break;

      }
    }
  }

  /// <summary>
  /// Starts the map's bundle load and waits for it and for any fade to black. It then releases
  /// is_loading, points the HUD at the side, rebuilds the map, prepares log playback when updates
  /// were given and fades back in. If the map is already loading, the new request is dropped and
  /// this loop waits on the load in progress.
  /// </summary>
  private IEnumerator LoadMapContents( GvGGuildDataWork work, GvgAttackLogWork[] map_updates, bool do_fade, bool need_cloud )
  {
    //フェード処理
    if( do_fade )
    {
      Fade.Start( Color.black, 0.5f );
    }

    //非同期ロード開始
    gvg_map.StartLoadAssetBundles( work, map_updates, need_cloud );
    while( gvg_map.is_loading ) yield return null;

    //フェードインを待機
    if( do_fade ){ while( !Fade.IsDone ) yield return null; }
    // The first time this is reached, IsSceneLoadCompleted starts returning true.
    is_loading = false;

    //リソースが揃ったら表示
    gvg_hud.SwitchGuildTo( work );
    // Uses the phase of the current data work, so this must run after LoadGvgData has set it.
    gvg_hud.SetPhase( gvg_data_work.PhaseId );

    gvg_map.InstantiateContents( work );

    // ApplyUpdates must follow InstantiateContents, because it hands the update player the
    // location list that instantiation rebuilds.
    if( map_updates != null ){ gvg_map.ApplyUpdates(); }

    //暗転を解除
    if( do_fade )
    {
      Fade.Start( Color.clear, 0.5f );
    }

    // Waits one frame, then for any running fade, including one started by a caller without
    // do_fade.
    yield return null;
    while( !Fade.IsDone ) yield return null;
  }

  /// <summary>
  /// Update
  /// </summary>
  private void Update()
  {
    // Ticks the phase timer through FuncExec once a load has set it.
    proc.Execute();

    if( gvg_data_work != null && phase_timer != null )
    {
      // The remaining time is pushed to the HUD every frame once both data and timer exist.
      gvg_hud.SetLeftTime( gvg_data_work.PhaseId, phase_timer.left_hour, phase_timer.left_min, phase_timer.left_sec );
    }
  }

  /// <summary>
  /// フェーズ遷移のメッセージ
  /// </summary>
  private void OnPhaseTransition()
  {
    // The timer callback is synchronous, so the waiting part runs as a coroutine.
    StartCoroutine( _OnPhaseTransition() );
  }

  private IEnumerator _OnPhaseTransition()
  {
    // Waits for the battle replay and any UI direction to finish before windows are closed.
    while( gvg_map.IsUpdatePlaying || gvg_ui.IsDirectionPlaying ){ yield return null; }

    gvg_ui.CloseAllWindow();
    gvg_hud.CloseMemberList();

    UIDialogData dialog = new UIDialogData(
      "GVG_TRANS_PHASE_CONFIRM_TITLE",
      "GVG_TRANS_PHASE_CONFIRM_TEXT",
      DialogBase.Type.NoCancel,
      "DIALOG_BUTTON_OK",
      "DIALOG_BUTTON_OK"
    );
    DialogMessage.Open( dialog, null, (WindowResponse.Reply reply)=>
      {
        // Leaving RESULT refreshes the user's GvG deck before the reload.
        if( gvg_data_work.PhaseId == GvGDataWork.RESULT )
        {
          UserDataManager.RefreshUserGvgDeck();
        }

        StartCoroutine( LoadGvgData( true ) );
      },
      true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true
    );
  }

  #region エラーハンドル
  /// <summary>
  /// Returning true means this code handled the error itself; for GVG_EVENT_NOT_FOUND it leaves the screen.
  /// </summary>
  private bool OnServerErrorMessage( ServerWebResponse resp )
  {
    // Returning false for any other code leaves the error to the connection's default handling.
    if( resp.res_code == ResCode.GVG_EVENT_NOT_FOUND )
    {
      SendMessageBack();
      return true;
    }
    else
    {
      return false;
    }
  }

  private void SendMessageBack()
  {
    bool     is_play_sound        = true;
    bool     is_push_scene_switch = false;
    // Goes back a scene with sound and without a push scene switch.
    SceneManager.BackScene( is_play_sound, is_push_scene_switch );
  }
  #endregion
}
