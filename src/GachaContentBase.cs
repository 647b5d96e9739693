/*
 * Drives one gacha content panel. It fills up to six buy buttons with counts, currency icons and
 * prices taken from server packs, and sends each purchase through a confirmation dialog to the
 * executor. Awake runs first: it hides the rate button and copies the two button atlases into
 * static fields that every GachaButton reads. Setup must then supply the owner, the executor and
 * the type before CreateConfirmDialog can run. Subclasses implement the abstract members and call
 * SetButton, SetMatomeGachaButton or SetButton_BothMatome to choose which buttons show. In the new
 * window layout, SetButton clears the limit badges and then refills them from each pack's message.
 */
using UnityEngine;

#pragma warning disable 219
public abstract class GachaContentBase : MonoBehaviour {
	protected enum ButtonType {
		None,
		BUTTON_1,
		BUTTON_10,
		BUTTON_1_2,
		BUTTON_10_2,
		BUTTON_DISCOUNT,
		BUTTON_TICKET
	}

	// 新規時のガチャボタンのステータス
	private enum GACHA_BUTTON_TYPE
	{
		Type_1_ticket,      // 1つのボタン
		Type_2_1,           // ２つのボタン（1回の方）
		Type_2_10,          // ２つのボタン（10回の方）
		Type_3_1,           // ３つのボタン（1回の方）
		Type_3_10,          // ３つのボタン（10回の方）
		Type_3_Discount     // ３つのボタン（割引の方）
	}

	/// <summary>
	/// Set only by Setup. DoGacha checks it for null, but CreateConfirmDialog reads IsExecuting
	/// from it directly, so Setup has to run before any confirm dialog is opened.
	/// </summary>
	protected GachaExecutor executor;
	protected GachaPageBase owner;
	protected GachaTypeDef gacha_content_type;
	
	/// <summary>
	/// Only exposed read-only through GachaPack; what fills it is left to the subclass
	/// implementations.
	/// </summary>
	private System.Collections.Generic.List<SvGachaPack> gacha_pack = new System.Collections.Generic.List<SvGachaPack>();

	public System.Collections.Generic.List<SvGachaPack> GachaPack{
		get { return gacha_pack; }
	}
	[System.Serializable]
	public class GachaButton{
		public UIEventListener m_button;// ボタン
		public UICustomLabel m_label;	// ボタン文字
		public UISprite m_sprite;

		public GameObject m_sale_badge;		// alertボタンに近い
		public UICustomLabel m_sale_label;	// テキスト
		public GameObject m_limit_badge;    // 制限用のアイコン(New Window の時のみ)
		public UILabel m_limit_label;		// 制限時間表示用のテキスト(New Window の時のみ)

		// カレット/マナ担保の画像変更のために保持
		private SvGachaState m_state = null;

		/// <summary>
		/// Keeps state_1 of the pack so that a later SetImage can pick the sprite. If SetState was
		/// never called, m_state stays null and SetImage falls back to the first atlas.
		/// </summary>
		public void SetState(SvGachaPack btn_state)
		{
			// 画像変更のために情報を保持
			m_state = btn_state.state_1;

			if (IsSale()) {
				string sale_text = string.Empty;
				// アイコンが変化するのは後々あるかもなので
				switch (m_state.point_type){
				case 3:
					sale_text += IconTagDef.Get_20(ItemDef.CP, 0);
					break;
				case 2:
					sale_text += IconTagDef.Get_20(ItemDef.FREE_GACHA_POINT, 0);
					break;
				case 5:
					sale_text += IconTagDef.Get_20(m_state.item_category,m_state.item_id);
					break;
				default:break;
				}
				sale_text += (m_state.point - m_state.discounted_point) + "\nOFF";					// オフ
				if (m_sale_label.isActiveAndEnabled)
				{
					m_sale_label.SetTagText(sale_text);
				}

				m_sale_badge.SetActive(true);
			}else if (m_sale_badge != null) {
				m_sale_badge.SetActive( false );
			}
		}
		/// <summary>
		/// Replaces any earlier click handler rather than adding to it, and hides the sale badge
		/// when one is assigned.
		/// </summary>
		public void Init(UIEventListener.VoidDelegate del ){
			m_button.onClick = del;
			if (m_sale_badge != null) {
				m_sale_badge.gameObject.SetActive(false);
			}
		}
		public void SetName(string text) {
			// Clears the label before setting tag text, so icon tags from a previous caption do
			// not stay behind.
			m_label.Clear();
			m_label.SetTagText(text);
		}

		/// <summary>
		/// Chooses between the two static atlases cached in Awake, so Awake must have run on some
		/// instance before this is called. The UIButton normal sprite is set to the same name as
		/// the sprite, so the hover and press states revert to the matching image.
		/// </summary>
		public void SetImage() {
			string image = string.Empty;
			UIAtlas atlas = null;
			// マナか否かで表示画像変更
			if (m_state != null && m_state.item_category == ItemDef.BUY_CP) {
				// マナ担保
				atlas = atlas_btn_2;
				image = "common_button_34";
			} else {
				// それ以外ならカレット担保
				atlas = atlas_btn_1;
				image = "common_button_21";
			}
			m_sprite.atlas = atlas;
			m_sprite.spriteName = image;
			m_button.GetComponent<UIButton>().normalSprite = image;
			m_sprite.MarkAsChanged();
		}

		/// <summary>
		/// The button object is toggled only when its state actually changes, which leaves the sale
		/// badge alone on repeated calls.
		/// </summary>
		public void SetActive(bool active) {
			if (m_button.gameObject.activeSelf != active) {
				m_button.gameObject.SetActive(active);
				if (IsSale()) {
					m_sale_badge.SetActive(active);
				}
			}
			// Runs even when the button was already inactive, so deactivating always hides an
			// assigned sale badge.
			if (!active && m_sale_badge != null) {
				m_sale_badge.SetActive(false);
			}
		}

		public void SetEnable(bool enable) {
			// Inactive buttons are skipped, so calling SetEnable while a button is hidden does not
			// change its UIButton components, and they keep their old enabled state when shown
			// again.
			if (m_button.gameObject.activeSelf == true) {
				UIButton[] buttons = m_button.GetComponents<UIButton>();
				foreach (var b in buttons) {
					b.isEnabled = enable;
				}
			}
		}

		private bool IsSale() {
			return false;
		}
	}
	// label
	[SerializeField]
	private UICustomLabel notes;
	// label
	[SerializeField]
	private UICustomLabel notes_2;


	[SerializeField]
	public UILabel m_ticket_num;				// ticket数の表示テキスト
	
	[HideInInspector]
	public UICustomLabel m_label_notes;         // 待てくてガチャの時の時間表示上記がアクティブか

	public Transform m_provide_on_root;      // 確率ボタンのアクティブかしていする用 on
	public Transform m_provide_off_root;      // 確率ボタンのアクティブかしていする用 off
	
	/// <summary>
	/// The single-button slot. SetButton shows it, and hides m_button_1 and m_button_10, whenever
	/// only one purchase option applies.
	/// </summary>
	public GachaContentBase.GachaButton m_button_ticket;// ボタン1つ
	public GachaContentBase.GachaButton m_button_1;	// １回ボタン
	public GachaContentBase.GachaButton m_button_10;	// 10ボタン

	/// <summary>
	/// Second set of slots, used by SetButton only when a third pack is passed. SetButton writes
	/// their captions and badges, but does not activate them itself.
	/// </summary>
	public GachaContentBase.GachaButton m_button_1_2;	// キャトフェス用１回ボタン
	public GachaContentBase.GachaButton m_button_10_2;	// キャトフェス用10ボタン
	public GachaContentBase.GachaButton m_button_discount; 	//キャトフェス用

	public UIEventListener			m_provide_percentage_button;	// 確率表示ボタン limited_bet_panel_2
	public UILabel					m_provide_percentage_label;		// 確率表示ボタン　文字
	[SerializeField]
	public UIAtlas					m_atlas_btn_1;      // ボタン画像1
	[SerializeField]
	public UIAtlas					m_atlas_btn_2;      // ボタン画像2
	/// <summary>
	/// Static and shared by every instance. The first Awake to find a field null fills it, and
	/// serialized atlases on later instances are ignored.
	/// </summary>
	private static UIAtlas			atlas_btn_1;        // ボタン画像1
	private static UIAtlas			atlas_btn_2;        // ボタン画像2

	// ---------------
	// property
	// --------------
	public abstract GachaTypeDef GachaContentType { get; }

	// method
	// ---------------


	// コンポーネント初期化
	protected virtual void Awake() {
		// 確率ボタンを非表示にする
		SetProvidePercentageButton(0,false);
		if (atlas_btn_1 == null) {
			atlas_btn_1 = m_atlas_btn_1;
		}
		if (atlas_btn_2 == null) {
			atlas_btn_2 = m_atlas_btn_2;
		}
	}

	// gacha実行
	protected void DoGacha(SvGachaPack pack, int count) {
		if (executor != null) {
			executor.DoGacha( pack, count);
		}
	}

	// 自分自身のページを登録
	public void Setup(GachaPageBase owner, GachaExecutor exec, GachaTypeDef type) {
		this.owner = owner;
		executor = exec;
		gacha_content_type = type;
	}

	// バナーのオブジェクトを生成
	protected GachaBanner CreateBanner(SvGachaPack pack, Transform banner_parent) {
		UnityEngine.Object prefab = null;
		if(GachaUI.isNewWindow)
		{
			switch( (GachaBannerDef)pack.banner.banner_type )
			{
			case GachaBannerDef.Slide:
				prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_banner_stepup.prefab");
				break;
				
			default:
				prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_banner.prefab");
				break;
			}
		}
		else
			switch( (GachaBannerDef)pack.banner.banner_type ) {
			case GachaBannerDef.Slide:
				prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_stepup_banner.prefab" );
				break;
			case GachaBannerDef.HeroPickup:
				prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_rare_banner.prefab" );
				break;
			case GachaBannerDef.Single:
				prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_single_banner.prefab" );
				break;
			case GachaBannerDef.Narrow:
				prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_free_banner.prefab" );
				break;
			}
		
		if (prefab != null) {
			GameObject go = (GameObject)GameObject.Instantiate( prefab );
			go.transform.parent = banner_parent;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
		
			System.Collections.Generic.List<SvGachaLineup> lineup_list = new System.Collections.Generic.List<SvGachaLineup>();
			// Only lineups with is_pickup equal to 1 reach the banner. With no pickups the banner
			// still receives an empty array.
			foreach (SvGachaLineup lineup in pack.lineup_list) {
				if (lineup.is_pickup == 1) {
					lineup_list.Add( lineup );
				}
			}
		
			GachaBanner banner = go.GetComponent< GachaBanner >();
			banner.Init( pack.banner , lineup_list.ToArray() , pack.state_1.item_category == ItemDef.BUY_CP );
			return banner;
		}
		return null;
	}

	// 確認ダイアログを出す
	protected void CreateConfirmDialog(SvGachaPack pack, int count, bool is_box = false) {
		// すでにガチャを実行している場合はスキップ
		if ( executor.IsExecuting ){
			return;
		}

		if( !GachaUtil.CanGacha(pack, count) ) {
			return;
		}

		DialogBase.SetContextFormatStrings(new string[] { pack.name, count.ToString() });
		SvGachaState state = GachaUtil.GetPrimaryState_BetweenG1G2(pack);
		int gacha_price = GachaUtil.GetPrice(pack) * count;
		DialogBase.SetButtonAcceptFormatString(new string[] { IconTagDef.Get_32(state.item_category, state.item_id), SimFunc.GetResourcesStr(gacha_price) });

		// The dialog table row depends on two things: whether this is a box draw, and whether
		// direction_type is 1.
		int dialog_id = 0;
		if( is_box ) {
			if( pack.direction_type == 1  ) { // singleトップの時
				dialog_id = 22;
			} else {
				dialog_id = 23;
			}
		} else {
			if( pack.direction_type == 1  ) { // singleトップの時
				dialog_id = 13;
			} else {
				dialog_id = 14;
			}
		}
		UIDialogData data = DataTableManager.GetData<UIDialogData>(dialog_id);
		// The row fetched from the data table has its alignment set to Center before the dialog
		// opens.
		data.alignment = NGUIText.Alignment.Center;
		DialogMessage.Open(data, null, rep => {
			// Only a YES reply reaches DoGacha. Any other reply closes the dialog and nothing is
			// drawn.
			if (rep == WindowResponse.Reply.YES) {
				// ok 実行
				DoGacha(pack, count);
			}
		}, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	/// <summary>
	/// False if either pack is missing, even when the other pack is a matome gacha.
	/// </summary>
	protected bool IsBothButtonMatome(SvGachaPack pack_1, SvGachaPack pack_2) {
		if (pack_1 == null || pack_2 == null) {
			return false;
		}
		return GachaUtil.IsMatomeGacha(pack_1) && GachaUtil.IsMatomeGacha(pack_2);
	}

	// まとめ待てたガチャのボタンセット
	protected virtual void SetMatomeGachaButton(SvGachaPack gacha_pack, string single_text){
		// A matome count of 0 or 1 shows only the ticket button with single_text. A higher count
		// shows both buttons. For example, a count of 5 at a unit price of 200 labels the 10
		// button with 5 and a price of 1000, while the 1 button keeps single_text.
		int matome_num = GachaUtil.GetMatomeNum(gacha_pack);
		string matome_text = Localization.Get("GACHA_NUM");

		if (matome_num == 0){
			m_button_ticket.SetActive(true);
			m_button_1.SetActive(false);
			m_button_10.SetActive(false);
			m_button_ticket.SetName(single_text);
			m_button_ticket.SetImage();
		}else if (matome_num == 1){
			m_button_ticket.SetActive(true);
			m_button_1.SetActive(false);
			m_button_10.SetActive(false);
			m_button_ticket.SetName(single_text);
			m_button_ticket.SetImage();
		}else{
			m_button_ticket.SetActive(false);
			m_button_1.SetActive(true);
			m_button_10.SetActive(true);

			m_button_1.SetName(single_text);
			m_button_1.SetImage();

			m_button_10.SetName(string.Format(matome_text, matome_num)
								+IconTagDef.Get_32(gacha_pack.state_1.item_category, gacha_pack.state_1.item_id)
								+ SimFunc.GetResourcesStr(GachaUtil.GetPrice(gacha_pack) * matome_num));
			m_button_10.SetImage();
		}
	}

	protected virtual void SetButton_BothMatome(SvGachaPack pack_1, SvGachaPack pack_2) {
		m_button_ticket.SetActive(false);
		m_button_1.SetActive(true);
		m_button_10.SetActive(true);
		
		string matome_text = Localization.Get("GACHA_NUM");

		// Mathf.Max makes a matome count of 0 show as 1, so the caption names the unit price
		// instead of a total of zero.
		int matome_num_1 = Mathf.Max(1, GachaUtil.GetMatomeNum(pack_1));
		m_button_1.SetName(string.Format(matome_text, matome_num_1)
						   +IconTagDef.Get_32(pack_1.state_1.item_category, pack_1.state_1.item_id)
						   + SimFunc.GetResourcesStr(GachaUtil.GetPrice(pack_1) * matome_num_1));
		m_button_1.SetImage();
		
		int matome_num_2 = Mathf.Max(1, GachaUtil.GetMatomeNum(pack_2));
		m_button_10.SetName(string.Format(matome_text, matome_num_2)
							+ IconTagDef.Get_32(pack_2.state_1.item_category, pack_2.state_1.item_id)
							+ SimFunc.GetResourcesStr(GachaUtil.GetPrice(pack_2) * matome_num_2));
		m_button_10.SetImage();
	}

	// 可変ボタンの表示非表示
	protected virtual void SetButton(SvGachaPack pack_1, SvGachaPack pack_2, SvGachaPack pack_3 = null) {
		bool is_matome = GachaUtil.IsMatomeGacha(pack_1);

		SvGachaState ticket_state = GachaUtil.GetPrimaryState_BetweenG1G2(pack_1);
		// The ticket case needs both a positive playable count from the primary state and a
		// point_type of 5 on that state.
		bool is_ticket = (GachaUtil.GetPlayableNumPerResource(ticket_state) > 0) && (ticket_state.point_type == 5);

		// The single button is used for the ticket case, or when pack_1 is not matome and there is
		// no second pack. In every other case the 1 and 10 buttons show instead.
		bool active_ticket_button = is_ticket || (!is_matome && pack_2 == null);
		m_button_ticket.SetActive(active_ticket_button);
		m_button_1.SetActive(!active_ticket_button);
		m_button_10.SetActive(!active_ticket_button);

		string matome_text = Localization.Get("GACHA_NUM");
		
		// The caption is built from pack_1.num and the discounted point of the primary state, not
		// from GetPrice. SetMatomeGachaButton reuses it as the single-draw caption.
		string button_text_1 = string.Format(matome_text, pack_1.num)
								+ IconTagDef.Get_32(ticket_state.item_category, ticket_state.item_id)
								+ SimFunc.GetResourcesStr(ticket_state.discounted_point);

		// Must come before the branches below. They only switch badges on, so without this reset a
		// badge from an earlier pack would stay visible.
		InitializeLimitIcons(); // ロードした際にガチャボタンの表示が残っていた時対策
		
		if (is_ticket) {
			if (is_matome) {
				SetMatomeGachaButton(pack_1, button_text_1);
			}else{
				m_button_ticket.SetName( button_text_1 );
				m_button_ticket.SetImage();
			}
		} else if (is_matome) {
			SetMatomeGachaButton(pack_1, button_text_1);
		} else if (pack_3 != null) {
			// ３つの場合（キャトフェス限定ガチャ）
			m_button_1_2.SetName( button_text_1 );
			m_button_1_2.SetImage();
			// ActivateLimitIcons does nothing outside the new window or when the message is empty,
			// so these calls are harmless in the old layout.
			ActivateLimitIcons(GACHA_BUTTON_TYPE.Type_3_1, pack_1.message);
			
			SvGachaState ticket_state_2 = GachaUtil.GetPrimaryState_BetweenG1G2(pack_2);
			string button_text_2 = string.Format(matome_text, pack_2.num)
									+ IconTagDef.Get_32(ticket_state_2.item_category, ticket_state_2.item_id)
									+ SimFunc.GetResourcesStr(ticket_state_2.discounted_point);
			
			m_button_10_2.SetName( button_text_2 );
			m_button_10_2.SetImage();
			ActivateLimitIcons(GACHA_BUTTON_TYPE.Type_3_10, pack_2.message);
			
			SvGachaState ticket_state_3 = GachaUtil.GetPrimaryState_BetweenG1G2(pack_3);
			string button_text_3 = string.Format(matome_text, pack_3.num)
									+ IconTagDef.Get_32(ticket_state_3.item_category, ticket_state_3.item_id)
									+ SimFunc.GetResourcesStr(ticket_state_3.discounted_point);

			m_button_discount.SetName( button_text_3 );
			m_button_discount.SetImage();
			ActivateLimitIcons(GACHA_BUTTON_TYPE.Type_3_Discount, pack_3.message);
		}
		else if (pack_2 != null) {
			m_button_1.SetName( button_text_1 );
			m_button_1.SetImage();
			ActivateLimitIcons(GACHA_BUTTON_TYPE.Type_2_1, pack_1.message);
			
			SvGachaState ticket_state_2 = GachaUtil.GetPrimaryState_BetweenG1G2(pack_2);
			int num = pack_2.num;
			int price = ticket_state_2.discounted_point;
			
			// When state_2 of the second pack has point_type 4, the caption uses the matome count
			// and multiplies the price. For example, a count of 5 at 200 gives 1000, instead of
			// pack_2.num at the single discounted price.
			if (pack_2.state_2.point_type == 4) {
				num = GachaUtil.GetMatomeNum(pack_2);
				price = num * ticket_state_2.discounted_point;
			}
			
			string button_text_2 = string.Format(matome_text, num)
									+ IconTagDef.Get_32(ticket_state_2.item_category, ticket_state_2.item_id)
									+ SimFunc.GetResourcesStr(price);
			
			m_button_10.SetName( button_text_2 );
			m_button_10.SetImage();
			ActivateLimitIcons(GACHA_BUTTON_TYPE.Type_2_10, pack_2.message);
		} else {
			m_button_ticket.SetName( button_text_1 );
			m_button_ticket.SetImage();
			ActivateLimitIcons(GACHA_BUTTON_TYPE.Type_1_ticket, pack_1.message);
		}
	}
	
	/// <summary>
	/// Switches which notes label m_label_notes points to, along with which provide root is
	/// visible. Code that uses m_label_notes therefore gets notes when the rate button shows and
	/// notes_2 when it is hidden.
	/// </summary>
	protected void SetProvidePercentageButton(int gacha_id, bool button_visible) {
		if (button_visible) {
			m_label_notes = notes; // 取得ラベルを使用
			// 大きいボタンを使用
			m_provide_on_root.gameObject.SetActive(true);
			m_provide_off_root.gameObject.SetActive(false);
			// The gacha id is appended as a query parameter to the common network base address.
			// The lambda below captures the finished address.
			string url = NetworkContext.commonURL + "webview/GachaRateView.do?gacha_id=" + gacha_id;
			if (m_provide_percentage_label != null) {
				m_provide_percentage_label.text = Localization.Get("GACHA_RATE_BUTTON");
			}
			if (m_provide_percentage_button != null) {
				m_provide_percentage_button.onClick = (go) => {
					SeManager.PlayOpenWindow();

					// ガチャ提供割合ラベルはWebviewの前面に配置
					string ui_group_name = "gacha_proviede_percentage";
					// The webview is created inside a named UI group, so that clearing the group
					// when the webview closes removes what was created here.
					UIManager.BeginGroup(ui_group_name);
					GameObject o = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_provide_webview.prefab",
					                                PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
					UIManager.EndGroup();

					var script = o.GetComponent<GachaProvidePercentageWebview>();
					script.Open(url);
					script.eventClose = () => {
						UIManager.ClearGroup(ui_group_name);
					};
				};
			}
		} else {
			// 小さいボタンを使用
			m_label_notes = notes_2; // 注意ラベルを使用
			m_provide_on_root.gameObject.SetActive(false);
			m_provide_off_root.gameObject.SetActive(true);
		}
	}

	#region NEW WINDOW HACK


	/// <summary>
	/// IOS11で回避策
	/// 新規を場合かつラベルが三要素以上の場合は「1日」に短縮する
	/// 今回の修正で必要なくなった
	/// 新規バナー表示を作りなおす予定のためもし不具合発生した場合はそちらで修正
	/// </summary>
	private string FormatMessage( string message )
	{
		if( string.IsNullOrEmpty( message ) )
		{
			return message;
		}

		
		char[] delimiter = { ' ' };
		string[] str = message.Split( delimiter );

		// 1要素のみはそのまま
		if( str.Length < 2 )
		{
			return message;
		}

		// 時刻を見つける
		string time = string.Empty;
		for( int i = 0; i < str.Length; i++ )
		{
			time += str[ i ] == "0:00～23:59の間" ? "1日\n" : str[ i ] + " ";
		}

		// 最後に空白がついていないか確認して消す
		if( time[ time.Length-1 ] == ' ' )
		{
			time = time.Remove( time.Length -1 );
		}

		return time;
	}

	/// <summary>
	/// 新規ガチャボタンに情報を追加
	/// 0:     1つガチャのボタン
	/// 1:     ２つガチャ１回の方
	/// 2:     ２つガチャ10回の方
	/// 3:　   ３つガチャ１回の方
	/// 4:　   ３つガチャ10回の方
	/// 5:     ３つガチャ割引の方
	/// </summary>
	private void ActivateLimitIcons( GACHA_BUTTON_TYPE button_type, string message )
	{
		// 制限文字がない場合は何もしない
		// 旧ウィンドウは何もしない
		if( !GachaUI.isNewWindow || string.IsNullOrEmpty(message)) {
			return;
		}
		
		switch (button_type) {
		case GACHA_BUTTON_TYPE.Type_1_ticket:
			m_button_ticket.m_limit_badge.gameObject.SetActive( true );
			m_button_ticket.m_limit_label.gameObject.SetActive( true );
			m_button_ticket.m_limit_label.text = message;
			break;
		case GACHA_BUTTON_TYPE.Type_2_1:
			m_button_1.m_limit_badge.gameObject.SetActive( true );
			m_button_1.m_limit_label.gameObject.SetActive( true );
			m_button_1.m_limit_label.text = message;
			break;
		case GACHA_BUTTON_TYPE.Type_2_10:
			m_button_10.m_limit_badge.gameObject.SetActive( true );
			m_button_10.m_limit_label.gameObject.SetActive( true );
			m_button_10.m_limit_label.text = message;
			break;
		case GACHA_BUTTON_TYPE.Type_3_1:
			m_button_1_2.m_limit_badge.gameObject.SetActive( true );
			m_button_1_2.m_limit_label.gameObject.SetActive( true );
			m_button_1_2.m_limit_label.text = message;
			break;
		case GACHA_BUTTON_TYPE.Type_3_10:
			m_button_10_2.m_limit_badge.gameObject.SetActive( true );
			m_button_10_2.m_limit_label.gameObject.SetActive( true );
			m_button_10_2.m_limit_label.text = message;
			break;
		case GACHA_BUTTON_TYPE.Type_3_Discount:
			m_button_discount.m_limit_badge.gameObject.SetActive( true );
			m_button_discount.m_limit_label.gameObject.SetActive( true );
			m_button_discount.m_limit_label.text = message;
			break;
		default: break;
			
		}
	}

	/// <summary>
	/// 新規ガチャのみ
	/// 上層のレイヤーのremainingの子を行うと修正するのが大変なため、アイコンとラベルをリセットしておきます
	/// </summary>
	private void InitializeLimitIcons()
	{
		// 新規以外は必要なし
		if( !GachaUI.isNewWindow )
		{
			return;
		}
		
		// バッジのno　activeに
		m_button_discount.m_limit_badge.gameObject.SetActive( false );
		m_button_discount.m_limit_label.gameObject.SetActive( false );
		
		m_button_1_2.m_limit_badge.gameObject.SetActive( false );
		m_button_1_2.m_limit_label.gameObject.SetActive( false );
		
		m_button_10_2.m_limit_badge.gameObject.SetActive( false );
		m_button_10_2.m_limit_label.gameObject.SetActive( false );
		
		m_button_1.m_limit_badge.gameObject.SetActive( false );
		m_button_1.m_limit_label.gameObject.SetActive( false );
		
		m_button_10.m_limit_badge.gameObject.SetActive( false );
		m_button_10.m_limit_label.gameObject.SetActive( false );
		
		m_button_ticket.m_limit_badge.gameObject.SetActive( false );
		m_button_ticket.m_limit_label.gameObject.SetActive( false );
		
	}

	#endregion

	/// <summary>
	/// Implemented by subclasses.
	/// </summary>
	public abstract void ApplyGachaPack();
	public abstract void UpdateContent();
	public abstract void AddGachaPack( SvGachaPack pack );
}
