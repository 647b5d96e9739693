/*
 * Represents one facility mounted on a battle ship as a Unity component. It loads its client and
 * server table rows for an id and level, builds a normal and a broken model, and attaches
 * behaviour components such as weapons, resource, trap, ram, fly and skill weapons, then runs them
 * each frame while it has HP. The required order is Load, optionally LoadSub, then Init(ship_idx);
 * Init turns the normal model on, measures part offsets and grants extra ammo. Incoming hits go
 * through Damage: the damage point is computed, partly shifted to the living hero in owner slot 0,
 * applied to HP, mirrored onto the owning ship through DamageOnShip, and at zero HP handed to
 * Dead. Dead swaps models, fires the broken attack, notifies components and kills any sub
 * facilities. The static helpers list model and fly-object asset paths per ship and level so they
 * can be preloaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Battle object for a ship facility. m_param holds its live HP and attack, and m_components holds
/// every ShipObjectComponent on the same GameObject once Load has run, so most query methods below
/// need Load to have run first.
/// </summary>
public class ShipObject : BtlObject
{
  //----[ CONST ]-----
  //	施設破壊時のモデル名
  private const string	BROKEN_MDL	= "_shipobj_broken_base_01_";
  /// <summary>
  /// Clip name that PlayAnimation looks up on the model's Animation component when a hit does
  /// positive damage; a model without that clip simply plays nothing.
  /// </summary>
  private const string OBJECT_DAMAGE_ANIM = "object_damage";
  /// <summary>
  /// Asset path of the shared damage clip; GetAssetPath puts it first in every preload list it
  /// builds.
  /// </summary>
  private const string COMMON_DAMGE_ANIM = "Assets/Download/Models/Animations/object_damage.anim";
  //----[ PUBLIC ]-----
  public   Ship					  m_owner;					    //	所持船オブジェクト
  /// <summary>
  /// Per-id table row, looked up once in Load; most flags, effects, sounds and target rules below
  /// read from it.
  /// </summary>
  public   ClShipObjectData m_cl_ship_obj_data;		//	施設クライアントデータ
  /// <summary>
  /// Per-id-and-level row that supplies the model name and grid footprint; Upgrade replaces it
  /// after raising m_level.
  /// </summary>
  public   ClShipObjectLevelData	m_cl_level_data;	//	施設クライアントレベルデータ

  /// <summary>
  /// Server level row that supplies base HP, attack, extra ammo and coefficients; Load and Init
  /// check it for null before reading it.
  /// </summary>
  public   SvShipObjectLevelData m_sv_level_data;


  //サーバデータ
  //現在レベル
  public int m_level;
  //	施設モデル
  public   CModelBase		m_model_base;
  /// <summary>
  /// Broken-state model, loaded next to the normal one; SwitchModelActive keeps the two in opposite
  /// visibility.
  /// </summary>
  public   CModelBase		m_model_base_b;
  //	施設ID
  public   int			m_ship_obj_id;
  //	施設パラメータ
  public   ShipObjectParam	m_param;

  //基本モデルの回転値
  public float m_base_rot_y = 0f;

  //砲台の頭（船の目的地設定で施設を回転させたくないとの事で追加その結果ShipObjectCannonが無くなった）
  public GameObject m_model_base_head = null;

  /// <summary>
  /// Cached in Init from HasWeapon, so it is true when a weapon or ram component exists and false
  /// before Init.
  /// </summary>
  public bool	m_has_weapon = false;

  //破壊時攻撃情報
  public AttackData m_broken_attack_data;
  
  /// <summary>
  /// Filled by GetComponents after all AddComponent calls in LoadShipObjectComponent, so it also
  /// includes any ShipObjectComponent that was already on the GameObject.
  /// </summary>
  public ShipObjectComponent[] m_components;
  
  /// <summary>
  /// Indexed by OBJ_PART_TYPE and allocated in Init; GetPartPos adds the entry to GetPosition, so
  /// part positions follow the model as it moves.
  /// </summary>
  protected Vector3[]			m_part_pos_offset;		//	オブジェクトパーツの座標オフセット値

  /// <summary>
  /// Define value read in Init; CalcAttackParam multiplies the hero bonus by it.
  /// </summary>
  private float hero_cannon_atk_coefficient;

  /// <summary>
  /// Forwards to the owner ship, so it needs a non-null m_owner.
  /// </summary>
  public   ShipMotionController ShipMotion { get { return m_owner.ShipMotion; } }

  /// <summary>
  /// Stays null unless LoadSub finds an inner object; Dead forces every living entry to die with
  /// this facility.
  /// </summary>
  public List<ShipObject> SubShipObjs {get; private set; }

  /// <summary>
  /// The base class reports false; the property is virtual so derived facility types can report
  /// otherwise.
  /// </summary>
  public virtual bool IsBasicFacility
  {
    get { return false; }
  }



  //----------------------------------------------
  //----[ PUBLIC FUNCTIONS ]-----

  public virtual void Load( Ship owner, int ship_obj_id, int pl_idx, int idx, int mast_idx, int mast_yard_idx, int level, int hp, int atk )
  {
    // A null owner is allowed here: the base then gets null players and ship index -1, and
    // GetBtlObjectType returns SHIP_OBJ.
    BtlPlayer my_player = (owner == null) ? null : owner.m_my_player;
    BtlPlayer en_player = (owner == null) ? null : owner.m_en_player;
    int ship_index = (owner == null) ? -1 : owner.m_index;
    // GetBtlObjectType reports MONSTER for monster owners, which changes how the rest of the
    // battle code classifies this object.
    base.Load(my_player, en_player, GetBtlObjectType(owner), pl_idx, ship_index, idx);

    m_owner = owner;
    m_ship_obj_id = ship_obj_id;


    // Level 0 is treated as invalid: a warning is logged and level 1 is used, so every table
    // lookup below reads level-1 rows.
    if (level == 0)
    {
      BtlFunc.DEBUG_WARNING(
        string.Format("施設のレベルが不正です.pl_idx:{0} ship_idx:{1} ship_object_id:{2}",
        pl_idx,
        (m_owner != null) ? m_owner.m_index : -1,
        ship_obj_id));
      m_level = 1;
    }
    else
    {
      m_level = level;
    }
    // Both client rows are keyed by m_ship_obj_id; the level row also uses the corrected m_level.
    m_cl_ship_obj_data = DataTableManager.GetData<ClShipObjectData>(m_ship_obj_id);

    m_cl_level_data = DataTableManager.GetLevelData<ClShipObjectLevelData>(m_ship_obj_id, m_level);

    // A null result leaves m_param at its Init defaults and logs a warning instead of failing.
    m_sv_level_data = BaseDataManager.GetSvShipObjectLevelData(m_ship_obj_id, m_level);


    // Params start from Init defaults and are overwritten only when server data exists.
    m_param = new ShipObjectParam();
    m_param.Init();

    if (m_sv_level_data != null)
    {
      m_param.hp			= m_sv_level_data.hp;
      // Max HP is copied from base HP so the facility starts full; each rate function below resets
      // max_hp to the scaled HP for the same reason.
      m_param.max_hp		= m_param.hp;
      m_param.atk			= m_sv_level_data.atk;
      
    }
    else
    {
      BtlFunc.DEBUG_WARNING(
        string.Format("施設のレベルデータが取得できませんでした.pl_idx:{0} ship_idx:{1} ship_object_id:{2}",
        pl_idx,
        (m_owner != null) ? m_owner.m_index : -1,
        ship_obj_id));
    }

    // The three rate passes multiply in sequence and truncate to int at each step. For example, HP
    // 1000 with a hard-mode ratio of 1.5 becomes 1500, and a quest rate of 0.8 then gives 1200;
    // the first two apply only to enemy facilities.
    SetHardModeRatio(ref m_param);
    SetQuestBattleRatio(ref m_param);
    SetConquestBattleRatio(ref m_param);

    //	モデルの取得
    LoadModel();

    //	ノードの取得
    LoadNode();


    // Components are attached after the model and node exist, and after HP and attack are final.
    LoadShipObjectComponent();

    //	持ち帆の施設設定
    if (mast_idx != -1 && mast_yard_idx != -1)
    {
      // Mast data is set up only when both the mast index and the yard index are given, meaning
      // neither is -1.
      m_obj_mast_data.Init();
      m_obj_mast_data.mast_state	= MAST_STATE.WAIT;
      m_obj_mast_data.mast_idx	= mast_idx;
      m_obj_mast_data.yard_idx	= mast_yard_idx;
    }
    
    //	破壊時攻撃の取得
    m_broken_attack_data = null;
    // The broken attack is read only inside a running battle and only for a non-zero broken_atk,
    // and it is registered with the fly manager for this player. Dead passes it to SetBrokenFly,
    // which does nothing when it is still null.
    if (BtlMain.GetBtlMain() != null && 0 != m_cl_ship_obj_data.broken_atk)
    {
      m_broken_attack_data = DataTableManager.GetData<AttackData>(m_cl_ship_obj_data.broken_atk);
      BtlMain.GetBtlMain().m_fly_manager.SetLoadFlyAttackID(m_broken_attack_data, m_pl_idx);
    }
    // Subscribes the damage-label handler that Damage and DamageKaihuku raise through
    // eventDamaged.
    if (BtlMain.GetBtlMain() != null && BtlMain.GetBtlMain().m_sprite_manager != null)
      eventDamaged += BtlMain.GetBtlMain().m_sprite_manager.m_bdlm.OnDamaged;
  }

  //PlayerConditionによりSubのShipObjectが配置される場合は、
  //StockIdを再割当するためPublic
  public virtual void LoadSub(int idx)
  {
    // Only facilities with a sub id are handled. The search includes inactive descendants because
    // of the true argument, and the first name containing the marker wins; without a match
    // SubShipObjs stays as it was.
    if (m_cl_ship_obj_data.sub_ship_obj_id != 0)
    {
      //本体のｈモデル内にすでに子要素で持っている場合はそれを使用する
      GameObject inner_obj = null;
      Transform[] transforms = this.transform.GetComponentsInChildren<Transform>(true);
      foreach (Transform t in transforms)
      {
        if (t.name.IndexOf("_innerobj_") > -1)
        {
          inner_obj = t.gameObject;
          break;
        }
      }
      if (inner_obj)
      {
        // A fresh list replaces any earlier one, so each successful call leaves exactly one sub
        // facility in it.
        SubShipObjs = new List<ShipObject>();
        ShipObjectBasic basic = inner_obj.AddComponent<ShipObjectBasic>();
        // The sub facility shares owner, player index and level, takes the caller's index, and
        // gets -1 for both mast indices, so no mast setup runs for it.
        basic.Load(m_owner, m_cl_ship_obj_data.sub_ship_obj_id, m_pl_idx, idx, -1, -1, m_level, 0, 0);
        SubShipObjs.Add(basic);
        return;
      }
    }
  }

  //	オブジェクトのロード
  protected virtual void	LoadModel()
  {
    // Without a model name both model fields stay null; GetPosition, GetNodeTransform, LoadNode
    // and the activation helpers all fall back on that null.
    if( string.IsNullOrEmpty( m_cl_level_data.mdl ) )
    {
      //	モデル無いオブジェクト
      return;
    }
    m_model_base = new CModelBase();
    // GetMdlPath picks the fort or the facility folder from the name.
    m_model_base.Load( GetMdlPath( m_cl_level_data.mdl ), transform );

    m_model_base_b = new CModelBase();
    m_model_base_b.Load(GetMdlPath(BROKEN_MDL), transform);


    // Both models are hidden right after loading, and nothing shows until Init calls
    // SwitchModelActive(true).
    SetActive(false);
  }

  protected virtual void LoadNode()
  {
    //砲台の場合
    if ( m_model_base	  != null &&
       m_model_base.m_mdl.transform.childCount > 0
       )
    {
      // The first child of the model root becomes the turret head that HEAD-type turning rotates;
      // a model with no children leaves it null and turning is skipped.
      m_model_base_head = m_model_base.m_mdl.transform.GetChild(0).gameObject;
    }
  }

  //武器コンポーネントを追加する
  protected virtual void LoadShipObjectComponentWeapon()
  {
    //	武器コンポーネントを追加
    if( 0 < m_cl_ship_obj_data.weapon_id )
    {
      // Only a positive weapon id adds the component; the method is virtual so derived facilities
      // can replace this step.
      ShipObjectWeapon sow = gameObject.AddComponent<ShipObjectWeapon>();
      sow.SetWeaponID( m_cl_ship_obj_data.weapon_id );
    }
  }

  public override Transform	GetNodeTransform( BTL_NODE node )
  {
    // A NONE node, or a facility without a model, falls back to the base lookup; otherwise the
    // model resolves the node.
    if( node == BTL_NODE.NONE )
    {
      return base.GetNodeTransform( node );
    }
    if( m_model_base == null )
    {
      return base.GetNodeTransform( node );
    }

    return	m_model_base.GetNodeTransform( node );
  }

  protected virtual void LoadShipObjectComponent()
  {
    // The main weapon is attached first. Resource, trap and ram use -1 as their absent value, so
    // an id of 0 still adds the component, while fly uses 0 as absent.
    LoadShipObjectComponentWeapon();
    
    
    //	対象資財
    if( 0 <= m_cl_ship_obj_data.resource_id )
    {
      gameObject.AddComponent<ShipObjectResource>();
    }
    //	罠
    if( 0 <= m_cl_ship_obj_data.trap_id )
    {
      gameObject.AddComponent<ShipObjectTrap>();
    }
    //	体当たり
    if( 0 <= m_cl_ship_obj_data.ram_id )
    {
      gameObject.AddComponent<ShipObjectRam>();
    }
    //	飛行
    if( m_cl_ship_obj_data.fly_id != 0 )
    {
      gameObject.AddComponent<ShipObjectFly>();
    }
    //	武器コンポーネントを追加
    for( int i=0; i<m_cl_ship_obj_data.skill_weapon_id.Length; i++ )
    {
      // One skill-weapon component is added per positive entry. SetSkillAttack and
      // GetShipObjectWeaponSkill later turn an index into this array into a weapon id and match
      // components by m_weapon_id.
      if( 0 < m_cl_ship_obj_data.skill_weapon_id[i] )
      {
        ShipObjectWeaponSkill sow = gameObject.AddComponent<ShipObjectWeaponSkill>();
        sow.SetWeaponID( m_cl_ship_obj_data.skill_weapon_id[i] );
      }
    }
    //	武器コンポーネントを追加
    for( int i=0; i<m_cl_ship_obj_data.psv_skill_weapon_id.Length; i++ )
    {
      if( 0 < m_cl_ship_obj_data.psv_skill_weapon_id[i] )
      {
        ShipObjectWeaponSkillPsv sow = gameObject.AddComponent<ShipObjectWeaponSkillPsv>();
        sow.SetWeaponID( m_cl_ship_obj_data.psv_skill_weapon_id[i] );
      }
    }
    // Collected only after every AddComponent so the array covers them all; each one is then
    // loaded, and the passive links are made last because they need loaded components.
    m_components = GetComponents<ShipObjectComponent>();
    foreach( ShipObjectComponent cmp in m_components )
    {
      cmp.Load();
    }
    SetPassiveSkillCallback();
  }
  private void SetPassiveSkillCallback()
  {
    // Each weapon-type component receives the AttackShot of every passive skill weapon. With 2
    // weapons and 1 passive skill weapon this makes 2 AddPassiveShot calls.
    foreach( ShipObjectComponent obj in m_components )
    {
      ShipObjectWeapon sow = obj as ShipObjectWeapon;
      if( sow != null )
      {
        foreach( ShipObjectComponent psv_obj in m_components )
        {
          ShipObjectWeaponSkillPsv skillpsv = psv_obj as ShipObjectWeaponSkillPsv;
          if( skillpsv != null )
          {
            sow.AddPassiveShot( skillpsv.AttackShot );
          }
        }       
      }
    }
  }

  public virtual void	Init(int ship_idx)
  {
    // Needs Load to have run, since it reads m_cl_ship_obj_data and m_components.
    base.Init();

    // Shows the normal model and hides the broken one, which Load left hidden.
    SwitchModelActive(true);
     
    m_ship_idx        = ship_idx;
    m_radius				  = m_cl_ship_obj_data.radius;
    m_hp_disp_time		= m_cl_ship_obj_data.hp_disp_time;
    // Captures the resting rotation once at Init.
    m_base_rot_y      = GetRotY();

    foreach( ShipObjectComponent obj in m_components )
    {
      // Every component is initialised with the same ship index stored above.
      obj.Init(ship_idx);
    }
    // Offsets stay zero when the model has no MeshRenderer. CENTER is the mesh bounds center
    // relative to the model position, and TOP is the same point raised by half the bounds height.
    m_part_pos_offset = new Vector3[(int)OBJ_PART_TYPE.MAX];
    // Read before the offsets, and used by CalcAttackParam for every later attack.
    hero_cannon_atk_coefficient = BaseDataManager.GetDefineData(DefineDataType.HERO_CANNON_ATK_COEFFICIENT);

    if (m_model_base != null && m_model_base.m_mdl != null)
    {
	    MeshRenderer mesh = m_model_base.m_mdl.GetComponent<MeshRenderer>();
      if (mesh != null)
      {
        m_part_pos_offset[(int)OBJ_PART_TYPE.BOTTOM] = Vector3.zero;
        // GetPosition returns the model position here because the model exists. Example: bounds
        // center (0,3,0) with the model at (0,1,0) gives CENTER (0,2,0), and an extents.y of 1.5
        // makes TOP (0,3.5,0).
        m_part_pos_offset[(int)OBJ_PART_TYPE.CENTER] = mesh.bounds.center - GetPosition();
        m_part_pos_offset[(int)OBJ_PART_TYPE.TOP]  = m_part_pos_offset[(int)OBJ_PART_TYPE.CENTER];
        m_part_pos_offset[(int)OBJ_PART_TYPE.TOP].y += mesh.bounds.extents.y;
      }
    }

    // Must follow component loading; otherwise m_components would be empty or null.
    m_has_weapon = HasWeapon();

    m_coli_type			= m_cl_ship_obj_data.coli_type;
    m_height				= m_cl_ship_obj_data.height;
    // Extra ammo from the server level row is given to the owner's cannon manager once per Init
    // call.
    if (m_sv_level_data != null)
      AddCannonShot(m_sv_level_data.add_ammo);

  }
  public override int GetEffectPlayStockMax()
  {
    return BtlDef.EFF_STOCK_SHIP_OBJ_MAX;
  }

  public override void CalcAttackParam()
  {
    // Base power is attack times the simulation rate. If the slot-0 hero is alive, power is
    // multiplied by 1 + (ship_atk_power × GetShipAttackRate × SIM rate) × coefficient; for
    // example, a product of 0.5 with a coefficient of 0.4 gives ×1.2.
    m_attack_param.power		= m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE;	//	力
    m_attack_param.bonus		= GetAttackBonus();								//	ボーナス

    //主砲主の加算
    if (m_owner != null && m_owner.AssignHeroes != null && m_owner.AssignHeroes.ContainsKey(0))
    {
      CharaHero hero = m_owner.AssignHeroes[0];
      if (hero.IsLive())
      {
        float power_rate = 1.0f + ((hero.m_param.ship_atk_power * hero.GetShipAttackRate() * BtlDef.SIM_PARAM_CHANGE_RATE) * hero_cannon_atk_coefficient);
        m_attack_param.power *= power_rate;
      }
    }
  }


  //----------------------------------------------
  //	表示・非表示
  public void	SetActive( bool flag )
  {
    // Unlike SwitchModelActive, this sets both models to the same state; Load uses it to hide
    // both.
    if( m_model_base != null)   { m_model_base.SetActive(flag); }
    if( m_model_base_b != null) { m_model_base_b.SetActive(flag); }
  }


  
  public void SwitchModelActive(bool is_active)
  {
    // Keeps the normal and broken models in opposite states; Init passes true and Dead passes
    // false.
    SetNormalModelActive(is_active);
    SetBrokenModelActive(!is_active);
  }

  public virtual void SetNormalModelActive(bool is_active)
  {
    if (m_model_base != null)
      m_model_base.SetActive(is_active);
  }
  public virtual void SetBrokenModelActive(bool is_active)
  {
    if (m_model_base_b != null)
      m_model_base_b.SetActive(is_active);
  }
  //	生きてるか
  public override bool	IsLive()
  {
    //	体力があれば生きている
    if( 0 < m_param.hp )
    {
      // Any HP of 0 or below counts as dead; Damage clamps HP to 0 after a killing hit.
      return	true;
    }
    return	false;
  }
  //	座標の取得
  public override Vector3 GetPosition()
  {
    // Uses the model transform when a model exists, because it may be offset from the component's
    // transform; otherwise uses the component's own transform.
    Vector3 pos = transform.position;
    if( m_model_base != null && m_model_base.m_mdl != null)
    {
      pos = m_model_base.m_mdl.transform.position;
    }
    return	pos;
  }


  public override Quaternion GetRotation()
  {
    // Same fallback rule as GetPosition, applied to rotation.
    Quaternion rot = transform.rotation;
    if( m_model_base != null && m_model_base.m_mdl != null)
    {
      rot = m_model_base.m_mdl.transform.rotation;
    }
    return	rot;
  }
  
  //	半径の取得
  public override float GetRadius ()
  {
    return m_radius;
  }
  //	高さ
  public override float	GetHeight()
  {
    return m_height;
  }
  public override Vector3	GetPartPos( OBJ_PART_TYPE OBJ_PART_TYPE )
  {
    // Needs Init to have allocated m_part_pos_offset; the offsets stay zero when the model has no
    // MeshRenderer.
    return GetPosition() + m_part_pos_offset[ (int)OBJ_PART_TYPE ];
  }

  public void ExecBase()
  {
    // Runs only the base update, skipping component updates.
    base.Exec();
  }

  //	update
  public override void	Exec()
  {
    BtlFunc.PROFILE_START("SHIP OBJECT BASE", BtlFunc.PROFILE_LV_CLASS);
    ExecBase();
    BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
    // The base update always runs, but components update only while the facility is alive and the
    // battle is not in PRODUCT mode.
    if( IsLive() == true && BtlMain.GetBtlMain().m_mode != BATTLE_MODE.PRODUCT )
    {
      BtlFunc.PROFILE_START("SHIP OBJECT ADD", BtlFunc.PROFILE_LV_CLASS);
      //	コンポーネントを更新
      foreach( ShipObjectComponent cmp in m_components )
      {
        cmp.Exec();
      }
      BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
    }
  }

  //	ダメージ判定
  public override void	Damage( BtlObject atk_object, ATK_TYPE atk_type, AttackData attack_data, AttackHitData hit_data, FlyObject fly_object, AttackParam attack_param, PassiveParam passive_param, float huki_rot_y, bool is_dot = false )
  {
    // A dead facility, any mode other than BATTLE, or a positive stop-wait frame ends the call
    // with no effect at all, including no shake or push.
    if( IsLive() == false )
    {
      return;
    }

    if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE)
    {
      return;
    }
    if (BtlMain.GetBtlMain().m_stop_wait_frame > 0)
    {
      return;
    }

    //  船目標への状態異常による攻撃力の変更
    AttackChange_DefenseCondition(ref hit_data);

    // A facility with no_hp set skips the whole HP block, including effects, sounds and the
    // damaged event, but still gets time-stop, shake, push, wake-up and cut-effect handling below.
    if (m_cl_ship_obj_data.no_hp == 0)
    {
      //	ダメージ前HP取得
      int				old_hp		= m_param.hp;
      // HP before the hit as a percentage; for example, 600 of 1000 gives 60.
      float     hp_rate   = (float)old_hp / this.GetMaxHP() * 100f;

      bool is_critical;
      bool is_avoidance;
      bool is_guard;
      int damage_point = BtlFunc.CalcDamagePoint(out is_critical, out is_avoidance, out is_guard, is_dot,
        atk_object, this, hit_data, fly_object);
      
      //	回避 or ガード でなければダメージ処理
      if( !is_avoidance && !is_guard )
      {
        // When the living slot-0 hero protects less than fully, the hero takes damage × (1 − rate)
        // and the facility keeps the rest. For example, damage 101 with rate 0.7 sends 30.3 to the
        // hero, and the facility loses 101 − 30 = 71 because of the int cast.
        if (GetAliveAssignHero() != null && GetAliveAssignHero().GetShipProtectRate() < 1.0f && damage_point > 0)
        {
          float heroDmg = damage_point * (1f - GetAliveAssignHero().GetShipProtectRate());
          GetAliveAssignHero().FixedDamage(heroDmg, atk_object, attack_data, hit_data, fly_object, is_avoidance, is_guard);
          damage_point -= (int)heroDmg;
        }

        // The damage recorded for the attacker is the facility's share after the hero split,
        // before shields absorb anything.
        BtlMain.GetBtlMain().m_game_param.AddAttackDamage(atk_object, this, damage_point);

        bool limit_over = atk_object.IsLimitOverDamage();

        // SetHPDamage applies the damage across HP, shield and barrier, using the attacker's
        // limit-over flag.
        SetHPDamage( ref m_param.hp, ref m_param.shield_hp, ref m_param.barrier_hp,
          m_param.max_hp, m_param.max_barrier_hp, damage_point, limit_over, false);

        float after_hp_rate = (float)m_param.hp / this.GetMaxHP() * 100f;
        // The half-broken effect fires only on the hit that crosses 50%: going from 60 to 45
        // triggers it, but a later hit from 45 to 30 does not.
        if (hp_rate > 50f && after_hp_rate <= 50f)
        {
          //エフェクト
          if (m_cl_ship_obj_data.half_broken_eff != 0)
            SetEffectPlay(m_cl_ship_obj_data.half_broken_eff, GetRotY(), 0f, atk_object.IsNoTimeStop());
        }

        // Clamping before DamageOnShip caps what the owner ship loses at the HP that was left. For
        // example, old HP 40 with damage 100 gives −60, clamped to 0, so the ship changes by −40.
        if (m_param.hp < 0)
          m_param.hp = 0;

        //この船オブジェクトの残りHPは敵船のHPとして扱われる
        DamageOnShip(old_hp, m_param.hp, damage_point);

        //	死亡判定
        if( m_param.hp <= 0 )
        {
          // Dead runs before Defeat, so the attacker is credited after this facility has already
          // swapped models and fired its broken attack.
          Dead( atk_object );
          int atk_object_uniq;
          // The credit uniq comes from the projectile when there is one, otherwise from the
          // attacker's current motion.
          if (fly_object != null)
          {
            atk_object_uniq = fly_object.m_motion_uniq;
          }
          else
          {
            atk_object_uniq = atk_object.m_attack_motion_uniq;
          }

          // The owner records the last attacker whether or not that attacker is null.
          if (atk_object != null)
          {
            atk_object.Defeat(this, hit_data, atk_object_uniq);
          }
          //	最終攻撃記録
          m_owner.m_last_atk_object = atk_object;
        }

        //	ダメージエフェクト
        SetDamageEffect( atk_object, hit_data, damage_point, is_critical, huki_rot_y );

        //  音
        if (damage_point > 0)
        {
          SeManager.PlaySE(m_cl_ship_obj_data.hit_se);
        }
        
        //	敵ならHPゲージを更新
        if( BtlFunc.IsEnemy( m_pl_idx ) == true )
        {
          // Only enemy facilities refresh their HP gauge after a hit.
          SetDispSprite( BtlFunc.GetHPGaugeType( m_pl_idx, false ) );
        }

        //	コンポーネントにダメージを通知
        foreach( ShipObjectComponent obj in m_components )
        {
          // Components are told about every hit that was not avoided or guarded, including hits
          // that did zero damage.
          obj.Damage( atk_object, atk_type, attack_data, hit_data, attack_param, huki_rot_y );
        }

        // The string NONE marks an attack with no hit sound.
        if( attack_data.hit_se != "NONE" )
        {
          SeManager.PlaySE( attack_data.hit_se );
        }

        //	ダメージ吸収
        CalcLifeDrainDamage( atk_object, damage_point );
      }
      
      //	ステータス変更
      if( IsLive() == true && hit_data.status_change != 0 )
      {
        // Runs even for avoided or guarded hits, but only while the facility is still alive after
        // this hit.
        SetStatusChange( hit_data.status_change, atk_object );
      }

      //	ダメージ通知
      if (this.eventDamaged != null)
      {
        // The event is raised for avoided and guarded hits too; the label type tells the listener
        // which case happened.
        float passive_damage_cut_rate = BtlFunc.CalcPassiveDamageCutRate(atk_object, this);
        DAMAGE_LABEL_TYPE dtype = GetDamageLabelType(atk_object, this, GetPlayerType(), damage_point, 1.0f, passive_damage_cut_rate, is_critical,
          is_avoidance, is_guard, false);
        this.eventDamaged(this, damage_point, dtype, this.m_cl_ship_obj_data.dmg_y);
      }
    }

    //タイムストップ無視
    if (atk_object.IsNoTimeStop())
    {
      // Hits from no-time-stop attackers are reported to the skill manager for every facility,
      // including no_hp ones.
      BtlMain.GetBtlMain().m_skill_manager.SetNoTimeStopHit();
    }

    //揺らし
    bool is_ignore = IsIgnoreOsiYure();
    // Flying facilities ignore both shake and push, because IsIgnoreOsiYure returns true when
    // fly_id is set.
    if (0f < hit_data.yure && is_ignore == false )
    {
      m_owner.SetVeloShakePosPow( GetPosition(), hit_data.yure );
    }
    //押し返し
    if (0f < hit_data.osi && is_ignore == false )
    {
      // Push is applied along the hit direction huki_rot_y on the owner ship, not on the facility
      // itself.
      m_owner.SetOsiPow( huki_rot_y, hit_data.osi );
    }

    //	待機中なら寝ている船をたたき起こす
    if( attack_data.not_awake == 0 )
    {
      //	停船命令（航海士起きる）
      m_owner.SetBoardingAIStopOff();
      // Unless the attack is flagged not to wake, the owner's boarding AI stop is lifted and a
      // defensive counter is aimed at the attacker.
      m_owner.SetDefenseCounter( atk_object, atk_type );
    }
    //ActiveSkillControllerのItemによるダメージ時のカット率
    SetDamageCutEffect(atk_object);
  }

  //	ダメージエフェクトの生成
  private void SetDamageEffect( BtlObject atk_object, AttackHitData hit_data, int damage, bool is_critical, float huki_rot_y )
  {
    // Only positive damage plays the facility's damage effect and the damage clip. A critical
    // plays the facility's critical effect; any other hit plays the attacker's effect list, turned
    // toward huki_rot_y.
    if( 0 < damage )
    {
      if (this.m_cl_ship_obj_data.damage_eff != 0)
        SetEffectPlay(this.m_cl_ship_obj_data.damage_eff, GetRotY(), 0f, atk_object.IsNoTimeStop());

      //アニメーションの再生
      PlayAnimation(OBJECT_DAMAGE_ANIM);
    }

    if (is_critical)
    {
      if (this.m_cl_ship_obj_data.critical_eff != 0)
        SetEffectPlay(this.m_cl_ship_obj_data.critical_eff, GetRotY(), 0f, atk_object.IsNoTimeStop());
    }
    else
    {//攻撃側の設定を優先する
      for( int i=0; i<hit_data.damage_eff_obj.Length; i++ )
      {
        if( hit_data.damage_eff_obj[i] != 0 )
        {
          SetEffectPlay( hit_data.damage_eff_obj[i], huki_rot_y, 0f, atk_object.IsNoTimeStop() );
        }
      }
    }
  }


  public virtual void PlayAnimation(string animation_name)
  {
    // The name none is skipped; otherwise the clip must exist on the model's Animation, and its
    // time is reset so a repeat hit restarts it from the beginning.
    if (animation_name == "none" )
      return;

    if (m_model_base != null && m_model_base.m_mdl != null)
    {
      var anim = m_model_base.m_mdl.GetComponent<Animation>();
      if (anim != null && anim.GetClip(animation_name) != null)
      {
        anim[animation_name].time = 0f;
        anim.Play(animation_name);
      }
    }
  }

  //	破壊処理
  public virtual void		Dead( BtlObject atk_object )
  {
    // The broken model appears first, then the path grid is updated so the position is refreshed
    // before the effects, sounds and the broken attack that use GetPosition.
    SwitchModelActive(false);

    UpdatePathGrid();

    if (this.m_cl_ship_obj_data.half_broken_eff != 0)
      EndEffectPlay(this.m_cl_ship_obj_data.half_broken_eff);
    if (this.m_cl_ship_obj_data.broken_eff != 0)
      SetEffectPlay(this.m_cl_ship_obj_data.broken_eff, GetRotY(), 0f, IsNoTimeStop());

    //音
    SeManager.PlaySE( m_cl_ship_obj_data.dead_se );

    //死亡時エフェクトステータス付与
    PlayStatusChangeWhenDead(this);

    //	施設破壊時のステータス変化を全体に付与
    if (this.m_cl_ship_obj_data.status_change != 0)
    {
      // The global status change is always given through player index 0, whichever side this
      // facility belongs to.
      BtlMain.GetBtlMain().m_player[0].SetGlobalStatusChange(this.m_cl_ship_obj_data.status_change, atk_object);
    }

    if (m_cl_ship_obj_data.recover_data != RECOVER_DATA.NONE)
    {
      // Recovery only runs when an enemy facility dies. AMMO refills the player mother ship's
      // cannons by the table value, and HP does nothing; the UI is told about the break for any
      // recover type.
      if (BtlFunc.IsEnemy(m_owner.m_pl_idx))
      {
        RecoverData recoverData = DataTableManager.GetData<RecoverData>((int)m_cl_ship_obj_data.recover_data);
        switch (recoverData.rc_type)
        {
          case RECOVER_TYPE.AMMO:
            BtlMain.GetBtlMain().GetMotherShip(PLAYER_TYPE.PLAYER).GetShipCannonManager().RecoverCannon((int)recoverData.val);
            break;

          case RECOVER_TYPE.HP:
            break;
        }

        BtlUI.Instance.OnShipObjBroken(this);
      }
    }

    //	破壊時の拡散弾を発射する
    SetBrokenFly(m_cl_ship_obj_data.broken_atk, m_broken_attack_data, GetPosition(), GetRotY());


    //	コンポーネントに施設破壊を通知
    foreach( ShipObjectComponent obj in m_components )
    {
      // Components are told after the broken attack is launched, before the target marks and
      // status display are cleared.
      obj.ObjectDestroy();
    }
    BtlMain.GetBtlMain().m_sprite_manager.ResetTargetMark(gameObject);
    //	ステータス表示を停止する
    StopStatusChangeEffect(false);
    BtlMain.GetBtlMain().m_sprite_manager.ResetConditionTargetMark(gameObject);

      // Each living sub facility is forced to 0 HP, its lost HP is mirrored to the owner ship
      // through its own DamageOnShip, and it runs Dead with no attacker. A sub with 250 HP
      // therefore removes up to 250 from the ship.
      if(SubShipObjs != null)
      {
          for(int i=0; i<SubShipObjs.Count; i++)
          {
              if (!SubShipObjs[i].IsLive())
                  continue;
              int old_hp = SubShipObjs[i].m_param.hp;
              SubShipObjs[i].m_param.hp = 0;
              SubShipObjs[i].DamageOnShip(old_hp, 0, old_hp);
              SubShipObjs[i].Dead(null);
          }
      }
  }

  public Ship getShipObject()
  {
    if( TestDefine.TEST_MODE)
    {
      return null;
    }
    // Looks up the ship by player and ship index, where the ship index is the one stored in Init;
    // in TEST_MODE it returns null instead.
    return BtlMain.GetBtlMain().m_player[this.m_pl_idx].m_ship[this.m_ship_idx];
  }
  //	パスグリッドを更新
  public void UpdatePathGrid()
  {
    // Marks a w × h footprint around the current position on the ship's path grid; forts use fixed
    // define sizes instead of the level row.
    Ship ship = this.getShipObject();
    int w = this.GetGridRangeWidth();
    int h = this.GetGridRangeHeight();
    ship.UpdatePathGridSolidity(GetPosition(), w, h);
  }
  
  public override void SetDispSpriteBaseData(ref SpriteDispStock sprite_stock , BTL_SPRITE sprite_id )
  {
    Vector3	offset_pos = Vector3.zero;
    // The HP sprite is offset only upward, by the table's hp_pos_y, and stays shown for the time
    // set in Init.
    offset_pos.y += m_cl_ship_obj_data.hp_pos_y;

    sprite_stock.offset_pos = offset_pos;
    sprite_stock.disp_timer = m_hp_disp_time;
  }


  //	HPの取得
  public override float	GetHP()
  {
    return	m_param.hp;
  }
  public override float GetHPShield()
  {
    return m_param.shield_hp;
  }
  public override float GetHPBarrier()
  {
    return 0;
  }
  public override float	GetMaxHP()
  {
    return	m_param.max_hp;
  }
  public override float GetMaxHPBarrier()
  {
    return 0;
  }

  public float			  GetRemainHPRate()
  {
    // Result is a ratio in 0..1 for normal values; a max HP of 0 gives NaN or infinity under float
    // division.
    return	GetHP() / GetMaxHP();
  }
  
  public override int GetID()
  {
    // Every facility reports ID 0.
    return	0;
  }

    public override Vector3 GetTargetCursorPos()
    {
        Vector3	offset_pos = Vector3.zero;
        // Returns an offset, not a world position: zero except for the table's vertical cursor
        // height.
        offset_pos.y += m_cl_ship_obj_data.tgt_cursor_pos_y;
        return offset_pos;
    }


  public  void	Upgrade()
  {
    // Without a model the call returns before the level changes.
    if( m_model_base == null )
    {
      return;
    }
    if( m_model_base.m_mdl != null )
    {
      // The old model instance is destroyed and a fixed facility prefab is loaded at the local
      // origin in its place.
      UnityEngine.Object.Destroy( m_model_base.m_mdl.gameObject );
      m_model_base.Load( BtlDef.SHIPOBJ_MDL_PATH+"barrel00_test.prefab", this.transform );
      m_model_base.m_mdl.transform.localPosition = new Vector3( 0, 0, 0 );
    }
    // The level rises by one and the client level row is re-read; m_param and the server row keep
    // their previous values.
    m_level ++;
    m_cl_level_data = DataTableManager.GetLevelData<ClShipObjectLevelData>(m_ship_obj_id, m_level);
  }

  //	射程を表示
  public  void	ShowAttackRange(  )
  {
    // Shows range only for plain weapon components, leaving skill and passive-skill weapons out.
    foreach( ShipObjectComponent obj in m_components )
    {
      if( obj is ShipObjectWeapon )
      {
        ShipObjectWeapon w = obj as ShipObjectWeapon;
        if (!(w is ShipObjectWeaponSkill) && !(w is ShipObjectWeaponSkillPsv))
        {
          w.ShowAttackRange();
        }
      }
    }
  }

  //	最大射程の武器取得
  public ShipObjectWeapon		GetMaxAttackRangeWeapon()
  {
    ShipObjectWeapon	 search_weapon = null;
    // Starting at float.MinValue makes the first weapon win. A tie goes to the weapon farther from
    // the opposing player's start position; for example, ranges 10 and 10 with squared distances
    // 400 and 900 pick the second.
    float				max_range = float.MinValue;
    foreach( ShipObjectComponent obj in m_components )
    {
      if( obj is ShipObjectWeapon )
      {
        ShipObjectWeapon w = obj as ShipObjectWeapon;

        float atk_range = w.GetAttackRange();
        if( max_range < atk_range )
        {
          max_range = atk_range;
          search_weapon = w;
        }
        else if( max_range == atk_range )
        {
          //	距離が同じなら本拠地が遠い方
          PLAYER_TYPE player_type = BtlFunc.GetOppositePlayerType( m_pl_idx );
          Vector3 init_pos = BtlMain.GetBtlMain().GetBtlPlayer( player_type ).InitPos();

          //	距離計算（距離比較用なので二乗距離計算）
          float old_range = (init_pos - search_weapon.transform.position).sqrMagnitude;
          float range		= (init_pos - w.transform.position).sqrMagnitude;

          if( old_range < range )
          {
            search_weapon = w;
          }
        }
      }
    }

    return	search_weapon;
  }

  //	攻撃対象が存在するか
  public bool		ExistTarget()
  {
    // True as soon as any component reports a target, checked in component order.
    foreach( ShipObjectComponent obj in m_components )
    {
      if( obj.ExistTarget() == true )
      {
        return	true;
      }
    }
    return	false;
  }
  public BtlObject FindTarget()
  {
    // Returns the first non-null target in component order, or null when none has one.
    foreach (ShipObjectComponent obj in m_components)
    {
      var tg = obj.FindTarget();
      if (tg != null) return tg;
    }
    return null;
  }

  public BtlObject FindTargetSkill()
  {
    // Same as FindTarget but asks only skill-weapon components, skipping null entries.
    foreach (ShipObjectComponent obj in m_components)
    {
      if (obj == null)
      {
        continue;
      }

      ShipObjectWeaponSkill skill_weapon = obj as ShipObjectWeaponSkill;
      if (skill_weapon == null)
      {
        continue;
      }

      BtlObject tg = skill_weapon.FindTarget();
      if (tg != null)
        return tg;
    }
    return null;
  }

    //	ダメージ可能オブジェ（施設はすり抜け攻撃できる）
    public override bool CheckAndSetDamageData(AttackData attack_data, AttackHitData hit_data, int attack_uniq)
  {
    //	HP0の施設はダメージ判定しない
    if (m_cl_ship_obj_data.no_damage == 0)
    {
      // With no_damage set the facility is never a damage candidate; otherwise the base check
      // decides.
      return base.CheckAndSetDamageData( attack_data, hit_data, attack_uniq );
    }

    return false;
  }
  //	回避強制適用
  public override bool IsForceAvoid()
  {
    // Only a table value of exactly 1 forces avoidance.
    return m_cl_ship_obj_data.force_avoid == 1;
  }
  //	攻撃行為の可否
  public override bool IsAttackActionOK()
  {
    return true;
  }
  //	反撃の可否
  public override bool IsCounterOK()
  {
    //	反撃しない = ターゲットになれない
    if( m_cl_ship_obj_data.no_tgt == 1) return false;
    // A no_tgt value of 1 blocks counters; GetNoTgtFlag reads the same flag.
    return true;
  }

  public bool HasWeapon()
  {
    // Ram components count as weapons for m_has_weapon.
    foreach( ShipObjectComponent obj in m_components )
    {
      if( obj is ShipObjectWeapon )
      {
        return	true;
      }
      if( obj is ShipObjectRam )
      {
        return	true;
      }
    }
    return	false;
  }

  //	HP回復の対象なら true
  public override bool IsHealTarget(bool limit_over)
  {
    // True when HP is below max. When the healer can overheal, a shield below its max also counts;
    // for example, full HP with shield 0 of 200 is a target only when limit_over is set.
    int damage = m_param.max_hp - m_param.hp;
    if (0 < damage)
    {
      return true;
    }
    if (limit_over)
    {
      int max = GetMaxHPShield();
      int shield_damage = max - m_param.shield_hp;
      if (0 < shield_damage)
      {
        return true;
      }
    }

    return false;
  }

  //----[ PRIVATE FUNCTIONS ]-----

  //	ブロークン時の拡散
  private void	SetBrokenFly( int attack_id, AttackData attack_data, Vector3 pos, float rot_y )
  {
    // No attack data ends quietly; attack data without a fly array triggers a debug break first.
    if( attack_data				      == null )	{ return; }
    if( attack_data.fly			    == null )	{
      BtlFunc.DEBUG_BREAK();
      return;
    }

    // One motion uniq is shared by every projectile of this burst, and zero entries in the fly
    // array are skipped.
    int	motion_uniq = BtlFunc.GetIncreaseAttackMotionUniq();
    for( int i = 0 ; i < BtlDef.ATTACK_FLY_ONE_MAX ; ++ i )
    {
      if( attack_data.fly[i] != 0 )
      {
        BtlMain.GetBtlMain().m_fly_manager.SetFlyObject( m_pl_idx, this, null, attack_data,
          motion_uniq, attack_data.fly[i], pos, rot_y, false, null, null );
      }
    }
  }

  //	モデルパスの取得
  public static string GetMdlPath( string mdl_name )
  {
    string base_path;
    // Names containing the fort marker load from the fort folder, all others from the facility
    // folder. For example, abc becomes SHIPOBJ_MDL_PATH + abc.prefab.
    if (mdl_name.Contains("_shipobj_fort_"))
    {
      base_path = BtlDef.FORT_MDL_PATH;
    }
    else
    {
      base_path = BtlDef.SHIPOBJ_MDL_PATH;
    }
    return	string.Format( "{0}{1}.prefab", base_path, mdl_name );
  }

  public static List<string> GetAssetPath(SvShipAllData ship_all_data, bool load_fly_mdl = true)
  {
    List<string> path_list = new List<string>();
    // Ship level 0 is read as 1, as Load does for facility levels.
    int ship_level = ship_all_data.level == 0 ? 1 : ship_all_data.level;
    // Paths are appended without checking for duplicates, so the same asset can appear more than
    // once.
    path_list.Add( COMMON_DAMGE_ANIM );
    path_list.Add(BtlDef.SHIPOBJ_COMMON_MAT);
    ClShipLevelData ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_all_data.ship_id, ship_level);

    //	基本施設
    foreach (int obj_id in ship_level_data.base_obj)
    {
      if (obj_id > 0)
      {
        // Base facilities use the ship's level as their facility level.
        path_list = GetShipObjectMdlPath(path_list, obj_id, ship_level, load_fly_mdl);
      }
    }

    if (ship_all_data.objdata != null)
    {
      //	ユーザーの施設があれば利用
      foreach (SvShipObjectOne server_ship_obj_data in ship_all_data.objdata)
      {
        int obj_id = server_ship_obj_data.obj_id;
        if (obj_id > 0)
        {
          // User facilities use their own stored level.
          path_list = GetShipObjectMdlPath(path_list, obj_id, server_ship_obj_data.level, load_fly_mdl);
        }
      }
    }

    //大砲
    if( load_fly_mdl )
    {
      // Cannon projectile models are added only when fly models were requested.
      foreach (int cannon_id in ship_level_data.cannon)
      {
        if (cannon_id > 0)
        {
          ClShipCannonData cl_cannon_data = DataTableManager.GetData<ClShipCannonData>(cannon_id);
          path_list.AddRange(FlyObject.GetFlyMdlPath(cl_cannon_data.attack_id));
        }
      }
    }

    //	ブロークンモデル
    path_list.Add( GetMdlPath( BROKEN_MDL ) );

    return path_list;
  }

  public static List<string> GetAssetPathAllLevel( SvShipAllData ship_all_data, bool load_fly_mdl )
  {
    List<string> path_list = new List<string>();
    int ship_level = ship_all_data.level == 0 ? 1 : ship_all_data.level;
    int ship_level_max = ShipUtil.GetShipLevelMax(ship_all_data.ship_id);

    // Walks from the current ship level up to the max, stopping at the first level without data.
    // Ship level 3 of 5 gives three passes.
    for (int i = ship_level; i <= ship_level_max; i++)
    {
      ClShipLevelData ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_all_data.ship_id, i);
      if (ship_level_data == null) break;

      //	基本施設
      foreach (int obj_id in ship_level_data.base_obj)
      {
        if (obj_id > 0)
        {
          // Base facilities are added at each ship level of the walk.
          path_list = GetShipObjectMdlPath(path_list, obj_id, i, load_fly_mdl);
        }
      }

      if (ship_all_data.objdata != null)
      {
        //	ユーザーの施設があれば利用
        foreach (SvShipObjectOne server_ship_obj_data in ship_all_data.objdata)
        {
          int obj_id = server_ship_obj_data.obj_id;
          if (obj_id > 0)
          {
            SvShipObjectData obj_data = BaseDataManager.GetSvShipObjectData(obj_id);
            int lv_stop = obj_data.level.Length;
            // Each user facility adds every level from its stored one to its last; a facility at
            // level 2 with 4 levels adds 2, 3 and 4 on every outer pass.
            for (int j = server_ship_obj_data.level; j <= lv_stop; j++)
            {
              path_list = GetShipObjectMdlPath(path_list, obj_id, j, load_fly_mdl);
            }
          }
        }
      }

      //大砲
      if( load_fly_mdl )
      {
        foreach (int cannon_id in ship_level_data.cannon)
        {
          if (cannon_id > 0)
          {
            ClShipCannonData cl_cannon_data = DataTableManager.GetData<ClShipCannonData>(cannon_id);
            path_list.AddRange(FlyObject.GetFlyMdlPath(cl_cannon_data.attack_id));
          }
        }
      }
    }

    //	ブロークンモデル
    path_list.Add( GetMdlPath( BROKEN_MDL ) );

    return path_list;
  }

  public static List<string> GetShipObjectMdlPath( List<string> path_list, int obj_id, int level, bool load_fly_mdl )
  {
    // The same list is mutated and returned, so callers may either reassign it or ignore the
    // return value.
    ClShipObjectLevelData level_data = DataTableManager.GetLevelData<ClShipObjectLevelData>(obj_id, level);
    if (level_data != null)
    {
      string mdl = level_data.mdl;
      if (!string.IsNullOrEmpty(mdl))
      {
        // Facilities without a model name add no model path.
        path_list.Add(GetMdlPath(mdl));
      }
    }

    ClShipObjectData cl_ship_obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
    // Projectile models are added only when both the client row exists and fly models were
    // requested.
    if (cl_ship_obj_data != null && load_fly_mdl)
    {
      //	武器攻撃
      if (cl_ship_obj_data.weapon_id > 0)
      {
        ShipObjectWeaponData wep_data = DataTableManager.GetData<ShipObjectWeaponData>(cl_ship_obj_data.weapon_id);
        if (wep_data.attack != 0)
        {
          path_list.AddRange(FlyObject.GetFlyMdlPath(wep_data.attack));
        }

        //飛翔体に壊される施設の飛翔体読み込み
        if (wep_data.condition_attack1 != 0)
          path_list.AddRange(FlyObject.GetFlyMdlPath(wep_data.condition_attack1));
        if (wep_data.condition_attack2 != 0)
          path_list.AddRange(FlyObject.GetFlyMdlPath(wep_data.condition_attack2));
        if (wep_data.condition_attack3 != 0)
          path_list.AddRange(FlyObject.GetFlyMdlPath(wep_data.condition_attack3));
      }
      //	罠
      if (cl_ship_obj_data.trap_id != SHIP_OBJ_TRAP_ID.NONE)
      {
        ShipObjectTrapData trap_data = DataTableManager.GetData<ShipObjectTrapData>((int)cl_ship_obj_data.trap_id);
        if (trap_data.attack_id != 0)
        {
          path_list.AddRange(FlyObject.GetFlyMdlPath(trap_data.attack_id));
        }
      }
      //	体当たり
      if (cl_ship_obj_data.ram_id != SHIP_OBJ_RAM_ID.NONE)
      {
        ShipObjectRamData wep_data = DataTableManager.GetData<ShipObjectRamData>((int)cl_ship_obj_data.ram_id);
        if (wep_data.attack != 0)
        {
          path_list.AddRange(FlyObject.GetFlyMdlPath(wep_data.attack));
        }
      }
      //	武器攻撃
      for (int i = 0; i < cl_ship_obj_data.skill_weapon_id.Length; i++)
      {
        if (cl_ship_obj_data.skill_weapon_id[i] > 0)
        {
          ShipObjectWeaponData wep_data = DataTableManager.GetData<ShipObjectWeaponData>(cl_ship_obj_data.skill_weapon_id[i]);
          if (wep_data.attack != 0)
          {
            path_list.AddRange(FlyObject.GetFlyMdlPath(wep_data.attack));
          }
        }
      }
      for (int i=0; i<cl_ship_obj_data.psv_skill_weapon_id.Length; i++)
      {
        if (cl_ship_obj_data.psv_skill_weapon_id[i] > 0)
        {
          ShipObjectWeaponData wep_data = DataTableManager.GetData<ShipObjectWeaponData>(cl_ship_obj_data.psv_skill_weapon_id[i]);
          if (wep_data.attack != 0)
          {
            path_list.AddRange(FlyObject.GetFlyMdlPath(wep_data.attack));
          }
        }
      }

      //	破壊時攻撃（拡散弾）の読み込み
      path_list.AddRange( FlyObject.GetFlyMdlPath( cl_ship_obj_data.broken_atk ) );
    }
    return path_list;
  }

  public static string GetShipObjctTexturePath(int obj_id, int obj_level)
  {
    SvShipObjectData sv_obj_data = BaseDataManager.GetSvShipObjectData( obj_id );
    int level_max = sv_obj_data.level.Length;
    // The level is clamped into 1..number of server levels: level 0 reads level 1, and level 9 of
    // 5 reads level 5.
    int level = Mathf.Clamp(obj_level, 1, level_max);
    ClShipObjectLevelData cl_level_data = DataTableManager.GetLevelData<ClShipObjectLevelData>(obj_id, level);

    string path = BtlDef.SHIP_OBJECT_TEX_PATH + cl_level_data.texture_name + ".png";

    return path;
  }

  //	オブジェクトIDがRam系か
  public static bool	IsRam( int obj_id )
  {
    ClShipObjectData cl_ship_obj_data = DataTableManager.GetData<ClShipObjectData>(obj_id);
    if( cl_ship_obj_data != null )
    {
      // Any ram id above -1 counts as a ram, matching the >= 0 test that adds ShipObjectRam.
      if( (int)cl_ship_obj_data.ram_id > -1 )
      {
        return	true;
      }
    }
    return	false;
  }
  //	攻撃対象がRam系か
  public static bool	IsRam( BtlObject atk_obj )
  {
    // Only objects typed SHIP_OBJ are checked, so a facility typed MONSTER by GetBtlObjectType
    // returns false here.
    if( atk_obj.m_obj_type == BTL_OBJ_TYPE.SHIP_OBJ )
    {
      ShipObject ship_obj = (ShipObject)atk_obj;
      if( (int)ship_obj.m_cl_ship_obj_data.ram_id > -1 )
      {
        return	true;
      }
    }
    return	false;
  }

  //	検索して良いタイプ
  public override BTL_TGT_TYPE	GetBtlTgtType()
  {
    // A forced type beats a passive type, and ANY is the default.
    if( m_force_tgt_type != BTL_TGT_TYPE.NONE )
    {
      return	m_force_tgt_type;
    }
    if( m_passive_param.tgt_type != BTL_TGT_TYPE.NONE )
    {
      return	m_passive_param.tgt_type;
    }
    //	施設は何に入っているかの情報は1つなので、ANYで良い
    return BTL_TGT_TYPE.ANY;
  }

  //  航海士寝てたり停船命令で止まったり
  public bool IsNotAiStop()
  {
    // True only when the player's AI is not stopped and the stop-cannon and both no-skill-attack
    // timers have all run out.
    if (!m_my_player.m_ai_stop
      && m_st_change_time[(int)STATUS_CHANGE_TYPE.STOP_CANNON] <= 0f
      && m_st_change_time[(int)STATUS_CHANGE_TYPE.NO_SKILL_ATK] <= 0
      && m_st_change_time[(int)STATUS_CHANGE_TYPE.NO_SKILL_ATK2] <= 0)
    {
      return true;
    }
    return false;
  }

  //スキル攻撃をセットする
  public void SetSkillAttack(CharaHero active_skill_user, int ship_skill_attack_idx, bool is_no_time_stop)
  {
    // Index -1 means no skill attack and does nothing.
    if (ship_skill_attack_idx == -1)
      return;

    // The index must be within skill_weapon_id, or the array access throws.
    int weapon_id = m_cl_ship_obj_data.skill_weapon_id[ship_skill_attack_idx];
    if (weapon_id > 0)
    {
      // With no time stop, the facility is registered so it keeps acting during the skill's time
      // stop.
      if (is_no_time_stop)
      {
        BtlMain.GetBtlMain().m_skill_manager.AddNoStopTimeObject(this, NO_TIME_STOP_TYPE.ALL);
      }

      foreach (ShipObjectComponent obj in m_components)
      {
        ShipObjectWeaponSkill skill_weapon = obj as ShipObjectWeaponSkill;
        if (skill_weapon != null && skill_weapon.m_weapon_id == weapon_id)
        {
          // Every skill-weapon component with a matching id fires one shot, not just the first.
          skill_weapon.SetSkillAttackOneshot(active_skill_user, true);
        }
      }
    }
    else
    {
      // A zero weapon id for a set skill index is a data error: a warning is logged and a debug
      // break triggered.
      BtlFunc.DEBUG_WARNING(string.Format(
        "船スキルIDが設定されているのにWEAPON_IDがありません。cl_ship_object_data.xlsを見直してください。 ship_obj_id:{0} skill_idx:{1}",
        m_ship_obj_id, ship_skill_attack_idx));
      BtlFunc.DEBUG_BREAK();
    }
  }

  public void SetPassiveEffect()
  {
      // Entries with neither a passive type nor a status change are skipped.
      foreach( SkillPassiveOneData one_data in m_cl_ship_obj_data.passive_data)
      {
          if (one_data.passive_type == PASSIVE_TYPE.NONE && one_data.passive_status_change == 0)
              continue;

        // The table value is scaled by the server passive coefficient, so 10 with a coefficient of
        // 1.5 becomes 15.
        float passive_value = one_data.passive_value * m_sv_level_data.pasivCoeff;
        string passiveTxt = BtlFunc.GetPassiveTypeString(one_data.passive_type);
        // Passive types whose name contains DEFEAT are set up as defeat triggers instead of being
        // applied now.
        if (passiveTxt.Contains("DEFEAT"))
        {
          SetPassiveEffectWhenDefeat(one_data);
        }
        else
        {
          BtlObject[] objs = BtlTargetSearch.SearchPassiveSkillBtlObject(one_data.passive_tgt, this);
          for (int i = 0; i < objs.Length; i++)
          {
            if (objs[i] == null)
              continue;

            if (one_data.passive_type != PASSIVE_TYPE.NONE)
            {
              // The value is passed by ref, so whatever one target writes back is what the next
              // target receives.
              objs[i].SetPassiveEffect(one_data.passive_type, ref passive_value, one_data.passive_status_change);
              BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Set(objs[i], one_data.passive_type, passive_value);
              BtlUI.Instance.defeatInfo.RequestStatusChangeText(objs[i], one_data.passive_type, passive_value);

              // STACK passives skip the status-change step for that target.
              if (one_data.passive_type == PASSIVE_TYPE.STACK)
              {
                continue;
              }
            }
            if (one_data.passive_status_change != 0)
            {
              objs[i].SetStatusChange(one_data.passive_status_change, this);
            }
          }
        }
      }
    }
  
  //	パッシブによるHP倍率を適用
  public override void ApplyPassiveEffect_HP()
  {
    // Scales the current HP, not the table HP, rounds up, and makes that the new max. For example,
    // 333 × 1.1 = 366.3 becomes 367, and it is both HP and max.
    float rate_hp = m_passive_param.add_hp_rate;
    float hp = m_param.hp;
    hp = hp * rate_hp;
    m_param.hp = Mathf.CeilToInt(hp);
    m_param.max_hp = m_param.hp;
  }

  public int GetGridRangeWidth()
  {
    // Forts use a fixed footprint; other ships use the level row.
    if (m_owner.GetShipType() == BTL_SHIP_TYPE.FORT)
    {
      return BtlDef.FORT_OBJ_GRID_WIDTH;
    }
    return m_cl_level_data.grid_range_w;
  }
  public int GetGridRangeHeight()
  {
    if (m_owner.GetShipType() == BTL_SHIP_TYPE.FORT)
    {
      return BtlDef.FORT_OBJ_GRID_HEIGHT;
    }
    return m_cl_level_data.grid_range_h;
  }

  private void AddCannonShot(int add_ammo)
  {
    if (m_owner != null)
    {
      // Quietly does nothing when there is no owner or the owner has no cannon manager.
      ShipCannonManager manager = m_owner.GetShipCannonManager();
      if (manager != null)
      {
        manager.RecoverCannon(add_ammo);
      }
    }
  }

  //	スキル武器を持つか
  public bool CheckWeaponSkill(int ship_skill_attack_idx)
  {   
    // The index must be within skill_weapon_id; only a positive id counts.
    int weapon_id = m_cl_ship_obj_data.skill_weapon_id[ship_skill_attack_idx];
    if (weapon_id > 0)
    {
      return true;
    }
    return false;
  }

  //	スキル武器を返す
  public ShipObjectWeaponSkill GetShipObjectWeaponSkill(int ship_skill_attack_idx)
  {
    // Returns the first skill component with the matching id; a zero id logs a warning and returns
    // null.
    int weapon_id = m_cl_ship_obj_data.skill_weapon_id[ship_skill_attack_idx];
    if( weapon_id > 0 )
    {
      foreach( ShipObjectComponent obj in m_components )
      {
        ShipObjectWeaponSkill skill_weapon = obj as ShipObjectWeaponSkill;
        if( skill_weapon != null && skill_weapon.m_weapon_id == weapon_id )
        {
          return skill_weapon;
        }
      }
    }
    else
    {
      BtlFunc.DEBUG_WARNING(string.Format(
        "船スキルIDが設定されているのにWEAPON_IDがありません。cl_ship_object_data.xlsを見直してください。 ship_obj_id:{0} skill_idx:{1}",
        m_ship_obj_id, ship_skill_attack_idx));
    }
    return null;
  }

  //PSVスキルは長押しの管理が必要なため専用関数
  public ShipObjectWeaponSkillPsv GetShipObjectWeaponSkillPsv(int ship_skill_attack_psv_idx)
  {
    // Same lookup over the passive-skill array; a zero id also triggers a debug break.
    int weapon_id = m_cl_ship_obj_data.psv_skill_weapon_id[ship_skill_attack_psv_idx];
    if( weapon_id > 0 )
    {
      foreach( ShipObjectComponent obj in m_components )
      {
        ShipObjectWeaponSkillPsv skill_weapon = obj as ShipObjectWeaponSkillPsv;
        if( skill_weapon != null && skill_weapon.m_weapon_id == weapon_id )
        {
          return skill_weapon;
        }
      }
    }
    else
    {
      BtlFunc.DEBUG_WARNING("船スキルIDが設定されているのにWEAPON_IDがありません。cl_ship_object_data.xlsを見直してください。");
      BtlFunc.DEBUG_BREAK();
    }
    return null;
  }

  //	武器の攻撃対象を返す
  public BtlObject GetTargetObject()
  {
    // Takes the first weapon-type component's target and stops there, even if that target is null.
    BtlObject ret = null;
    foreach (ShipObjectComponent obj in m_components)
    {
      if (obj is ShipObjectWeapon)
      {
        ShipObjectWeapon sow = obj as ShipObjectWeapon;
        if (sow != null)
        {
          ret = sow.m_attack_target;
          break;
        }
      }
    }
    return ret;
  }

  //	対象リストから省かれるか
  public override bool	GetNoTgtFlag()
  {
    // Only exactly 1 excludes the facility from target lists.
    return (m_cl_ship_obj_data.no_tgt == 1);
  }
  
  //	検索して良いタイプか
  public override bool CheckTgtType( BtlObject search_obj, BTL_TGT_TYPE tgt_type, BTL_MOVE_TYPE atk_move_type, ATK_TYPE atk_type )
  {
    //	施設識別がなければ何を持っていても検索対象になる
    SHIP_OBJ_TYPE obj_type = m_cl_ship_obj_data.ship_obj_type;
    // Checks run in order: the transport/armor shortcut, flying versus close attacks, heal or
    // other target classes, then sortie line, and finally the ship-type name. Failing an early
    // class test falls through to the later ones.
    SHIP_OBJ_FACILITY obj_facility = m_cl_ship_obj_data.ship_obj_facility;

    //    移動ポイント
    BTL_MOVE_TYPE obj_move_type = m_cl_ship_obj_data.move_type;
    BTL_SHIP_TYPE ship_type = m_owner.GetShipType();

    //	輸送船・装甲船は1本の施設にすべて乗りあげているのでTRANS_ARMOR対象に引っかかった場合はそのまま対象にして大丈夫
    if (ship_type == BTL_SHIP_TYPE.TRANS || ship_type == BTL_SHIP_TYPE.ARMOR)
    {
      if (tgt_type == BTL_TGT_TYPE.TRANS_ARMOR)
        return true;
    }

    //	飛行も地上対象には引っかからないので飛行施設は地上物にはヒットさせない
    if (obj_move_type == BTL_MOVE_TYPE.FLY)
    {
      // Flying facilities are never hit by close attacks.
      if (atk_type == ATK_TYPE.CLOSE)
        return false;
    }

    if (tgt_type == BTL_TGT_TYPE.HEAL || tgt_type == BTL_TGT_TYPE.HEAL_SHIP)
    {
      //	回復強調はおとり以外
      if (obj_type == SHIP_OBJ_TYPE.DECOY)
      {
        return false;
      }
      // A heal search never picks its own searcher, and matches only when IsHealTarget finds
      // missing HP or shield.
      if (search_obj != this && this.IsHealTarget(search_obj.IsLimitOverDamage()))
      {
        return true;
      }
    }
    else
    {
      //	ユニットはオトリ以外元々ヒットしない
      if (tgt_type == BTL_TGT_TYPE.UNIT || tgt_type == BTL_TGT_TYPE.SOLDIER || tgt_type == BTL_TGT_TYPE.HERO)
      {
        // Unit, soldier and hero searches return here at once, so only decoys match and the later
        // checks are not reached.
        return (obj_type == SHIP_OBJ_TYPE.DECOY);
      }

      //	施設対象は常にヒットする
      else if (tgt_type == BTL_TGT_TYPE.ANY || tgt_type == BTL_TGT_TYPE.SHIP_OBJECT)
      {
        return true;
      }
      //	武器施設狙いで武器タイプなら常にヒット
      else if (tgt_type == BTL_TGT_TYPE.WEAPON)
      {
        if (obj_type == SHIP_OBJ_TYPE.ATTACK)
        {
          return true;
        }
      }
      else if (tgt_type == BTL_TGT_TYPE.MAST)
      {
        if (obj_facility == SHIP_OBJ_FACILITY.MAST_MAIN)
        {
          return true;
        }
        if (obj_facility == SHIP_OBJ_FACILITY.MAST_SUB)
        {
          return true;
        }
      }
      else if (tgt_type == BTL_TGT_TYPE.RESOURCE)
      {
        if (obj_type == SHIP_OBJ_TYPE.RESOURCE)
        {
          return true;
        }
      }
    }
    //船拠点位置によるタイプ指定
    if (tgt_type == BTL_TGT_TYPE.SHIP_LINE_FRONT)
    {
      // Line targets match the owner ship's sortie line from its client data.
      if (m_owner.m_cl_ship_data.sortie_line_type == BTL_SORTIE_LINE_TYPE.FRONT)
      {
        return true;
      }
    }
    else if (tgt_type == BTL_TGT_TYPE.SHIP_LINE_MIDDLE)
    {
      if (m_owner.m_cl_ship_data.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE)
      {
        return true;
      }
    }
    else if (tgt_type == BTL_TGT_TYPE.SHIP_LINE_BACK)
    {
      if (m_owner.m_cl_ship_data.sortie_line_type == BTL_SORTIE_LINE_TYPE.BACK)
      {
        return true;
      }
    }

    //  船タイプ指定
    string ship_type_tgt = "BTL_SHIP_TYPE_" + BtlFunc.GetBtlShipTypeString(ship_type);
    // Matches when the target type's name equals the ship-type name with the BTL_SHIP_TYPE_ prefix
    // added.
    if (BtlFunc.GetBtlTgtTypeString(tgt_type) == ship_type_tgt)
    {
      return true;
    }

    return	false;
  }

  //	ダメージ適用
  public virtual void DamageOnShip(int old_hp, int new_hp, int damage)
  {
    //HPが無しの施設だったら使われない、
    if (m_cl_ship_obj_data.no_hp == 0 && m_owner.IsAtkTarget())
    {
      // Only facilities with HP whose owner is an attack target pass loss on. For example, old 500
      // and new 420 change the ship by −80.
      int		hp_dif = old_hp - new_hp;
      //	所属船にダメージを反映
      BtlMain.GetBtlMain().GetShip(m_pl_idx, m_ship_idx).ChangeHP(-hp_dif);
    }
  }

  //  攻撃タイプ
  public override ATK_TYPE GetAttackType()
  {
    return m_cl_ship_obj_data.atk_type;
  }

  //  移動タイプ
  public override BTL_MOVE_TYPE GetMoveType()
  {
    return m_cl_ship_obj_data.move_type;
  }

  //	方向転換
  public void		ChangeMuzzleDirection( float rot_y )
  {
    // Facility rotation is stored 90 degrees behind the direction passed in; GetMuzzleDirection
    // adds the 90 back.
    rot_y -= 90f;
    switch( m_cl_ship_obj_data.ship_obj_turn_type )
    {
    //	施設ごと回転
    case	SHIP_OBJ_TURN_TYPE.ALL:
      {
        // ALL turns the whole facility, HEAD only the turret head if there is one, and SHIP_BODY
        // the owner ship; other turn types do nothing.
        transform.rotation = Quaternion.Euler( 0f, rot_y, 0f );
      }break;
      //	砲台回転
    case	SHIP_OBJ_TURN_TYPE.HEAD:
      {
          if (m_model_base_head != null)
            m_model_base_head.transform.rotation = Quaternion.Euler(0f, rot_y, 0f);
      }break;
    //	甲板を回転
    case	SHIP_OBJ_TURN_TYPE.SHIP_BODY:
      {
        m_owner.transform.rotation = Quaternion.Euler( 0f, rot_y, 0f );
      }break;
    }
  }
  //	向きを取得
  public float	GetMuzzleDirection()
  {
    // Unity's eulerAngles are in 0..360, so a set of 30 becomes −60, reads back as 300, and
    // returns 390; callers get values that can exceed 360.
    float	rot_y = 0f;
    switch( m_cl_ship_obj_data.ship_obj_turn_type )
    {
    //	施設ごと回転
    case	SHIP_OBJ_TURN_TYPE.ALL:
      {
        rot_y = transform.rotation.eulerAngles.y;
      }break;
      //	砲台回転
    case	SHIP_OBJ_TURN_TYPE.HEAD:
      {
          if (m_model_base_head != null)
            rot_y = m_model_base_head.transform.rotation.eulerAngles.y;
      }break;
    //	甲板を回転
    case	SHIP_OBJ_TURN_TYPE.SHIP_BODY:
      {
        rot_y = m_owner.transform.rotation.eulerAngles.y;
      }break;
    }
    rot_y += 90f;
    return	rot_y;
  }

  public override float GetSkillRotY()
  {
    // Skills aim along the current muzzle direction.
    return GetMuzzleDirection();
  }

  //	割合ダメージ用の攻撃力
  public override float GetPercentPower()
  {
    // Percent damage uses the raw attack scaled by both the simulation and the percent rates,
    // without the hero bonus from CalcAttackParam.
    return m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE * BtlDef.PERCENT_DAMAGE_RATE;
  }

  public override ColorTypeDef GetColorType()
  {
    // Facilities take the owner ship's color type.
    return (ColorTypeDef)m_owner.GetColorType();
  }
  
  public void SetEnemyGiveup()
  {
    // Only resource ships play the damage effect when the enemy gives up.
    if (m_owner.GetShipType() == BTL_SHIP_TYPE.RESOURCE_FOOD || m_owner.GetShipType() == BTL_SHIP_TYPE.RESOURCE_GOLD)
    {
      if (this.m_cl_ship_obj_data.damage_eff != 0)
        SetEffectPlay(this.m_cl_ship_obj_data.damage_eff, GetRotY(), 0f, false);
    }
  }

  public override float GetStatusChangeCoef()
  {
    // Reads the server level row without a null check.
    return m_sv_level_data.spportCoeff;
  }

  private void SetHardModeRatio(ref ShipObjectParam param)
  {
    BtlMain main = BtlMain.GetBtlMain();

    if (main == null)
      return;

    // Hard-mode ratios apply only to enemy facilities and only when hard-mode data exists.
    if (BtlFunc.GetPlayerType(m_pl_idx) != PLAYER_TYPE.ENEMY)
      return;

    SvMapData hard_mode_data = main.GetHardModeRatioMapData();
    if (hard_mode_data == null)
      return;

    param.hp = (int)(param.hp * hard_mode_data.ship_hp_ratio);
    param.max_hp = param.hp;
    param.atk = (int)(param.atk * hard_mode_data.ship_atk_ratio);
  }

  private void SetQuestBattleRatio(ref ShipObjectParam param)
  {
    BtlMain main = BtlMain.GetBtlMain();

    if (main == null)
      return;

    if (BtlFunc.GetPlayerType(m_pl_idx) != PLAYER_TYPE.ENEMY)
      return;

    SvQuestBattleStatusRateData rate_data = main.GetQuestBattleStatusRateData();
    if (rate_data == null)
      return;

    // m_param is the field Load passes by ref here, so the result is the same as writing through
    // param.
    m_param.hp = (int)(m_param.hp * rate_data.ship_hp_rate);
    m_param.max_hp = m_param.hp;
    m_param.atk = (int)(m_param.atk * rate_data.ship_atk_rate);
  }

  //マイキャラステータスにかけられた倍率
  private void SetConquestBattleRatio(ref ShipObjectParam param)
  {
    BtlMain main = BtlMain.GetBtlMain();

    if (main == null)
      return;

    // Conquest ratios apply to both sides in conquest battles: first this player's island skill
    // rate, then the site rate.
    if (!main.IsConquestBattle())
      return;

    SetConquestBattleSkillRatio(ref param);
    SetConquestBattleSiteRatio(ref param);
  }

  //島効果発動により発生した倍率
  private void SetConquestBattleSkillRatio(ref ShipObjectParam param)
  {
    // A null skill rate leaves the params unchanged.
    var rate = m_my_player.m_conquest_skill_rate;
    if (rate == null)
      return;

    m_param.hp = (int)(m_param.hp * rate.ship_hp_rate);
    m_param.max_hp = m_param.hp;
    m_param.atk = (int)(m_param.atk * rate.ship_atk_rate);
  }
  
  //サイト取得により発生した倍率
  private void SetConquestBattleSiteRatio(ref ShipObjectParam param)
  {
    BtlMain main = BtlMain.GetBtlMain();

    if (main == null)
      return;

    ConquestBattleSiteEffectData cbsData = main.GetConquestBattleSiteEffectData();
    if (cbsData == null)
      return;

    // The site effect applies only if its target type covers this facility.
    if (!BtlFunc.IsAvaibleSiteEffect(this, cbsData.tgt_type))
      return;

    m_param.hp = (int)(m_param.hp * cbsData.ship_hp_rate);
    m_param.max_hp = m_param.hp;
    m_param.atk = (int)(m_param.atk * cbsData.ship_atk_rate);
  }

  public override float GetAtk()
  {
    return m_param.atk;
  }

  public override bool IsFlyBtlObject()
  {
    // A FLY move type marks the facility as a flying battle object for targeting.
    return (m_cl_ship_obj_data.move_type == BTL_MOVE_TYPE.FLY);
  }

  public CharaHero GetAliveAssignHero()
  {
    // Only the hero in owner slot 0 is considered, and only while alive.
    if (m_owner != null && m_owner.AssignHeroes != null && m_owner.AssignHeroes.ContainsKey(0))
    {
      CharaHero hero = m_owner.AssignHeroes[0];
      if (hero.IsLive())
      {
        return hero;
      }
    }
    return null;
  }

  protected override Action<BtlObject, AttackHitData> GetDefeatEventByStatusChangeData(StatusChangeData st_data, float coef)
  {
    Action<BtlObject, AttackHitData> action_call = null;
    switch (st_data.st_type)
    {
      case STATUS_CHANGE_TYPE.DEFEAT_SKILL_TIME_CHANGE:
        // The flat variant fixes the charge, value × coef, when the delegate is built.
        float time_charge = st_data.val * coef;
        action_call = delegate (BtlObject defeat_obj, AttackHitData hit_data)
        {
          // Charges happen only for cannoneer heroes and only when both the defeated target and
          // the attack kind match.
          if (IsDefeatTgt(st_data.defeat_tgt_type, defeat_obj) && IsDefeatAtk(st_data.defeat_atk_type, hit_data))
          {
            CharaHero hero = GetAliveAssignHero();
            if (hero != null && hero.IsCannoneer())
            {
              hero.ChargeActiveSkillTime(time_charge);
            }
          }
        };
        break;
      case STATUS_CHANGE_TYPE.DEFEAT_SKILL_TIME_CHANGE_RATE:
        action_call = delegate (BtlObject defeat_obj, AttackHitData hit_data)
        {
          if (IsDefeatTgt(st_data.defeat_tgt_type, defeat_obj) && IsDefeatAtk(st_data.defeat_atk_type, hit_data))
          {
            CharaHero hero = GetAliveAssignHero();
            if (hero != null && hero.IsCannoneer())
            {
              float maxTime = hero.m_skill_controller.GetReloadMaxTimeNext(hero.m_skill_controller.IsActiveSkillAttackHitData(hit_data));
              // The rate variant is evaluated at each defeat: value × coef × the hero's next
              // reload max. For example, 0.1 × 1 × 20 s gives 2 s.
              float rate_time_charge = st_data.val * coef * maxTime;
              hero.ChargeActiveSkillTime(rate_time_charge);
            }
          }
        };
        break;
    }
    return action_call;
  }

  //	ステータスチェンジイベントのDEFEATを呼んだオブジェクトの攻撃種類が対象と一致しているか
  protected override bool IsDefeatAtk(DEFEAT_ATK_TYPE defeat_atk_type, AttackHitData hit_data)
  {
    // Without a living slot-0 hero no defeat attack matches.
    if (GetAliveAssignHero() == null)
      return false;

    switch (defeat_atk_type)
    {
      case DEFEAT_ATK_TYPE.ALL:
        return true;
      case DEFEAT_ATK_TYPE.NORMAL:
        // NORMAL matches hits that are not from the hero's active skill, and SKILL matches the
        // rest; any other value logs, breaks in debug and returns false.
        return GetAliveAssignHero().m_skill_controller.IsActiveSkillAttackHitData(hit_data) == false;
      case DEFEAT_ATK_TYPE.SKILL:
        return GetAliveAssignHero().m_skill_controller.IsActiveSkillAttackHitData(hit_data);
      default:
        BtlFunc.DEBUG_LOG("ステータスチェンジデータに誤りがあります. TYPE:DEFEATなのに,DEFEAT_ATK_TYPEが設定されていません.");
        BtlFunc.DEBUG_BREAK();
        break;
    }

    return false;
  }

  protected override Action<BtlObject> GetDeadEventByStatusChangeData(StatusChangeData st_data, float coef)
  {
    Action<BtlObject> action_call = null;
    switch (st_data.st_type)
    {
      case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_W:
      case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_R:
      case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_G:
      case STATUS_CHANGE_TYPE.STAGE_SHIP_DEAD_ACTION_B:
      case STATUS_CHANGE_TYPE.DEAD_ACTION:
        // The dead action fires only when the dying object is a facility whose owner ship has no
        // HP left.
        action_call = delegate (BtlObject deadobj)
        {
          ShipObject dead_ship_obj = deadobj as ShipObject;
          if (dead_ship_obj == null)
            return;

          if (dead_ship_obj.m_owner.CalcHP() <= 0)
          {
            ActionDeadEventByStatusChangeData(deadobj, st_data, coef);
          }
        };
        break;
    }
    return action_call;
  }

  public void SetWeaponCondition()
  {
    foreach (ShipObjectComponent obj in m_components)
    {
      ShipObjectWeapon sw = obj as ShipObjectWeapon;
      if (sw != null)
      {
        // Forwards to every weapon-type component.
        sw.SetWeaponCondition();
      }
    }
  }

  public void SetHeroCrewParam()
  {
    CharaHero hero = GetAliveAssignHero();
    if (hero != null)
    {
      // Copies both ship damage-cut ignore chances from the hero. The HP rate is multiplied, so
      // calling this twice compounds it, and ApplyPassiveEffect_HP only sees the multiplier if
      // this runs first.
      m_passive_param.damage_cut_ignore_prob_ship[0] = hero.m_passive_param.damage_cut_ignore_prob_ship[0];
      m_passive_param.damage_cut_ignore_prob_ship[1] = hero.m_passive_param.damage_cut_ignore_prob_ship[1];
      m_passive_param.add_hp_rate *= hero.m_passive_param.add_ship_hp_rate;
    }
  }

  private BTL_OBJ_TYPE GetBtlObjectType(Ship owner)
  {
    // Monster owners, whether by IsMonster or by the ship data flag, make the facility
    // MONSTER-typed.
    if (owner == null)
      return BTL_OBJ_TYPE.SHIP_OBJ;
    if (owner.IsMonster())
      return BTL_OBJ_TYPE.MONSTER;
    if (owner.m_cl_ship_data != null && owner.m_cl_ship_data.monster_ship == 1)
      return BTL_OBJ_TYPE.MONSTER;
    return BTL_OBJ_TYPE.SHIP_OBJ;
  }

  //指定した攻撃対称を設定値で強制的に設定する
  public override void SetAttackTarget(BtlObject tgt_object)
  {
    foreach (ShipObjectComponent obj in m_components)
    {
      if (obj is ShipObjectWeapon)
      {
        ShipObjectWeapon sow = obj as ShipObjectWeapon;
        if (sow != null)
        {
          // Overwrites the target on every weapon-type component, including skill weapons.
          sow.m_attack_target = tgt_object;
        }
      }
    }
  }

  public override float CalcFlyAttackSkillRotZ(int eff_play_id)
  {
    float angle = 0f;

    CharaHero hero = GetAliveAssignHero();
    // Tilt is computed only for a cannoneer hero with a last skill target, and only when the
    // distance and height pass the range check; otherwise it is 0.
    if (hero != null && hero.IsCannoneer() && hero.m_tgt_object_skill_last != null)
    {
      Vector3 target_pos = hero.m_tgt_object_skill_last.GetPosition();
      Vector3 tmp_pos = GetPosition();
      Vector3 dif_vec = target_pos - tmp_pos;
      float y = dif_vec.y;
      float len = dif_vec.magnitude;
      if (BtlFunc.CheckFlyRotXRange(len, y))
      {
        angle = -BtlFunc.CalcTargetRotX(target_pos, tmp_pos);
      }
    }

    return angle;
  }

  //スキル使用時の方向を仮定する。（スキルに指定されたターゲットは無視）
  public override void SetRotY(float rot_y)
  {
    // Turns the muzzle, then the living slot-0 hero, both facing rot_y.
    ChangeMuzzleDirection(rot_y);

    if (m_owner != null && m_owner.AssignHeroes != null && m_owner.AssignHeroes.ContainsKey(0))
    {
      CharaHero hero = m_owner.AssignHeroes[0];
      if (hero.IsLive())
      {
        hero.transform.rotation = Quaternion.Euler(0f, rot_y, 0f);
      }
    }
  }

  //	ダメージ適用（演出なし）
  public override void DamageKaihuku(int damage, BtlObject atk_object)
  {
    //	生きてなければダメージ判定はしない
    if (IsLive() == false)
    {
      // Applies damage with no hero split, effects or sounds, and only when the stop-wait frame is
      // exactly -1.
      return;
    }

    if (BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE)
    {
      return;
    }

    if (BtlMain.GetBtlMain().m_stop_wait_frame != -1)
    {
      return;
    }

    int old_hp = m_param.hp;
    SetHPDamage(ref m_param.hp, ref m_param.shield_hp, ref m_param.barrier_hp, m_param.max_hp, m_param.max_barrier_hp, damage, false, false);
    BtlMain.GetBtlMain().m_game_param.AddAttackDamage(atk_object, this, damage);

    // The real HP lost goes to the player's game params, not to the owner ship. For example, 300
    // HP hit for 500 with no shield reports −300 if SetHPDamage stops HP at 0.
    int damage_dif = old_hp - m_param.hp;
    BtlMain.GetBtlMain().m_game_param.ChangeHP(m_pl_idx, -damage_dif);

    //	ダメージ通知
    if (this.eventDamaged != null)
    {
      // The label passes zero for both rates and no critical, avoidance or guard flags.
      DAMAGE_LABEL_TYPE dtype = GetDamageLabelType(atk_object, this, GetPlayerType(), damage, 0.0f, 0.0f, false, false, false, false);
      this.eventDamaged(this, damage, dtype, this.m_cl_ship_obj_data.dmg_y);
    }
  }
  //	押し返し・揺れを無視するか
  public override bool IsIgnoreOsiYure()
  {
    //飛行タイプの施設は押し返し・揺れの影響を受けない
    return (m_cl_ship_obj_data.fly_id != 0);
  }

  public bool ContainsAtkTarget(BtlObject btl_obj)
  {
    //攻撃兵器が持つ攻撃対象と判定する
    foreach (var component in m_components)
    {
      // True when any component's current target is the given object.
      BtlObject tgt = component.GetTarget();
      if (tgt == btl_obj)
        return true;
    }
    return false;
  }
}
