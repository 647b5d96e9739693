/*
 * Plays the hero awakening sequence. Create spawns the prefab and calls Begin, which runs Load as
 * a coroutine. Load works out which hero to show, loads its normal and awakened L-size textures
 * and assigns them to the before and after widgets. It then hooks an animation event at
 * dialogAppearTime, builds the message dialog off-screen and starts the animation with its sounds.
 * When the event fires, the dialog is moved on-screen and opened. Closing the dialog fades this
 * object out; then the caller's callback runs, the static target id is reset and the object is
 * destroyed, and OnDestroy unloads both textures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroAwakeningScene : MonoBehaviour
{
	Action eventClosed;
	
	[SerializeField]
	UITexture[] before;
	[SerializeField]
	UITexture[] after;
	
	[SerializeField]
	Animation m_animation;
	
	[SerializeField]
	float dialogAppearTime = 2.5f;
	
	[SerializeField]
	Transform m_direction_root;
	
	HeroPersonalData m_personal_data;
	int m_hero_id;
	string m_tex_before_path;
	string m_tex_after_path;
	
	/// <summary>
	/// Personal id of the hero to show: Load reads it, IsValid reports whether it is non-zero, and
	/// fader_eventFadeEnd sets it back to 0 once the sequence ends.
	/// </summary>
	public static int s_target_hero_personal_id;
	public static bool IsValid { get { return s_target_hero_personal_id != 0; } }
	
	DialogBase m_dialog;
	
	void Awake()
	{
		m_hero_id = 0;
		// The root stays hidden until Load has assigned the textures; StartDirection activates it.
		m_direction_root.gameObject.SetActive( false );
	}
	
	void OnDestroy()
	{
		// Releases the two texture files that Load requested for the before and after images.
		AssetBundleManager.UnloadFile( new string[]{ m_tex_after_path,m_tex_before_path } );
	}
	
	public void Begin( Action eventClosed )
	{
		this.eventClosed = eventClosed;
		StartCoroutine( Load() );
	}
	
	IEnumerator Load()
	{
		// The hero id is chosen in this order: the drama's entering hero, then the first owned
		// hero with this personal id, then the first entry of the personal data's hero list.
		m_personal_data = BaseDataManager.GetHeroPersonalData( s_target_hero_personal_id );
		// キャラ演出フラグを立てているときはそのキャラ
		if( SingletonBase<DramaDataManager>.Instance.EnteringHero != null ) {
			m_hero_id = SingletonBase<DramaDataManager>.Instance.EnteringHero.hero_id;
		}
		// それ以外のときは所持しているキャラリスト
		else
		{
			foreach( var hero_data in UserDataManager.Heroes.Values )
			{
				if( hero_data.personal_id != s_target_hero_personal_id ) continue;
				m_hero_id = hero_data.hero_id;
				break;
			}
		}
		// 見つからない時は最初に見つかったヒーローid
		if(m_hero_id == 0) {
			m_hero_id = m_personal_data.m_heroes[0].id;
		}
		SvHeroData svherodata = BaseDataManager.GetBaseData().heroList[m_hero_id];
		
		// 状態に合わせたキャラのテクスチャをダウンロードする
		m_tex_before_path = HeroUtil.GetTexturePath( svherodata.chara_id,CharacterData.CHARA_TEX_SIZE.L_SIZE,HeroAwakeningTypeDef.Normal );
		m_tex_after_path = HeroUtil.GetTexturePath( svherodata.chara_id,CharacterData.CHARA_TEX_SIZE.L_SIZE,HeroAwakeningTypeDef.Awakening );
		// On a true result, loading is polled once per frame until IsDone; on false, the textures
		// are read at once.
		if( AssetBundleManager.LoadFile( new string[]{ m_tex_before_path,m_tex_after_path } ) )
		{
			while( !AssetBundleManager.IsDone ) yield return null;
		}
		// 以前のキャラ画像
		foreach( var icon in before )
		{
			icon.mainTexture =  (Texture2D)ResourceLoader.Load( m_tex_before_path );
		}
		// 覚醒後のキャラ画像
		foreach( var icon in after )
		{
			icon.mainTexture =  (Texture2D)ResourceLoader.Load( m_tex_after_path );
		}
		
		// ダイアログアニメ終了後に吹き出しを表示する
		AnimationEvent ae = new AnimationEvent();
		// At dialogAppearTime seconds the clip calls OnEvent on the animation object's components;
		// OpenDialog is subscribed below to the receiver's onAnimationEvent.
		ae.functionName = "OnEvent";
		ae.stringParameter = string.Empty;
		ae.time = dialogAppearTime;
		m_animation.clip.AddEvent( ae );
		
		// レシーバ登録
		AnimationEventReciever aer = m_animation.gameObject.AddComponent<AnimationEventReciever>();
		aer.onAnimationEvent += OpenDialog;

		// The dialog is built before the animation starts, so m_dialog already exists when
		// OpenDialog runs.
		CreateDialog();
		StartDirection();
	}
	
	void StartDirection()
	{
		m_direction_root.gameObject.SetActive(true);
		StartCoroutine( PlaySound() );
	}
	
	IEnumerator PlaySound()
	{
		SeManager.PlayJingle( "ME_05",false );
		yield return new WaitForSeconds( 0.1f );
		SeManager.PlaySE( "SIM_17" );
	}
	
	//! 表示するダイアログを作成する
	void CreateDialog()
	{
		var name = DataTableManager.GetText( m_personal_data.m_personal_data.name_text_id );
		var text = string.Format( Localization.Get( "AWAKENING_WHO" ),name );
		
		// Tracks unit types already listed, so heroes sharing one are reported once; for example,
		// public heroes with unit types 3, 3 and 5 give two sections.
		var used_type_id = new List<int>();
		foreach( var svhero in m_personal_data.m_heroes )
		{
			var heroData = BaseDataManager.GetBaseData().heroList[svhero.id];
			// 公開していないクラスは除く
			if(heroData.is_public == 0){
				continue;
			}
			if( used_type_id.Contains( heroData.unit_type ) ) continue;
			used_type_id.Add( heroData.unit_type );
			
			var cl_type = DataTableManager.GetData<ClUnitTypeData>( heroData.unit_type );
			
			string color_name = IconTagDef.Get_24( cl_type.unit_type,(ColorTypeDef)heroData.color, true );
			
			text += name + " " + string.Format( Localization.Get( "AWAKENING_TYPE" ),color_name );
	
			// 覚醒時に解禁されるスキルを列挙
			foreach(var skill in heroData.skill_data) {
				ClHeroSkillData skillclData =  DataTableManager.GetData<ClHeroSkillData>(skill.skill_id);
				// Only skills flagged awaken == 1 are listed, each followed by a newline.
				if(skill.awaken == 1) {
					string name_text = BaseDataManager.GetBaseData().heroSkillList[skill.skill_id].name;
					text += string.Format(Localization.Get("AWAKENING_GET_SKILL"), name_text);
					text += "\n";
				}
			}
		}
		// Removes the newline after the last skill line so the dialog text does not end on a blank
		// line.
		text = text.TrimEnd( new char[]{'\n'} );

		UIDialogData dialogData = new UIDialogData();
		dialogData.dialog_type = DialogBase.Type.NoCancel;
		dialogData.title = string.Empty ;
		dialogData.btn_txt_accept  = Localization.Get("AWAKENING_BUTTON");
		dialogData.context = text;
		dialogData.alignment = NGUIText.Alignment.Left;
		
		DialogBase dm = DialogMessage.Open( dialogData, null, new Action<WindowResponse.Reply>(OnDialogClosed),false,UIAnchor.Side.Right,PANEL_TYPE.UI_DRAMA );
		dm.m_window.VisibleWall = false;
		dm.m_window.EnableWall = false;
		dm.m_window.EnableCloseButton = false;
		// アニメーションを再生し終えるまでは画面外に出しておく
		dm.m_window.transform.localPosition = Vector3.up * 10000f;
		m_dialog = dm;
	}

	//! ダイアログオープン
	void OpenDialog( string param )
	{
		// Brings the window back from its off-screen parking spot before opening it.
		m_dialog.m_window.transform.localPosition = Vector3.zero;
		m_dialog.Open();
	}
	
	void OnDialogClosed( WindowResponse.Reply rep )
	{
		// 自身を非表示にする
		UIComponentFader fader = gameObject.AddComponent< UIComponentFader >();
		// Fades out over 0.5 seconds; fader_eventFadeEnd runs when the fade ends.
		fader.StartFade( UIComponentFader.DIRECTION.OUT,0.5f );
		fader.eventFadeEnd += fader_eventFadeEnd;
	}
	
	void fader_eventFadeEnd (UIComponentFader.DIRECTION obj)
	{
		// The caller's callback runs first, then the static id and the replaced character are
		// reset, and the object is destroyed last.
		if( eventClosed != null ) eventClosed();
		// リセット
		s_target_hero_personal_id = 0;
		// 演出キャラ変化を戻す
		SingletonBase<DramaDataManager>.Instance.SetReplaceChara( 0 );
		
		UIManager.DestroyUIObject( gameObject );
	}

	public static void Create( Action eventClosed )
	{
		GameObject obj = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/hero_awakening.prefab",PANEL_TYPE.UI_DRAMA,UIAnchor.Side.Center );
		// プレハブから生成
		HeroAwakeningScene hcs = obj.GetComponent< HeroAwakeningScene >();
		hcs.Begin( eventClosed );
	}
}
