/*
 * Builds and drives the hero detail pane. Awake instantiates the parameter prefab under the info
 * root and takes the parameter and attachment parts from it. Create instantiates the pane prefab,
 * raises its panel depths above the parent's panel and hides the left part. Setup (owned hero by
 * user ID), the drop-ticket Setup (hero by master ID) and Reset fill the main, parameter and
 * attachment parts from user or base data. Lock toggles are written into the user data and
 * recorded in m_lock_changed, then sent as one batch by FavoriteHerorequest, which is also handed
 * to the sell button. Arrow buttons call back into Reset to switch heroes.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// ヒーロー表示
/// </summary>
public class HeroInfoContent : MonoBehaviour 
{
	/// <summary> 左側メインパーツ </summary>
	[SerializeField] protected HeroInfoMainPart m_main_part;
	/// <summary> 本体 </summary>
	[SerializeField] private Transform m_info_root;
	/// <summary> 情報 </summary>
	[SerializeField] private Transform m_prof_root;
	/// <summary> 右矢印ボタン </summary>
	[SerializeField] private HeroInfoArrowButton m_arrow_button;

	/// <summary> 右側ステータスパーツ </summary>
	protected HeroInfoParameterPart m_param_part;
	/// <summary> 右側下部パーツ </summary>
	protected HeroInfoAttachmentPart m_attach_part;

	/// <summary> 現在表示してるヒーロの個別ID </summary>
	protected long m_selected_user_hero_id;

	/// <summary> ロックボタンのデリゲート </summary>
	public System.Action<long> mLockButtonDelegate;
	/// <summary> 売却完了時のデリゲート </summary>
	public System.Action mSellCompleteDelegate;
	/// <summary> 売却出来るかの判定用デリゲート　nullだと売れる </summary>
	public System.Func<bool> mCanCellDelegate;
	/// <summary> 左右矢印ボタンのデリゲート </summary>
	private System.Action<HeroList.HeroListIcon> mArrowButtonDelegate;
	/// <summary> クルー解除時のデリゲートをメニューコンテントに送る </summary>
	protected System.Action<long> mCrewSlotClosedDelegate;
	
	/// <summary> サーバーに送って無い変化量 </summary>
	private Dictionary<long,int> m_lock_changed = new Dictionary<long,int>();

	/// <summary> 表示してるヒーロの個別ID </summary>
	public long SelectedUserHeroID
	{
		get { return m_selected_user_hero_id; }
	}
	/// <summary> 左部メインパーツ </summary>
	public HeroInfoMainPart Main
	{
		get { return m_main_part; }
	}
	/// <summary> 右部ステータスパーツ </summary>
	public HeroInfoParameterPart Param
	{
		get { return m_param_part; }
	}

	/// <summary> 右部下半分パーツ </summary>
	public HeroInfoAttachmentPart Attachment
	{
		get { return m_attach_part; }
	}

	public HeroInfoArrowButton ArrowButton
	{
		get{ return m_arrow_button;}
	}

	public Transform InfoRoot
	{
		get{ return m_info_root;}
	}

	/// <summary> ロックボタン </summary>
	protected UIToggle LockButton
	{
		get {
			// Returns null when no main part is assigned; Awake and SetLock check for null before
			// using it.
			if ( m_main_part != null ) {
				return m_main_part.LockButton;
			} else {
				return null;
			}
		}
	}
	/// <summary> 売却ボタン </summary>
	protected HeroSellButton SellButton
	{
		get {
			if ( m_param_part != null ) {
				return m_param_part.SellButton;
			} else {
				return null;
			}
		}
	}
	/// <summary> 図鑑ボタン </summary>
	protected HeroPictureBookButton PictureBookButton
	{
		get {
			if ( m_param_part != null ) {
				return m_param_part.PictureBookButton;
			} else {
				return null;
			}
		}
	}
	
	protected virtual void Awake()
	{
		// Every Setup, Reset and SetActive uses m_param_part and m_attach_part, so they depend on
		// this lookup; the attachment part is searched among the children of the instantiated
		// object.
		GameObject obj= CreateHeroInfoPart(m_info_root);
		m_param_part= obj.GetComponent<HeroInfoParameterPart>();
		m_attach_part= obj.GetComponentInChildren<HeroInfoAttachmentPart>();

		if ( LockButton != null ) {
			// The lock toggle's click is routed to OnClick_LockToggle, which records the change
			// for the batched request.
			UIEventListener.Get(LockButton.gameObject).onClick = OnClick_LockToggle;
		}
		// ドミ基地以外は非表示
		m_arrow_button.gameObject.SetActive(false);

		SellButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// heroinfopart生成
	/// </summary>
	public static GameObject CreateHeroInfoPart(Transform parent)
	{
		// The loaded prefab is instantiated, parented under the given transform and moved to its
		// origin; its scale is left as instantiated.
		UnityEngine.Object source = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/hero_info_part.prefab");
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(source);
		go.transform.parent= parent;
		go.transform.localPosition= Vector3.zero;
		return go;
	}


	/// <summary>
	/// 汎用 ヒーロ表示ペイン作成
	/// </summary>
	public static HeroInfoContent Create( Transform parent )
	{
		GameObject source = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/sim_hero_info_new.prefab");
		GameObject result = UnityEngine.Object.Instantiate(source);
		HeroInfoContent content = result.GetComponent<HeroInfoContent>();
		
		// Depth is shifted before parenting, and SetPanelDepth looks up the reference panel from
		// the parent argument, not from this object's own parent.
		content.SetPanelDepth(parent);

		result.transform.parent = parent;
		result.transform.localScale = Vector3.one;
		// Init hides the left main part, so a freshly created pane starts with only the right-side
		// parts visible.
		content.Init();
		return content;
	}


	/// <summary>
	/// パネルのDepthを親パネルを基準に設定する
	/// </summary>
	/// <param name="parent"></param>
	public void SetPanelDepth(Transform parent)
	{
		//Depth設定（一時対処）
		UIPanel panel = m_main_part.gameObject.AddComponent<UIPanel>();
		// The panel added to the main part starts one above the pane's other panels, so it stays
		// on top after the shift below.
		panel.depth = 1;
		UIPanel[] panels = GetComponentsInChildren<UIPanel>();
		UIPanel parent_panel = NGUITools.FindInParents<UIPanel>(parent);
		foreach (var pan in panels)
		{
			// Worked example: if the nearest parent panel has depth 5, every panel here is raised
			// by 6, so the main part goes from 1 to 7 and a child panel at 0 goes to 6.
			pan.depth += parent_panel.depth + 1;
		}
	}

	/// <summary>
	/// ウィジェットのDepthを基準に階層を設定する
	/// </summary>
	public void SetDepth(GameObject content, UIWidget widget)
	{
		SetDepth(content, widget.depth);
	}

	/// <summary>
	/// 指定した階層を設定する
	/// </summary>
	public void SetDepth(GameObject content, int depth)
	{
		//Depth設定（一時対処）
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		foreach (var widget in widgets)
		{
			// Adds depth + 1 to every widget under content. For example, a base depth of 10 turns
			// widgets at 0 and 2 into 11 and 13, which keeps their relative order; calling it
			// again shifts them a second time.
			widget.depth += depth + 1;
		}
	}


	public void Init()
	{
		m_main_part.gameObject.SetActive(false);
	}


	/// <summary>
	/// セッティング
	/// </summary>
	/// <param name="user_hero_id"></param>
	public virtual void Setup(long user_hero_id, bool button_active = true, bool left_part_active = false, bool right_part_animation = false, System.Action<long> crew_slot_closed = null )
	{
		// Stored first because SellButton.Setup and later lock clicks work on
		// m_selected_user_hero_id.
		m_selected_user_hero_id= user_hero_id;
		// This overload is for owned heroes, so the ID is expected to be a key of
		// UserDataManager.Heroes.
		SvUserHeroData hd= UserDataManager.Heroes[user_hero_id];
		
		m_param_part.Setup(hd, true);
		
		//delegateの中身がから出ない時、新規にデリゲートを作りたいとき
		if (crew_slot_closed != null)
		{
			mCrewSlotClosedDelegate = crew_slot_closed;
		}

		// The field, not the argument, is passed, so a delegate given by an earlier Setup stays in
		// use when this call passes null.
		m_attach_part.Setup(hd, mCrewSlotClosedDelegate);

		// The main part is set up even while hidden, so its name, rarity and picture are ready
		// when the character-texture button reveals it through PlayCharaTexTween.
		m_main_part.gameObject.SetActive(left_part_active);
		{
			m_main_part.Setup(hd.hero_id, hd.rarity, hd.job_level, button_active);
		}
		
		// This button is how the left part is revealed, so it is shown only when the left part
		// starts hidden.
		m_param_part.m_chara_tex_button.gameObject.SetActive(!left_part_active);

		m_param_part.CharaTexButtonDelegate = m_main_part.PlayCharaTexTween;
		
		SetLock(user_hero_id);

		//デリゲートを外から登録させる
		SellButton.Setup(
			m_selected_user_hero_id,
			CallbackSellComp,
			CallbackCanSell,
			FavoriteHerorequest
		);

		PictureBookButton.SetData(hd.hero_id);
	}


	/// <summary>
	/// セッティング ドロップ券
	/// </summary>
	/// <param name="hero_id">ヒーローID</param>
	/// <param name="level">レベル</param>
	/// <param name="rarity">レアリティ。負なら初期レアリティで初期化</param>
	/// <param name="closed">未使用</param>
	public void Setup(int hero_id, bool is_awaken, int job_level, int level = 1, int rarity = -1, System.Action closed = null, bool start_voice = true)
	{
		// Reads master data by hero_id and no user data, which is why the lock button and the crew
		// parts end up hidden.
		SvHeroData hd= BaseDataManager.GetBaseData().heroList[hero_id];
		
		// For example, the default rarity -1 becomes hd.init_rarity, while an explicit 0 or higher
		// is kept.
		if ( rarity < 0 ) {
			rarity = hd.init_rarity;
		}
		
		// The initial cannon values come from master data because there is no owned copy to read
		// them from.
		int s_rare = hd.init_cannon_skill;
		int s_inte = hd.init_cannon_interval;
		
		m_main_part.gameObject.SetActive(true);
		m_main_part.Setup(hero_id, rarity, job_level, false);

		m_param_part.Setup(hero_id, is_awaken, job_level, level, rarity, s_rare, s_inte, null, start_voice);

		// The unowned-hero overload hides the crew slot and bonus block and clears the attachment
		// part's stored close delegate.
		m_attach_part.Setup(hero_id, level, job_level);

		m_param_part.m_chara_tex_button.gameObject.SetActive(false);

		// SetLock hides the lock button for any ID that is not a key of UserDataManager.Heroes.
		SetLock( -1 );
		
		PictureBookButton.SetData( hero_id );
	}

	/// <summary>
	/// ヒーローデータ変更して再セットアップ
	/// </summary>
	public void Reset(long user_hero_id, bool start_voice= true )
	{
		// モデル表示切替中だったら処理しない
		if(m_param_part.IsPreviewFading) {
			// Returns without changing the selected ID while the model preview is fading, so an
			// arrow press during the fade leaves the current hero on screen.
			return;
		}	
		m_selected_user_hero_id= user_hero_id;
		SvUserHeroData hd= UserDataManager.Heroes[user_hero_id];
		
		// Unlike Setup, Reset leaves the main part's visibility unchanged and always passes true
		// as button_active.
		m_main_part.Setup(hd.hero_id, hd.rarity, hd.job_level, true);
		m_param_part.Setup(hd, start_voice);
		m_attach_part.Setup(hd, mCrewSlotClosedDelegate);

		SetLock(user_hero_id);

		SellButton.Setup(
			m_selected_user_hero_id,
			CallbackSellComp,
			CallbackCanSell,
			FavoriteHerorequest
		);

		PictureBookButton.SetData(hd.hero_id);
	}

	
	/// <summary>
	/// ロックボタン表示切り替え
	/// </summary>
	/// <param name="user_hero_id"></param>
	protected void SetLock(long user_hero_id)
	{
		if ( LockButton != null ) {
			if ( UserDataManager.Heroes.ContainsKey(user_hero_id) ) {
				SvUserHeroData hd = UserDataManager.Heroes[user_hero_id];
				LockButton.gameObject.SetActive(true);
				// The toggle is written only when it differs from the stored flag, where is_locked
				// 1 means locked.
				if ( LockButton.value != (hd.is_locked == 1) ) {
					LockButton.value = (hd.is_locked == 1);
				}
			} else {
				LockButton.gameObject.SetActive(false);
			}
		}
	}



	/// <summary>
	/// 売却完了時のコールバック
	/// </summary>
	protected void CallbackSellComp()
	{
		if (mSellCompleteDelegate != null)
		{
			mSellCompleteDelegate();
		}
	}


	/// <summary>
	/// 売却できるかの判定
	/// </summary>
	protected bool CallbackCanSell()
	{
		// With no delegate set, the hero counts as sellable; otherwise the delegate decides.
		if (mCanCellDelegate != null)
		{
			return mCanCellDelegate();
		}
		
		return true;
	}


	/// <summary>
	/// 左右矢印ボタンとツマミ関連のセットアップ
	/// </summary>
	/// <param name="hero_list"></param>
	public void SetArrowButton(HeroList hero_list, System.Action<HeroList.HeroListIcon> changed_hero)
	{
		// The arrow button gets CallbackArrowButton, which resets this pane to the new hero first
		// and then forwards the icon to changed_hero.
		mArrowButtonDelegate = changed_hero;
		
		m_arrow_button.Setup(
			m_param_part,
			hero_list,
			CallbackArrowButton
		);
	}

	
	/// <summary>
	/// 左右矢印ボタンのセットアップ
	/// </summary>
	/// <param name="hero_list"></param>
	public void SetArrowButton(System.Action<bool> on_arrow)
	{
		// No hero list and no change callback are passed, so any reaction to the arrows is left to
		// on_arrow.
		m_arrow_button.Setup(
			m_param_part,
			null, 
			null
		);
		
		m_arrow_button.mOnArrowDelegate = on_arrow;
	}

	
	/// <summary>
	/// 左右矢印ボタンのデリゲート
	/// </summary>
	/// <param name="changed_hero"></param>
	void CallbackArrowButton(HeroList.HeroListIcon changed_hero)
	{
		// Reset runs before the outside delegate, so that delegate normally sees
		// SelectedUserHeroID already updated. The exception is a preview fade, when Reset returns
		// early.
		Reset (changed_hero.UserData.user_hero_id);
		if (mArrowButtonDelegate != null)
		{
			mArrowButtonDelegate( changed_hero );
		}
	}

	/// <summary>
	/// 戻るボタンを押したときにお気に入りリクエスト送信。
	/// 戻るボタン以外で出てしまったとき用
	/// </summary>
	public void FavoriteHerorequest( System.Action comp_favo = null )
	{
		if(0<m_lock_changed.Count)
		{
			// Keys and Values of the same Dictionary enumerate in matching order, so user_ids[i]
			// pairs with lock_flgs[i] in the request.
			long[]	user_ids= new long[m_lock_changed.Count];
			int[]	lock_flgs= new int[m_lock_changed.Count];
			
			m_lock_changed.Keys.CopyTo( user_ids, 0 );
			m_lock_changed.Values.CopyTo( lock_flgs, 0 );
			
			ConnectBase cb = new ConnectBase();
			cb.Request(
				GameLockFavoriteHeroRequest.Create(user_ids, lock_flgs),
				(bool success, ServerWebResponse response) => {
					// comp_favo is called only when the request reports success.
					if( success && comp_favo != null )
					{
						comp_favo();
					}
				},
				false,
				true
			);
		}
		else
		{
			// With no pending changes, the completion runs at once and no request is sent.
			if( comp_favo != null )
				comp_favo();
		}
		
		// The pending set is emptied as soon as the request is issued, before any response
		// arrives.
		m_lock_changed.Clear();
	}


	/// <summary>
	/// ロックトグル
	/// </summary>
	protected void OnClick_LockToggle(GameObject go)
	{
		// Rented heroes cannot be unlocked: the toggle is forced back on, a message is shown, and
		// nothing is recorded.
		if (HeroUtil.IsRental(m_selected_user_hero_id))
		{
			LockButton.value = true;
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("HERO_INFO_CANT_UNLOCK_RENTED") );
			return;
		}

		if (LockButton.value)
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("HERO_INFO_LOCKED"), ColorType.InstMessage_Accept);
		}
		else
		{
			SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("HERO_INFO_UNLOCKED"), ColorType.InstMessage_Accept);
		}

		// An on toggle gives 1 and an off toggle gives 0. Only the last value per hero is kept, so
		// locking and then unlocking the same hero before a send leaves one entry with 0.
		int lock_flg = LockButton.value ? 1 : 0;
		m_lock_changed[m_selected_user_hero_id] = lock_flg;
		// The local user data changes at once, ahead of the batched server request.
		UserDataManager.Heroes[m_selected_user_hero_id].is_locked = lock_flg;
		
		if ( mLockButtonDelegate != null ) {
			mLockButtonDelegate( m_selected_user_hero_id );
		}
	}

	/// <summary>
	/// ステ振りメニュー用
	/// </summary>
	public void SetForRest()
	{
		// Moves the pane and its info root to their parents' origins before hiding the parts the
		// rest menu does not use.
		this.transform.localPosition = Vector3.zero;
		m_info_root.transform.localPosition = Vector3.zero;

		// ドミ基地ではヒーロの切替は無し
		m_param_part.m_chara_tex_button.gameObject.SetActive(false);
		// ドミ基地では売却ボタンを非表示
		m_param_part.SellButton.gameObject.SetActive(false);
		// ドミ基地では左半分を非表示
		m_main_part.gameObject.SetActive(false);
		// プロフィールを非表示
		m_prof_root.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 表示状態の切り替え
	/// </summary>
	/// <param name="flag">可視判定</param>
	public void SetActive(bool flag)
	{
		if(flag)
		{
			// Showing destroys any model preview and restores the model texture to full opacity.
			// Hiding blanks the marquee with a single space and clears the parameter data.
			m_param_part.DestroyModelPreview();
			m_info_root.gameObject.SetActive(true);
			m_param_part.ModelTex.alpha = 1;
		}
		else
		{	
			Main.SetMarqee(" ");
			m_param_part.ClearData();
			this.m_info_root.gameObject.SetActive(false);
		}
	}
}
