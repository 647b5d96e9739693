/*
 * Awake fills the visit screen's header once: name, level, leader portrait, class icon, guild name
 * and league labels, read from UserDataManager and FriendUtil. The leader portrait comes from an
 * asset loader iterator that Update advances each frame until it ends, after which the texture
 * fades in. The home button sends a user data request. On success, BackHome writes the returned
 * user, guild, function and server time data back into the managers and changes to the "sim"
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//==============================================================================
/**
 * 友達の艦隊セットシミュUI
 */
//==============================================================================
public class FriendSimMainUI : MonoBehaviour
{
  [SerializeField] private UIEventListener m_agito_button;      //!< アジトボタン
  [SerializeField] private UILabel         m_player_name;       //!< プレイヤー名
  [SerializeField] private UILabel         m_player_level;      //!< プレイヤーレベル
  [SerializeField] private UISprite        m_exp_gauge;         //!< 経験値ゲージ
  [SerializeField] private UITexture       m_leader_tex;        //!< 艦隊リーダーのテクスチャ
  [SerializeField] private UISprite        m_leader_type_icon;  //!< 艦隊リーダーの艦種アイコン
  [SerializeField] private UILabel         m_leader_job_level;  //!< 艦隊リーダーのJOBレベル
  [SerializeField] private UILabel         m_agito_label;       //!< アジトボタンのラベル
  [SerializeField] private UILabel         m_guild_name;        //!< ギルド名
  [SerializeField] private UILeagueLabelWithIcon m_league_pvp;  //!< PVPのリーグ
  [SerializeField] private UILeagueLabelWithIcon m_league_ga;   //!< GAのリーグ
  private IEnumerator<Texture2D> m_pict_loader;    //!< テクスチャローダー
  private string m_crnt_pict_path = string.Empty;  //!< テクスチャパス

  /// <summary>
  /// アジトボタン取得
  /// </summary>
  public GameObject AgitoButton
  {
    get { return m_agito_button.gameObject; }
  }

  //! 準備
  void Awake ()
  {
    // Only this button and two labels are null-checked; the other fields are used without a check.
    if( m_agito_button != null ) {
      m_agito_button.onClick = OnClickAgito;
    }

    SetFriendParam();
  }

  //! 更新
  void Update()
  {
    if (m_leader_tex != null && m_pict_loader != null) {
      // The loader is advanced one step per frame; MoveNext returning false means the load has
      // ended, and Current is then taken as the texture.
      if (m_pict_loader.MoveNext() == false){
        m_leader_tex.mainTexture = m_pict_loader.Current;
        m_pict_loader = null;

        // Alpha starts at 0 and tweens to 1 over 0.2 seconds, starting from the current value.
        m_leader_tex.alpha = 0.0f;
        TweenAlpha fade = TweenAlpha.Begin( m_leader_tex.gameObject, 0.2f, 1.0f );
        fade.SetStartToCurrentValue();
      }
    }
  }

  /// <summary>
  /// 友達の情報を設定
  /// </summary>
  void SetFriendParam(){
    if( m_agito_label != null ) {
      m_agito_label.text = Localization.Get( "FRIEND_SIM_AGITO_BUTTON" );
    }

    if( m_player_name != null ) {
      m_player_name.text = UserDataManager.Param.name;
    }

    SetFriendLevel();
    SetFriendLeader();
    SetFriendGuildName();
    SetLeagueLabel();
  }

  /// <summary>
  /// 友達のレベル情報を設定
  /// </summary>
  void SetFriendLevel(){
    m_player_level.text   = string.Format( Localization.Get( "COMMON_PLAYER_PARAM_LEVEL" ), UserDataManager.Param.level );
    // The experience gauge is always drawn full.
    m_exp_gauge.fillAmount= 1f;
  }

  /// <summary>
  /// 友達のリーダー情報を設定
  /// </summary>
  void SetFriendLeader(){
    SvUserHeroData leader_data = null;
    // The first hero with is_leader equal to 1 is used; if there is none, the job level label is
    // hidden and the portrait and type icon keep their current values.
    foreach( var xDataPair in UserDataManager.Heroes ) {
      if( xDataPair.Value.is_leader == 1 ) {
        leader_data = xDataPair.Value;
        break;
      }
    }

    m_leader_job_level.gameObject.SetActive( (leader_data != null) );
    if( leader_data != null ) {
      string path = HeroUtil.GetTexturePath( leader_data.hero_id, CharacterData.CHARA_TEX_SIZE.S_SIZE );
      // A new load starts only when the path changes, so repeating this for the same leader keeps
      // the current texture; the old texture is cleared while the new one loads.
      if( path.Equals( m_crnt_pict_path ) == false ) {
        m_leader_tex.mainTexture = null;
        m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>( path, true );
        m_crnt_pict_path = path;
      }
      
      // heroList is indexed by hero_id, and the unit type found through it decides whether the
      // type icon is shown.
      SvHeroData heroData = BaseDataManager.GetBaseData().heroList[leader_data.hero_id];
      ClUnitTypeData unitTypeData = DataTableManager.GetData<ClUnitTypeData>( heroData.unit_type );

      m_leader_type_icon.gameObject.SetActive( unitTypeData != null );
      if( unitTypeData != null ) {
        m_leader_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(
            leader_data.hero_id, 
            (leader_data.awakening_type == (int)HeroAwakeningTypeDef.Awakening), 
            leader_data.job_level);
      }
      m_leader_job_level.text = HeroUtil.GetHeroJobLevelStr( leader_data.job_level );
    }
  }

  /// <summary>
  /// 友達のギルド情報を設定
  /// </summary>
  void SetFriendGuildName(){
    int guild_id = FriendUtil.VisitFriendGuildID;
    string guild_name = FriendUtil.VisitFriendGuildName;

    // The guild line appears only when the id is positive and the name is not empty; otherwise it
    // is hidden.
    if( guild_id > 0 && !string.IsNullOrEmpty( guild_name ) ) {
      m_guild_name.text = string.Format( Localization.Get( "FRIEND_SIM_GUILD_NAME" ), guild_name );
      m_guild_name.gameObject.SetActive( true );
    } else {
      m_guild_name.gameObject.SetActive( false );
    }
  }

  /// <summary>
  /// リーグに関する処理
  /// </summary>
  private void SetLeagueLabel()
  {
    m_league_pvp.SetLeagueData( League.Type.PvP, UserDataManager.LeaguePvP );
    m_league_ga.SetLeagueData( League.Type.GA, UserDataManager.LeagueGA );
  }

  // イベントハンドラ ///////////////////////////////////////

  //! アジトボタン押下
  void OnClickAgito( GameObject obj )
  {
    SeManager.PlaySelect();

    ConnectBase connect = new ConnectBase();
    var request = GameGetUserDataRequest.Create();
    // BackHome receives the result, and nothing on screen changes until that callback succeeds.
    connect.Request( request, BackHome, false, true );
  }

  //! ホームへ移動
  void BackHome( bool success, ServerWebResponse response )
  {
    // On failure nothing happens and the visit screen stays as it is.
    if ( success == true ) {
      // ユーザデータの取得
      var userData = (response as GameGetUserDataResponse).user_data;
      var userGuildData = (response as GameGetUserDataResponse).user_guild_data;
      var serverTime = (response as GameGetUserDataResponse).server_time;
      var guildName = (response as GameGetUserDataResponse).guild_name;
      var lastGuildInviteTime = (response as GameGetUserDataResponse).last_guild_invite_time;
      var functions = (response as GameGetUserDataResponse).functions;

      // Manager data is replaced before the scene change so that the "sim" scene starts from the
      // data just fetched.
      UserDataManager.SetUserData( userData, true);
      UserDataManager.SetUserGuildData(userGuildData, guildName, lastGuildInviteTime);

      GameFunction.SetGameFunctionData( functions );

      TimeManager.ServerTime = serverTime;

      SceneManager.ChangeScene( "sim", SceneManager.Type.Object, false,true, false, true, true );
    }
  }
};
