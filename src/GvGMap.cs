/*
 * Builds and owns the 3D map for one guild side. StartLoadAssetBundles records the side and starts
 * a coroutine that gathers every prefab and texture the side needs into new_assets and loads them
 * while is_loading is true. InstantiateContents then destroys the previous map, releases the
 * previous load's bundles and instantiates the map prefab. It reads the prefab's children:
 * "point_<id>" children become symbols with ship icons, while the children named
 * camera_init_position and rect configure the camera. Symbol clicks go to every registered
 * IGvGMapObserver, and battle logs play through a GvgMapUpdatePlayer in the order SetUpdates,
 * ApplyUpdates after instantiation, then Play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

//====================================================
/// <summary>
/// GVGマップのワールド要素
/// </summary>
public class GvGMap : SingletonBase<GvGMap>
{
  #region 変数

  /// <summary>
  /// Joined with map_name both when the bundle is loaded and when the prefab is instantiated, so
  /// both use the same path.
  /// </summary>
  public const string MAP_ASSET_PATH = "Assets/Download/Prefabs/Models/GvG/";
  private const string MAP_ASSET_CLOUD = "Assets/Download/Prefabs/Models/GvG/_m_cloud_open_GVG.prefab";

  /// <summary>
  /// Each entry's GameObject is destroyed at the start of every InstantiateContents.
  /// </summary>
  private List<GvGSymbol> symbols = new List<GvGSymbol>();
  /// <summary>
  /// Bundles held by the map currently shown; they are unloaded at the next InstantiateContents or
  /// on destroy.
  /// </summary>
  private List<string> loaded_assets = new List<string>();
  /// <summary>
  /// Filled by the latest load, then moved into loaded_assets by UnloadAssetBundles.
  /// </summary>
  private List<string> new_assets = new List<string>();

  /// <summary>
  /// GvGMain.LoadMapContents polls this to wait for a load.
  /// </summary>
  public bool is_loading = false;

  public GvGMapCamera map_camera;

  private GameObject go_map;

  private GvGGuildDataWork guild_data_work;
  private List<GvGLocationWork> location_work_list = new List<GvGLocationWork>();
  /// <summary>
  /// Taken from the data work's IsPlayersGuild and passed to each ship icon as it is built.
  /// </summary>
  private bool is_my_guild_side = true;
  private bool need_cloud;

  /// <summary>
  /// AddObserver skips duplicates, so each observer is told of a click once.
  /// </summary>
  private List<IGvGMapObserver> observers;

  private GvgMapUpdatePlayer update_player;

  private UnityEngine.Object ship_icon_prefab;
  #endregion 変数

  #region プロパティ

  // アップデートプレイヤークラス
  public bool IsUpdatePlaying{ get{ return update_player.IsPlaying; } }

  #endregion プロパティ

  protected override void OnSingletonAwake()
  {
    base.OnSingletonAwake();
    // Added here, so IsUpdatePlaying can be read from Awake onward.
    this.update_player = this.gameObject.AddComponent<GvgMapUpdatePlayer>();
    this.observers = new List<IGvGMapObserver>();
    
    // 船アイコン用のプレハブ
    ship_icon_prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/GvG/gvg_ship_icon.prefab" );
  }
  private void Start()
  {
    NGUITools.SetLayer( this.gameObject, LayersDefine.UI_3D );
  }

  protected override void OnSingletonDestroy()
  {
    base.OnSingletonDestroy();
    this.UnloadAssetBundles();
  }

  public void AddObserver( IGvGMapObserver observer )
  {
    if( ! this.observers.Contains( observer ) ){ this.observers.Add( observer ); }
  }

  public void StartLoadAssetBundles( GvGGuildDataWork work, GvgAttackLogWork[] map_logs, bool need_cloud )
  {
    // A call made during a load is dropped together with its arguments.
    if( is_loading ){ return; }

    this.is_my_guild_side = work.IsPlayersGuild;
    this.guild_data_work = work;
    this.need_cloud = need_cloud;

    StartCoroutine( LoadAssetBundles( map_logs ) );
  }

  /// <summary>
  /// Trace: load A leaves new_assets as A, and the next unload moves A into loaded_assets. After
  /// load B, the following unload releases A and keeps B, so the shown map's bundles stay loaded
  /// until a newer map replaces them.
  /// </summary>
  private void UnloadAssetBundles()
  {
    if( loaded_assets.Count > 0 )
    {
      AssetBundleManager.UnloadFile( loaded_assets.ToArray() );
      AssetBundleManager.UnloadExec();
      loaded_assets.Clear();
    }

    // If no load ran since the last call, new_assets is null, so loaded_assets becomes an empty list.
    loaded_assets = new_assets ?? new List<string>();
    new_assets = null;
  }


  /// <summary>
  /// Queues the map prefab, the sinking-ship texture, one ship texture per defender, one texture
  /// per location, the broken-landmark texture, one small hero texture per battle log attacker and,
  /// if needed, the cloud prefab.
  /// </summary>
  private IEnumerator LoadAssetBundles( GvgAttackLogWork[] map_logs )
  {
    is_loading = true;
    new_assets = new List<string>();

    new_assets.Add( MAP_ASSET_PATH + guild_data_work.map_name );
    new_assets.Add( "Assets/Download/Textures/GvG/Map/map_gvg_shipsink_01.png" );

    //船
    List< SvGvGDefender > defenders = guild_data_work.defenders;
    if( defenders != null )
    {
      foreach( var defender in defenders )
      {
        new_assets.Add( "Assets/Download/Textures/GvG/Map/" + defender.ship_tex + ".png" );
      }
    }


    //シンボル
    SvGvGLocation[] locations = guild_data_work.locations;
    if( locations != null )
    {
      foreach( var location in locations )
      {
        new_assets.Add( "Assets/Download/Textures/GvG/Map/" + location.texture + ".png" );
      }
    }

    //破壊されたシンボル
    new_assets.Add( "Assets/Download/Textures/GvG/Map/_map_gvg_landmark_broken_.png" );

    //キャラ
    if( map_logs != null )
    {
      foreach( GvgAttackLogWork log in map_logs )
      {
        new_assets.Add( HeroUtil.GetTexturePath( log.attacker_hero_id, CharacterData.CHARA_TEX_SIZE.S_SIZE ) );
      }
    }

    if( need_cloud ){
      new_assets.Add( MAP_ASSET_CLOUD );
    }

    // The wait runs only when LoadFile returns true; otherwise is_loading is cleared at once.
    if( AssetBundleManager.LoadFile( new_assets.ToArray() ) )
    {   
      while( !AssetBundleManager.IsDone ){ yield return null; }
    }


    is_loading = false;
  }

  /// <summary>
  /// Refreshes one location after a change: updates the data work, finds the location work by id,
  /// removes its ships and sets ship_max to the new defender count. It then refreshes the symbol's
  /// count and texture and rebuilds the ships from the given defenders.
  /// </summary>
  public void UpdateLocation( int location_id, SvGvGDefender[] defenders )
  {
    guild_data_work.UpdateDefenders( location_id, defenders ); // イベント発生時は常に動的データを比較する必要がある

    // 位置のIDでインスタンス変数のリストから検索
    GvGLocationWork location_work = location_work_list.Where( i => location_id == i.LocationId ).FirstOrDefault();
    
    // 位置に配置された船を全削除
    location_work.ClearShip();

    // 位置の最大船数を変更
    location_work.LocationData.ship_max = defenders.Length;

    // シンボル変更
    location_work.Symbol.SetShipNum( location_work.ShipLeftNum );
    location_work.Symbol.SetLocationTexture( location_work.LocationData.is_crush == 1 );

    CreateDefenders( location_work, defenders.ToList() );
  }

  //マップをインスタンス化
  public void InstantiateContents( GvGGuildDataWork guild_data )
  {
    //前回所持分を削除
    foreach( GvGSymbol symbol in this.symbols ){ GameObject.Destroy( symbol.gameObject ); }
    this.symbols.Clear();
    if( this.go_map != null )
    {
      GameObject.Destroy( this.go_map );
    }
    this.go_map = null;

    map_camera.ClearWidgets();
    
    // Runs after the new bundles have loaded and before the map prefab is loaded from them; see
    // the trace at UnloadAssetBundles.
    this.UnloadAssetBundles();

    //位置
    this.location_work_list.Clear();

    //マップ読み込みと配置
    UnityEngine.Object map_asset = ResourceLoader.Load( MAP_ASSET_PATH + guild_data.map_name );
    go_map = (GameObject)GameObject.Instantiate( map_asset );
    go_map.transform.parent = this.transform;
    go_map.transform.localPosition = Vector3.zero;
    go_map.transform.localScale = Vector3.one;

    UnityEngine.Object gvg_symbol_asset = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/GvG/gvg_symbol.prefab" );
    UIWidget rect_widget = null;

    // マップから位置座標とカメラ情報を取り出し
    foreach( Transform child in this.go_map.transform )
    {
      // The id is the text between the first and second underscore: "point_12" gives 12, and a
      // child whose id does not parse is skipped.
      if( child.name.StartsWith( "point" ) )
      {
        int location_id = 0;

        //locationのid部分を解釈して位置を取り出し
        string[] location_param = child.name.Split('_');
        if( ! int.TryParse( location_param[ 1 ] , out location_id ) ){ continue; } // 変な名前に出会ったら飛ばす
      
        // ロケーションごとに配置処理開始
        if( guild_data.locations != null )
        {
          // Each location whose id matches the point gets a symbol placed there and ship icons for
          // the defenders with that id.
          foreach( var location in guild_data.locations )
          {
            if( location.location_id != location_id ){ continue; }

            //本来位置するべき船を抽出
            List< SvGvGDefender > piece_defender;
            if( guild_data.defenders != null )
            {
              //defenders内で現在ロケーションと同じidを持ったdefenderのみ抽出 
              piece_defender = guild_data.defenders
                .Where( i => i.location_id == location_id )
                .ToList();
            }

            else
            {
              piece_defender = new List< SvGvGDefender >(); // 船がない場合は0アイテムのリストを組んでおく
            }

            GvGLocationWork location_work = CreateLocation( gvg_symbol_asset, child, location );
            this.location_work_list.Add( location_work ); // インスタンス変数にlocationWorkをストック

            CreateDefenders( location_work, piece_defender );
          }
        }
      }    
      else if( child.name == "camera_init_position" )
      {
        // The child's localScale x, y and z are read as the camera's maximum, minimum and initial
        // orthographic sizes.
        map_camera.transform.position = child.transform.position;
        map_camera.SetSize( child.localScale.x, child.localScale.y, child.localScale.z );
      }
      else if( child.name == "rect" )
      {
        rect_widget = child.GetComponent<UIWidget>();
        map_camera.AddWidgets( rect_widget );
        map_camera.SetManualHeight( rect_widget );
      }
    }

    // Run after the loop, once every rect widget has been added.
    map_camera.CalculateWidgets();

    // The cloud is added on top of the finished map when StartLoadAssetBundles was asked for it.
    if( this.need_cloud ){
      
      // 雲カーテンをインスタンス化
      UnityEngine.Object cloud_asset = ResourceLoader.Load( MAP_ASSET_CLOUD );
      GameObject cloud = (GameObject)GameObject.Instantiate( cloud_asset );
      cloud.transform.parent = this.transform;
      cloud.transform.localScale = Vector3.one;
      cloud.transform.localPosition = Vector3.zero;
      
    }
    
  }

  /// <summary>
  /// マップの描画に必要なアニメーションデータを登録する
  /// </summary>
  /// @param[in] updates 更新データ
  public void SetUpdates( GvgAttackLogWork[] updates )
  {
    // Only stores the logs; nothing plays until ApplyUpdates and Play.
    update_player.SetUpdateDatas( updates );
  }


  // setUpdatesでインスタンス変数に読み込んだ戦闘ログの再生を準備する
  public void ApplyUpdates()
  {
    // Needs location_work_list from the latest InstantiateContents.
    update_player.Initialize( location_work_list );
  }
  
  //インスタンス変数に読み込んだ戦闘ログから、アニメーションを再生する
  public void Play()
  {
    update_player.StartPlay();
  }

  public void StopUpdatePlayer()
  {
    update_player.StopPlay();
  }

  /// <summary>
  /// Sorts defenders by order, highest first, while a counter counts down from the defender count.
  /// Example: orders 0, 1, 2 with clear_round 1 give counters 3, 2, 1, so only order 0 reaches 1 ≤
  /// 1 and is shown as sunk. An icon that already has the same Order is reused instead of created.
  /// </summary>
  private void CreateDefenders( GvGLocationWork location_work, List< SvGvGDefender > defenders )
  {
    int ship_num_in_location = defenders.Count;                      // ロケーションに搭乗している防衛ギルド所属ユーザ人数
    int clear_round          = location_work.LocationData.clear_round; // 既に終了したラウンド数
    
    defenders = defenders.OrderByDescending( i => i.order ).ToList(); // 船画像のインデックスでソート

    //船オブジェクト作成
    foreach( SvGvGDefender piece in defenders ) // locationに含まれる船全てに対し
    {
      GvGShipIcon ship_icon = location_work.ShipIcon.Where( i => i.Order == piece.order ).FirstOrDefault();  //auto placement
      
      if( ship_icon == null )
      {
        ship_icon = CreateShipIcon( piece, location_work.GetNextShipNode() );
        // 戦闘フェーズでだけ、船アイコンのアイコン番号を変更
        if( ( GvGMain.GvgData != null ) && ( GvGMain.GvgData.PhaseId == GvGDataWork.BATTLE ) ){
          // Only in BATTLE is a new icon given the counter value as its map index.
          ship_icon.SetIndexForMapIcon( ship_num_in_location );
        }
        location_work.AddShipIcon( ship_icon );
      }
        
      // 表示したウィンドウ内で、出現順序が終了ラウンド以前のユーザーの船だった場合、「沈んだアイコン」に変更
      if( ship_num_in_location <= clear_round )
      {
        ship_icon.SetDefeated();
      }

      ship_num_in_location--; // 表示したウィンドウ内で、残り人数を減らす
    }
  }

  private GvGShipIcon CreateShipIcon( SvGvGDefender piece, Transform parent )
  {
    // The icon is built for the current side, hung on the location's next ship node, rotated 90
    // degrees about x and centred on the node.
    GameObject ship_icon_obj = (GameObject)SceneManager.Instantiate( ship_icon_prefab ); 
    GvGShipIcon ship_icon = ship_icon_obj.GetComponent< GvGShipIcon >();
    ship_icon.BuildShipIcon( piece, is_my_guild_side );

    ship_icon.transform.parent = parent;
    ship_icon.transform.localScale    = Vector3.one;
    ship_icon.transform.localRotation = Quaternion.Euler( 90.0f, 0.0f, 0.0f );
    ship_icon.transform.localPosition = Vector3.zero;

    return ship_icon;
  }

  /// <summary>
  /// Places a symbol at the point's world position under this map and names it "symbol_" plus the
  /// point name. It wires the click handler, and the returned location work uses the point itself
  /// as its first ship node.
  /// </summary>
  private GvGLocationWork CreateLocation( UnityEngine.Object prefab, Transform parent, SvGvGLocation location_data )
  {
    GameObject location_obj = (GameObject)GameObject.Instantiate( prefab, Vector3.zero, Quaternion.identity ); 

    location_obj.transform.parent        = this.transform;
    location_obj.transform.localScale    = Vector3.one;
    location_obj.transform.position      = parent.position;
    location_obj.transform.localRotation = Quaternion.Euler( 90.0f, 0.0f, 0.0f );
    location_obj.name                    = "symbol_" + parent.name;

    GvGSymbol symbol_logic = location_obj.GetComponent<GvGSymbol>();
    symbol_logic.GetClickEventHandler().onClick = OnClicked_Symbol;
    symbol_logic.Set( location_data );
    this.symbols.Add( symbol_logic );

    GvGLocationWork location_work = new GvGLocationWork( parent, location_data, symbol_logic ); 
    location_work.AddShipNode( parent );

    return location_work;
  }

  private void OnClicked_Symbol( GameObject go )
  {
    UIEventListener listener = go.GetComponent<UIEventListener>();
    // The clicked symbol is read from the listener's parameter and passed to each observer.
    GvGSymbol symbol_logic = (GvGSymbol)listener.parameter;
    if( this.observers != null )
    {
      foreach( IGvGMapObserver observer in this.observers ){ observer.NotifyClick_Location( symbol_logic ); }
    }
  }

  /// <summary>
  /// Loads the map prefab, instantiates it and returns its GvGMap component.
  /// </summary>
  public static GvGMap Create()
  {
    UnityEngine.Object asset = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/GvG/gvg_map.prefab" );
    
    GameObject go_map = (GameObject)SceneManager.Instantiate( asset );
    // The layer is set to DEFAULT here, then changed to UI_3D in Start.
    go_map.layer = LayersDefine.DEFAULT;

    GvGMap map = go_map.GetComponent<GvGMap>();

    return map;
  }
}
