/*
 * Shows one row of a friend list and passes its button presses on to listeners. A caller resets
 * the cell with Init, assigns CanRequest and the event handlers, and then calls SetFrinedData.
 * SetFrinedData picks a button layout from the tab type and fills the name, level, last-login
 * text, hero icon, league labels and honors from the same SvFriendProfileData. Clicks raise one of
 * four events that carry that data, except release, which first asks for confirmation in a dialog.
 * When a share quest is available, Update counts its remaining time down every frame and disables
 * that button once the time runs out.
 */
using UnityEngine;
using System;

public class FriendCell : MonoBehaviour {
  /// <summary>
  /// ボタンタイプ
  /// </summary>
  [System.Serializable]
  private class FriendCellButton {
    [SerializeField] private UIButton m_button;   //!< ボタン
    [SerializeField] private UILabel m_label;     //!< ラベル
    [SerializeField] private UISprite m_bg;       //!< 背景
    /// <summary>
    /// m_default_color and m_bg_color only hold meaningful values while m_is_gray is true; SetGray
    /// fills them and Init puts them back.
    /// </summary>
    private Color m_default_color;                //!< グレー前のボタン色
    private Color m_bg_color;                     //!< グレー前の背景色
    private bool  m_is_gray;                      //!< グレーアウト中か

    /// <summary>
    /// ボタンの情報を初期化
    /// </summary>
    public void Init()
    {
      // SetEventDelegate adds to onClick rather than replacing it, so clearing it here stops a
      // reused cell from firing the previous row's handlers along with the new ones.
      m_button.onClick.Clear();
      // Every button starts hidden and enabled, and SetButtons then shows only the ones the tab
      // needs, so any button a tab does not use stays hidden.
      SetActive(false);
      SetEnable(true);
      if( m_is_gray ) {
        m_button.defaultColor = m_default_color;
        m_bg.color = m_bg_color;
        m_is_gray = false;
      }
    }

    /// <summary>
    /// ボタンほけ分表示のセットを行う
    /// </summary>
    public void SetActive( bool is_active ) {
      m_button.gameObject.SetActive( is_active );
    }

    /// <summary>
    /// ボタンの有効無効切り替え
    /// </summary>
    public void SetEnable( bool is_enable ) {
      m_button.isEnabled = is_enable;
    }

    /// <summary>
    /// ラベルテキストセット
    /// </summary>
    public void SetLabelText( string text ) {
      m_label.text = text;
    }

    /// <summary>
    /// ボタンのイベントの追加を行う
    /// </summary>
    public void SetEventDelegate( EventDelegate.Callback event_delegate ) 
    {
      EventDelegate.Add( m_button.onClick, event_delegate );
    }

    /// <summary>
    /// ボタンのスプライトを設定
    /// </summary>
    public void SetSpriteName( string sprite_name ) {
      // The background sprite and the button's normal sprite are set together so that the idle
      // look matches the new sprite.
      m_bg.spriteName = sprite_name;
      m_button.normalSprite = sprite_name;
    }

    /// <summary>
    /// スプライトをグレーアウト
    /// </summary>
    public void SetGray() {
      // The colors before graying are kept so Init can restore them when the cell is reused.
      if( !m_is_gray ) {
        // The colors are captured only on the first call; otherwise a second SetGray would save
        // gray as the color to restore.
        m_default_color = m_button.defaultColor;
        m_bg_color = m_bg.color;
        m_is_gray = true;
      }
      m_button.GetComponent<UIButton>().defaultColor = Color.gray;
      m_bg.color = Color.gray;
    }
  }

  // ボタンのスプライト名
  private const string BTN_SPRITE_NAME_YES      = "common_button_yes";
  private const string BTN_SPRITE_NAME_NO       = "common_button_no";
  private const string BTM_SPRITE_NAME_ENTER    = "common_button_enter";
  private const string BTM_SPRITE_SHARE_QUEST   = "common_button_friendquest";

  // m_buttons の番号
  public static class ButtonType {
    /// <summary>
    /// This is an index into m_buttons; SetButtons addresses buttons 0 to 3 directly by number.
    /// </summary>
    public const int Main = 0;
  }

  /// <summary>
  /// Tab 0, and any unknown tab, uses indices 0 to 3, so this array needs at least four entries.
  /// </summary>
  [SerializeField] private FriendCellButton[]         m_buttons;            //!< ボタンのハンドル
  [SerializeField] private UILabel                m_friend_name;        //!< 友達の名前
  [SerializeField] private UILabel                m_friend_level;       //!< 友達のレベル
  [SerializeField] private UILabel                m_last_login_date;    //!< 最終ログイン日
  [SerializeField] private UISprite               m_bg;                 //!< 背景画像
  [SerializeField] private Transform              m_icon_node;          //!< アイコンのノード
  [SerializeField] private UILabel                m_share_quest;        //!< 共闘クエスト用の時間
  [SerializeField] private UILeagueLabel          m_league_pvp;         //!< pvpリーグラベル
  [SerializeField] private UILeagueLabel          m_league_ga;          //!< gaリーグラベル
  [SerializeField] private HonorCell              m_honor_cell;         //!< 称号データ

  private SvFriendProfileData   m_friend_data; //!< フレンドデータ
  private int                   m_tab_type;    //!< タブのタイプ
  private HeroIcon              m_hero_icon;   //!< アイコン

  // 共闘クエスト関連
  private DateTime              m_share_quest_end;      //!< 共闘クエストの終了時刻
  /// <summary>
  /// This flag is set only when SetButtons shows the share quest button, and while it is true
  /// Update refreshes m_share_quest every frame against m_share_quest_end.
  /// </summary>
  private bool                  m_occured_share_quest;  //!< 共闘クエストが発生したか
  
  /// <summary>
  /// Tab 2 calls this with the friend's user_id to decide whether the request button starts
  /// enabled; Init clears it, so it must be assigned after Init and before SetFrinedData.
  /// </summary>
  public System.Func<int, bool> CanRequest;  

  ///<summary>
  /// 訪問ボタン
  ///</summary>
  public event System.Action<SvFriendProfileData> eventVisitAction;

  /// <summary>
  /// メインボタン
  /// </summary>
  public event System.Action<SvFriendProfileData> eventMainAction;

  /// <summary>
  /// サブボタン
  /// </summary>
  public event System.Action<SvFriendProfileData> eventSubAction;

  /// <summary>
  /// ストーリー戦ボタン
  /// </summary>
  public event System.Action<SvFriendProfileData> eventSimulationBattleAction;

  void Awake() {
  }

  /// <summary>
  ///　解放ボタンが押されたら
  /// </summary>
  void OnClicked_Relase() {
    // Release raises no event here; only a YES reply in the dialog does, through
    // CloseRelaseConfirmDialog.
    OpenRelaseConfirmDialog();
  }

  /// <summary>
  /// 承認ボタンが押されたら
  /// </summary>
  void OnClicked_Approve() {
    // eventMainAction is shared by approve, request and confirmed release, so which action it
    // means depends on the tab the cell was filled for.
    if( eventMainAction != null ){
      SeManager.PlaySelect();
      eventMainAction( m_friend_data );
    }
  }
      
  /// <summary>
  /// 拒否ボタンが押されたら
  /// </summary>
  void OnClicked_Deny() 
  {
    // eventSubAction is shared in the same way by deny in tab 1 and share quest in tab 0.
    if( eventSubAction != null ){
      SeManager.PlaySelect();
      eventSubAction( m_friend_data );
    }
  }

  /// <summary>
  /// リクエストボタンが押されたら
  /// </summary>
  void OnClicked_Request() {
    if( eventMainAction != null ){
      SeManager.PlaySelect();
      eventMainAction( m_friend_data );
    }
  }

  /// <summary>
  /// 訪問ボタンが押されたら
  /// </summary>
  void OnClicked_Visit() {
    if( eventVisitAction != null ){
      SeManager.PlaySelect();
      eventVisitAction( m_friend_data );
    }
  }

  /// <summary>
  /// 共闘クエストボタン
  /// </summary>
  void OnCliced_ShareQuest() {
    if( eventSubAction != null ){
      SeManager.PlaySelect();
      eventSubAction( m_friend_data );
    }
  }

  /// <summary>
  /// シミュレーションボタン
  /// </summary>
  void OnClicked_SimulationBattle() {
    // When the battle is not allowed, the click only plays the sound and shows a localized notice;
    // the event is raised only when the battle is allowed, and that path plays no sound here.
    if( !CanSimulateBattle() ){
      SeManager.PlaySelect();
      SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "SIMULATION_BATTLE_NG_MESSAGE" ) );
    } else {
      if( eventSimulationBattleAction != null ){
        eventSimulationBattleAction( m_friend_data );
      }
    }
  }

  /// <summary>
  /// 初期化
  /// </summary>
  public void Init() 
  {
    // 初期化するもの
    m_friend_data         = null;
    m_friend_name.text    = string.Empty;
    m_friend_level.text   = string.Empty;
    m_last_login_date.text= string.Empty;
    m_share_quest.text    = string.Empty;
    m_share_quest.gameObject.SetActive( false );
    // Clearing every handler and CanRequest stops listeners attached for a previous friend from
    // receiving this cell's clicks after it is reused.
    eventVisitAction      = null;
    eventMainAction       = null;
    eventSubAction        = null;
    eventSimulationBattleAction         = null;
    CanRequest            = null;
    // This stops the Update countdown until SetButtons finds a share quest in the new data.
    m_occured_share_quest = false;

    // ボタン系を初期化
    foreach( FriendCellButton button in m_buttons ) {
      button.Init();
    }
  }

  /// <summary>
  /// 破棄
  /// </summary>
  public void Dispose() {
    // This only stops the share quest countdown in Update; labels, handlers and the icon keep
    // their current values.
    m_occured_share_quest = false;
  }
  

  /// <summary>
  /// フレンドデータをセットする
  /// </summary>
  public void SetFrinedData( SvFriendProfileData data, int tab_type ) {
    // Every Set step below reads from m_friend_data, so data must not be null.
    m_friend_data = data;
    m_tab_type    = tab_type;
    // SetButtons runs first because it sets the share quest end time and the flag that Update
    // reads.
    SetButtons();
    SetFriendContents();
    SetIcon();
    SetLeagueLabel();
    SetHonor();
  }

  /// <summary>
  /// アクティブ化
  /// </summary>
  public void SetActive( bool is_active ) {
    gameObject.SetActive( is_active );
  }

  /// <summary>
  /// 描画を更新
  /// </summary>
  public void UpdateButtonState( int button_index, bool is_enable ) {
    m_buttons[button_index].SetEnable( is_enable );
  }

  // Update is called once per frame
  void Update () {
    if( m_occured_share_quest == false ){
      return;
    }
    DateTime now = TimeUtil.Now;
    if( m_share_quest_end > now  ){
      // For example, with the end 95.7 seconds away, TotalSeconds is truncated to 95 before it is
      // formatted.
      m_share_quest.text = SimFunc.GetTimeString( (int)( m_share_quest_end - now ).TotalSeconds );
    } else {
      // Once the end time has passed, the share quest button (index 2 in tab 0) is disabled, the
      // text is cleared and the flag is reset, so this branch runs only once.
      m_buttons[ 2 ].SetEnable( false );
      m_share_quest.text = string.Empty;
      m_occured_share_quest = false;
    }

  }


  /// <summary>
  /// ボタンの設定
  /// </summary>
  void SetButtons() {
    // Case 0 shares its body with default, so any tab value other than 1 or 2 gets the friend-list
    // layout.
    switch( m_tab_type ) {
    case 0:  // フレンドリストボタン
    default:
      // 解除ボタンを有効化
      m_buttons[ 0 ].SetActive( true );
      m_buttons[ 0 ].SetEnable( true );
      m_buttons[ 0 ].SetEventDelegate( new EventDelegate.Callback( this.OnClicked_Relase ) );
      m_buttons[ 0 ].SetLabelText( Localization.Get("FRIEND_RELEASE_BTN") );
      m_buttons[ 0 ].SetSpriteName( BTN_SPRITE_NAME_NO );

      // 訪問ボタンを有効化
      m_buttons[ 1 ].SetActive( true );
      m_buttons[ 1 ].SetEnable( true );
      m_buttons[ 1 ].SetEventDelegate( new EventDelegate.Callback( this.OnClicked_Visit ) );
      m_buttons[ 1 ].SetLabelText( Localization.Get("FRIEND_VISIT_BTN") );
      m_buttons[ 1 ].SetSpriteName( BTM_SPRITE_NAME_ENTER );

      // 共闘時刻があるなら共闘ボタンの表示
      if( FriendUtil.CanPlayShareQuest( m_friend_data ) ) {
        m_buttons[ 2 ].SetActive( true );
        m_buttons[ 2 ].SetEnable( true );
        m_buttons[ 2 ].SetEventDelegate( new EventDelegate.Callback( this.OnCliced_ShareQuest ) );
        m_buttons[ 2 ].SetLabelText( Localization.Get("FRIEND_SHARE_QUSET_BTN") );
        m_buttons[ 2 ].SetSpriteName( BTM_SPRITE_SHARE_QUEST );
        // The limit goes through TimeUtil.GetDateTime with the same arguments used for
        // last_play_time, and the result becomes the countdown target for Update.
        m_share_quest_end = TimeUtil.GetDateTime( m_friend_data.share_quest_limit_time, true );
        // Init hid this label, and it is shown again only when a share quest exists.
        m_share_quest.gameObject.SetActive( true );
        m_occured_share_quest = true;
      }

      // シミュレーションボタン
      if( CanSimulateBattle() == false ) {
        // SetGray changes only colors, and the button stays enabled from Init, so a click still
        // reaches OnClicked_SimulationBattle, which shows the refusal message.
        m_buttons[ 3 ].SetGray();
      }
      m_buttons[ 3 ].SetActive( true );
      m_buttons[ 3 ].SetLabelText( Localization.Get( "SIMULATION_BATTLE" ) );
      m_buttons[ 3 ].SetEventDelegate( new EventDelegate.Callback( OnClicked_SimulationBattle ) );

      break;
    case 1:  // 申請ボタン
      // 承認ボタン
      m_buttons[ 0 ].SetActive( true );
      m_buttons[ 0 ].SetEnable( true );
      m_buttons[ 0 ].SetEventDelegate( new EventDelegate.Callback( OnClicked_Approve ) );
      m_buttons[ 0 ].SetLabelText( Localization.Get("FRIEND_ACCEPT_BTN") );
      m_buttons[ 0 ].SetSpriteName( BTN_SPRITE_NAME_YES );

      // 拒否ボタン
      m_buttons[ 1 ].SetActive( true );
      m_buttons[ 1 ].SetEnable( true );
      m_buttons[ 1 ].SetEventDelegate( new EventDelegate.Callback( OnClicked_Deny ) );
      m_buttons[ 1 ].SetLabelText( Localization.Get("FRIEND_DENY_BTN") );
      m_buttons[ 1 ].SetSpriteName( BTN_SPRITE_NAME_NO );

      // 訪問ボタン
      m_buttons[ 2 ].SetActive( true );
      m_buttons[ 2 ].SetEnable( true );
      m_buttons[ 2 ].SetEventDelegate( new EventDelegate.Callback( this.OnClicked_Visit ) );
      m_buttons[ 2 ].SetLabelText( Localization.Get("FRIEND_VISIT_BTN") );
      m_buttons[ 2 ].SetSpriteName( BTM_SPRITE_NAME_ENTER );
      break;
    case 2:  // リクエストボタン
      // リクエストボタン
      m_buttons[ 0 ].SetActive( true );
      m_buttons[ 0 ].SetEnable( CanRequest( m_friend_data.user_id ) );
      m_buttons[ 0 ].SetEventDelegate( new EventDelegate.Callback( OnClicked_Request ) );
      m_buttons[ 0 ].SetLabelText( Localization.Get("FRIEND_REQUEST_BTN") );
      m_buttons[ 0 ].SetSpriteName( BTN_SPRITE_NAME_YES );

      // 訪問ボタン
      m_buttons[ 1 ].SetActive( true );
      m_buttons[ 1 ].SetEnable( true );
      m_buttons[ 1 ].SetEventDelegate( new EventDelegate.Callback( this.OnClicked_Visit ) );
      m_buttons[ 1 ].SetLabelText( Localization.Get("FRIEND_VISIT_BTN") );
      m_buttons[ 1 ].SetSpriteName( BTM_SPRITE_NAME_ENTER );
      break;
    }
  }

  /// <summary>
  /// シミュレーションボタンが有効化
  /// </summary>
  bool CanSimulateBattle() {
    // A simu_bttl_flg of 0 allows the battle, and any other value disallows it.
    return m_friend_data.simu_bttl_flg == 0;
  }
  /// <summary>
  /// フレンドに以上報セット
  /// </summary>
  void SetFriendContents() {
    m_friend_name.text     = m_friend_data.name;
    // For level 25 this shows Lv.25.
    m_friend_level.text    = string.Format( "Lv.{0}",
                                            m_friend_data.level );
    m_last_login_date.text = GetLastPlayTimeText( m_friend_data.last_play_time );
  }

  /// <summary>
  /// アイコンデータのセット
  /// </summary>
  void SetIcon() {
    // The icon is created once per cell and then reused, so later SetFrinedData calls on a
    // recycled cell only refresh its contents.
    if( m_hero_icon == null ) {
      m_hero_icon = HeroIcon.Create();
    }
    
    m_hero_icon.SetFriendHero(m_friend_data, m_friend_data.hero_event_effect, 0.0f, 0.0f);
    m_hero_icon.SetActiveHeroFrame( true );
    SetIconParent( m_hero_icon );
  }

  //!< アイコンのペアレントをセットを行う
  void SetIconParent( IconBase icon ) {
    // Reparenting under m_icon_node, zeroing the position and resetting the scale put the icon at
    // the node's origin; SetDepth then orders it against the cell background.
    icon.gameObject.transform.parent   = m_icon_node;
    icon.gameObject.transform.localPosition = Vector3.zero;
    icon.gameObject.transform.localScale= Vector3.one;
    icon.SetDepth( m_bg );
  }
  
  /// <summary>
  /// リーグを更新する
  /// </summary>
  private void SetLeagueLabel()
  {
    m_league_pvp.SetLeagueData( League.Type.PvP, m_friend_data.pvp );
    m_league_ga.SetLeagueData( League.Type.GA, m_friend_data.ga );
  }

  /// <summary>
  /// 称号を更新する
  /// </summary>
  private void SetHonor()
  {
    m_honor_cell.Setup( m_friend_data.honorObjs, false );
  }

  /// 解除確認ダイアログを開く
  void OpenRelaseConfirmDialog()
  {
    // The friend's name is inserted into the localized body text, and the dialog uses NoYes with
    // the release and cancel labels.
    UIDialogData dialog = new UIDialogData(
        Localization.Get( "FRIEND_RELEASE_DIALOG_TITLE" ),
        System.String.Format( Localization.Get( "FRIEND_RELEASE_DIALOG__CONTEXT" ), m_friend_data.name ),
        DialogBase.Type.NoYes,
        Localization.Get( "FRIEND_RELEASE_DIALOG_RELEASE_BTN" ),
        Localization.Get( "FRIEND_RELEASE_DIALOG_CANCEL_BTN" ) );
    // CloseRelaseConfirmDialog receives the reply when the dialog closes.
    DialogMessage.Open( dialog,
                        null,
                        CloseRelaseConfirmDialog );
  }

  /// <summary>
  /// 解除確認ダイアログを閉じる
  /// </summary>
  void CloseRelaseConfirmDialog( WindowResponse.Reply reply )
  {
    // Only YES raises eventMainAction; any other reply does nothing.
    if( reply == WindowResponse.Reply.YES ) {
      if( eventMainAction != null ){
        eventMainAction( m_friend_data );
      }
    }
  }

  /// <summary>
  /// 最終ログイン日を文字列で取得
  /// </summary>
  static string GetLastPlayTimeText( long last_play_time ) {
    DateTime now  = TimeUtil.Now;
    DateTime last = TimeUtil.GetDateTime( last_play_time, true );
    TimeSpan diff = now.Subtract( last );
    
    string text = Localization.Get( "FRIEND_LAST_PLAY_TIME" );
    // Only the largest nonzero unit is shown: 2 days 5 hours gives the days text with 2, 5 hours
    // 30 minutes gives the hours text with 5, and 42 minutes gives the minutes text with 42. A
    // last_play_time later than now also reaches the minutes branch.
    if( diff.Days > 0 ) {
      text += string.Format( Localization.Get( "FRIEND_LAST_PLAY_TIME_DAYS" ), diff.Days ); //!< 表示テキスト
    } else if( diff.Hours > 0 ) {
      text += string.Format( Localization.Get( "FRIEND_LAST_PLAY_TIME_HOURS" ), diff.Hours ); //!< 表示テキスト
    } else {
      text += string.Format( Localization.Get( "FRIEND_LAST_PLAY_TIME_MINUTES" ), diff.Minutes ); //!< 表示テキスト
    }
    return text;
  }
  
  /// <summary>
  /// 共闘クエストの残り時間のテキストを取得
  /// </summary>
  static string GetShareQuestRemainTimeText( long share_quest_limit_time ) {
    DateTime now  = TimeUtil.Now;
    DateTime limit_share_quest = TimeUtil.GetDateTime( share_quest_limit_time, true );
    TimeSpan diff = limit_share_quest.Subtract( now );
    
    string text = Localization.Get( "FRIEND_SHARE_QUEST_TIME" );
    string diff_str = string.Empty;
    // Hours and minutes are appended independently, so 2 h 15 m yields both parts and 2 h 0 m
    // yields only the hours part; TimeSpan.Hours excludes whole days, so 1 day 3 h contributes 3.
    if( diff.Hours > 0 ) {
      diff_str += string.Format( Localization.Get( "FRIEND_SHARE_QUEST_TIME_HOURS" ), diff.Hours ); //!< 表示テキスト
    }
    if( diff.Minutes > 0 ) {
      diff_str += string.Format( Localization.Get( "FRIEND_SHARE_QUEST_TIME_MINUTES" ), diff.Minutes ); //!< 表示テキスト
    }
    // With under a minute left, or with the limit already passed, neither part is added, and the
    // text falls back to zero minutes.
    if( string.IsNullOrEmpty( diff_str ) ) {
      diff_str = string.Format( Localization.Get( "FRIEND_SHARE_QUEST_TIME_MINUTES" ), 0 );
    }
    return text + diff_str;
  }

}
