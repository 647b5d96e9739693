/*
 * Plays the job change sequence for one hero. Create spawns the prefab and calls Begin, which
 * caches the hero's base data and the job change data for the before and after levels, then starts
 * Load. Load requests the after level's material icons plus the awakened character texture,
 * subscribes to the animation receiver, and builds a ring of material icons before showing the
 * root. The animation's "dialog" event opens a dialog comparing the two levels; its "voice" event
 * plays the level-up voice. Closing the dialog calls the caller's callback, plays the out
 * animation, then unloads the textures and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//! 職出現演出
public class HeroJobChangeScene : MonoBehaviour {

	public GameObject directionRoot;
	// 装飾一まとめ
	public Transform materialCenter;
	// 装飾オリジナル
	public GameObject materialOriginal;
	// 職名
	public UICustomLabel jobName;
	// キャラ
	public UITexture charaTexture;
	public UITexture charaTextureEff;
	// アニメーション
	public Animation anim;

	public UICustomLabel before;
	public UICustomLabel after;

	// 演出終了時に呼ばれるデリゲート
	System.Action	eventFinished;

	// 装飾
	List<Material>	materials;

	int hero_id,before_level,after_level;

	string	result_msg;

	string[] tex_path;

	SvHeroData sv_hero_data;
	SvUnitTypeData	sv_unit_data;
	ClUnitTypeData	cl_unit_data;
	SvHeroJobChangeData job_data_before;
	SvHeroJobChangeData job_data_after;
	int level_max;

	DialogBase dialog;

	float dialogAppearTime = 3f;

	void Awake() {
		materials = new List<Material>();
		directionRoot.SetActive( false );
	}

	public void Begin( int hero_id,int before_level,int after_level,string resultmsg,System.Action eventFinished )
	{
		this.eventFinished = eventFinished;
		this.hero_id = hero_id;
		this.before_level = before_level;
		this.after_level = after_level;
		sv_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		sv_unit_data = BaseDataManager.GetBaseData().unitTypeList[sv_hero_data.unit_type];
		cl_unit_data = DataTableManager.GetData<ClUnitTypeData>( sv_hero_data.unit_type );
		job_data_after = BaseDataManager.GetSvHeroJobChangeData( hero_id,after_level );
		job_data_before = BaseDataManager.GetSvHeroJobChangeData( hero_id,before_level );
		// Number of job change entries for this hero; in CreateDialog, an after level equal to
		// this counts as the maximum.
		level_max = BaseDataManager.GetSvHeroJobChangeDatas( hero_id ).Count;

		result_msg = resultmsg;
		StartCoroutine( Load() );
	}

	IEnumerator Load()
	{
		// ロード
		SvItemData[] materials = job_data_after.materials;
		// One slot per material plus a final slot for the character texture; for example, 3
		// materials give 4 paths, with the character at index 3. Closing unloads this same array.
		tex_path = new string[materials.Length + 1];
		for(int i = 0;i< materials.Length;++i ) {
			var itm = BaseDataManager.GetItemJobChangeData( materials[i].id );
			tex_path[i] = "Assets/Download/Textures/Item/S/" + itm.icon_name;
		}

		// キャラ画像取得
		SvHeroData sv = BaseDataManager.GetBaseData().heroList[hero_id];
		string chara_tex_path = HeroUtil.GetTexturePath( sv.chara_id,CharacterData.CHARA_TEX_SIZE.L_SIZE,HeroAwakeningTypeDef.Awakening );
		tex_path[tex_path.Length - 1] = chara_tex_path;

		// テクスチャのロード
		if( AssetBundleManager.LoadFile( tex_path ) )
		{
			while( !AssetBundleManager.IsDone ) yield return null;
		}
		charaTexture.mainTexture = (Texture)(Texture2D)ResourceLoader.Load( chara_tex_path );
		charaTextureEff.mainTexture = (Texture)(Texture2D)ResourceLoader.Load( chara_tex_path );

		// レシーバ登録
		AnimationEventReciever aer = anim.gameObject.GetComponent< AnimationEventReciever >();
		// 吹き出しの発生
		aer.onAnimationEvent += ( string param )=>
		{
			// Animation events pass "dialog" or "voice"; any other parameter is ignored.
			switch( param ) {
			case "dialog":
				SeManager.PlayJingle( "ME_05",false );
				CreateDialog();
				break;
			case "voice":
				HeroUtil.PlayHeroVoice( hero_id,HERO_VOICE_ID.RESULT_LV_UP );
				break;
			}
		};

		SetPictures();
		// The root is activated last, once textures and icons are in place.
		directionRoot.SetActive( true );
	}

	// 画像更新
	void SetPictures()
	{
		string before_unit_type_name = string.Empty;
		string after_unit_type_name = string.Empty;
		before_unit_type_name = HeroUtil.GetUnitTypeName( sv_hero_data.id, before_level );
		after_unit_type_name = HeroUtil.GetUnitTypeName( sv_hero_data.id, after_level );
		// 表示位置設定
		int angle_step = 360 / job_data_after.materials.Length;
		int i = 0;
		foreach( var itm in job_data_after.materials )
		{
			var obj = GameObject.Instantiate( materialOriginal );
			obj.transform.parent = materialCenter;
			obj.transform.localScale = Vector3.one;
			obj.transform.localEulerAngles = new Vector3( 0f,0f,i * angle_step );

			// Each Material loads its icon texture and counter-rotates it; the list keeps every
			// entry.
			materials.Add( new Material( obj,itm.id ) );

			++i;
		}
		// オリジナルは非表示にしておく
		materialOriginal.SetActive( false );
	}

	// ダイアログ作成
	void CreateDialog()
	{
		UIDialogData dialogData = new UIDialogData();
		dialogData.dialog_type = DialogBase.Type.NoCancel;
		dialogData.title = string.Format( Localization.Get( "JOB_CHANGE_DIALOG_TITLE" ),HeroUtil.GetName( sv_hero_data.id ) );
		dialogData.btn_txt_accept = Localization.Get( "AWAKENING_BUTTON" );
		// Level 0 shows no suffix, while other levels append "+N"; for example, before_level 2
		// gives the icon followed by "+2".
		string before_icon = IconTagDef.Get_24( 
				cl_unit_data.unit_type,
				(ColorTypeDef)sv_hero_data.color,
				HeroUtil.IsAwoken(hero_id)
		    	)
			+ ( before_level == 0 ? string.Empty : "+" + before_level );
		// Reaching the last job change level switches to the max icon form and drops the suffix;
		// for example, with 3 entries, after_level 3 shows the bare max icon, while after_level 2
		// shows "+2".
		bool is_max_lvup = ( ( after_level == level_max ) ? true : false );
		string after_icon = IconTagDef.Get_24( 
			    cl_unit_data.unit_type,
			    (ColorTypeDef)sv_hero_data.color,
			    HeroUtil.IsAwoken(hero_id),
				is_max_lvup )
			+ ( is_max_lvup ? string.Empty : "+" + after_level );
		string name = HeroUtil.GetName( hero_id );
		string type_icon = IconTagDef.Get_24( 
						   	cl_unit_data.unit_type,
						   	(ColorTypeDef)sv_hero_data.color, 
				   		   	HeroUtil.IsAwoken( hero_id ), 
						   	is_max_lvup );
		// The result message carries an {icon} placeholder, which is replaced by the after-level
		// type icon.
		dialogData.context = result_msg.Replace("{icon}", type_icon );
		before.SetTagText( before_icon );
		after.SetTagText( after_icon );
		dialogData.alignment = NGUIText.Alignment.Left;
		dialog = DialogMessage.OpenMini( dialogData, null, new System.Action<WindowResponse.Reply>(OnDialogClosed),false,UIAnchor.Side.Right,PANEL_TYPE.UI_DRAMA,true );
		dialog.m_window.VisibleWall = false;
		dialog.m_window.EnableWall = false;
		dialog.m_window.EnableCloseButton = false;
	}

	void OnDialogClosed( WindowResponse.Reply rep ) {
		// コールバック
		if( eventFinished != null ) eventFinished();

		anim.Play( "HeroJobchangeOut" );
		StartCoroutine( Closing() );
	}

	IEnumerator Closing()
	{
		while( anim.IsPlaying( "HeroJobchangeOut" ) ) yield return null;

		AssetBundleManager.UnloadFile( tex_path );

		UIManager.DestroyUIObject( gameObject );
	}

	// 呼び出し
	public static void Create( int hero_id,int before_level,int after_level,string resultmsg,System.Action eventFinished )
	{
		GameObject obj = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/hero_jobchange.prefab",PANEL_TYPE.UI_DRAMA,UIAnchor.Side.Center );
		// プレハブから生成
		HeroJobChangeScene hjcs = obj.GetComponent< HeroJobChangeScene >();
		hjcs.Begin( hero_id,before_level,after_level,resultmsg,eventFinished );
	}

	//! 装飾アイテム
	public class Material {
		// 装飾画像
		public UITexture item;

		public Material( GameObject go,int id ) {
			var itm = BaseDataManager.GetItemJobChangeData( id );

			item = go.GetComponentInChildren<UITexture>( true );
			// アイコンの向きを直す処理
			item.transform.localEulerAngles = -(item.transform.parent.localEulerAngles);

			// Uses the same path format as Load, so this texture was requested there first.
			item.mainTexture = (Texture)(Texture2D)ResourceLoader.Load( "Assets/Download/Textures/Item/S/" + itm.icon_name );
		}
	}
}
