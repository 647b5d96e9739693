/*
 * Dialog for resetting a box gacha. Setup wires the buttons and requests reset preparation from
 * the server. The response fills in the message, the optional web-view button, the reset cost text
 * and a before, arrow, after comparison of the sub-box lineups. Pressing reset first checks the
 * cost: free, a convertible resource handled by ResourceConsumeManager, or owned items. A positive
 * reply to the confirmation dialog sends the reset request. Success raises eventResetCompleted and
 * shows a completion dialog, which closes this window and reopens the lineup in RESET_COMPLETED
 * mode. Closing aborts any pending request.
 */
using System;
using UnityEngine;

public class GachaBoxResetWindow : WindowContentBase {

	[SerializeField] private UILabel m_label_message;
	[SerializeField] private UICustomLabel m_label_reset;
	[SerializeField] private UIButton m_button_reset;
	[SerializeField] private UIButton m_button_webview;
	[SerializeField] private UITable    m_table;
	[SerializeField] private UnityEngine.GameObject m_arrow_obj;
	[SerializeField] private UnityEngine.GameObject m_weview_obj;

	private SvGachaPack m_pack;
	private SvGachaBoxResetState m_state;
	private string m_message;
	private string m_webview_url;

	public event Action<SvGachaPack> eventResetCompleted;

	/// <summary>
	/// One connector serves both the preparation request and the reset request; OnClosed aborts it
	/// if a request is still running.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();

	protected override void Awake(){
		base.Awake();
		m_label_message.text = string.Empty;
		m_label_reset.text = string.Empty;
		// The reset button stays hidden until the preparation response arrives, so OnClick_Reset
		// cannot run before m_state is assigned.
		m_button_reset.gameObject.SetActive(false);
	}

	//  表示時の処理
	protected override void OnOpend()
	{
		base.OnOpend();
	}
	
	//  非表示時の処理
	protected override void OnClosed()
	{
		if( m_Connector.IsConnecting ) m_Connector.Abort();

		base.OnClosed();
		DestroyWindow();
	}
	
	public void Setup(SvGachaPack pack){
		this.m_pack = pack;
		
		SetTitle(Localization.Get("GACHA_BOX_RESET_DIALOG_TITLE"));
		
		UIEventListener.Get(m_button_webview.gameObject).onClick = OnClick_WebView;
		UIEventListener.Get(m_button_reset.gameObject).onClick = OnClick_Reset;
		
		RequestGachaBoxResetPreparation();
	}
	
	private void SetContents(GameGachaBoxResetPreparationResponse resp){
		this.m_message = resp.message;
		this.m_webview_url = resp.webview_url;
		// The reset cost comes from the pack given to Setup, not from the preparation response.
		this.m_state = m_pack.box_gacha.reset_state;

		m_label_message.text = m_message;
		m_button_webview.gameObject.SetActive(!string.IsNullOrEmpty(m_webview_url));
		SetResetButtonText(m_state);


		int index = 0;
		
		var befoLineupPerSubBox = GachaBoxLineupCell.GetGachaLineupPerSubBox(resp.before_box_gacha, resp.before);
		var aftLineupPerSubBox  = GachaBoxLineupCell.GetGachaLineupPerSubBox(resp.after_box_gacha, resp.after);
		
		for (int i = 0; i < befoLineupPerSubBox.Length; i++)
		{
			// A before cell is shown only if it has entries and the after list has a sub-box at
			// the same index. The after loop applies the mirrored check, so indices past the
			// shorter list are dropped on both sides.
			if (befoLineupPerSubBox[i].GachaLineup.Count < 1)
				continue;
			if (i >= aftLineupPerSubBox.Length)
				continue;
			string title = string.Format(Localization.Get("GACHA_BOX_RESET_CELL_TITLE_BEFORE"), befoLineupPerSubBox[i].Title);
			var cell = GachaBoxLineupCell.Create(befoLineupPerSubBox[i].GachaLineup.ToArray(), title);
			cell.SetParent(m_table.transform);
			// index grows only for cells that are shown, so the arrow directly follows the last
			// before cell.
			SetTableChildOrder(cell.gameObject, index++);
		}

		SetTableChildOrder(m_arrow_obj, index++);

		for (int i = 0; i < aftLineupPerSubBox.Length; i++)
		{
			if (aftLineupPerSubBox[i].GachaLineup.Count < 1)
				continue;
			if (i >= befoLineupPerSubBox.Length)
				continue;
			string title = string.Format(Localization.Get("GACHA_BOX_RESET_CELL_TITLE_AFTER"), aftLineupPerSubBox[i].Title);
			var cell = GachaBoxLineupCell.Create(aftLineupPerSubBox[i].GachaLineup.ToArray(), title);
			cell.SetParent(m_table.transform);
			// After cells, unlike before cells, get this sprite set by name.
			cell.SetSpriteName("user_name_input_window");
			SetTableChildOrder(cell.gameObject, index++);
		}

		// Unlike the web-view button, this object is activated whether or not a URL exists.
		SetTableChildOrder(m_weview_obj, index++);
		m_table.Reposition();
	}
	
	private void SetResetButtonText(SvGachaBoxResetState state){
		m_button_reset.gameObject.SetActive(true);
		var text = Localization.Get("GACHA_BOX_RESET_DIALOG_RESET");
		// Cost text is added only for a paid reset (item_category above 0). It puts a second line
		// with the tag from IconTagDef.Get_32 and item_num formatted by SimFunc.GetResourcesStr.
		if(state != null && state.item_category > 0){
			text += "\n" + IconTagDef.Get_32(m_state.item_category, m_state.item_id) + SimFunc.GetResourcesStr(m_state.item_num);
		}
		m_label_reset.SetTagText(text);
	}

	private void SetTableChildOrder(GameObject go, int order){
		go.name = string.Format("{0:00}_{1}", order, go.name);
		go.SetActive(true);
	}
	
	#region Connect
	private void RequestGachaBoxResetPreparation(){
		m_Connector.Request(
			GameGachaBoxResetPreparationRequest.Create(m_pack.id),
			CallbackGachaBoxResetPreparation);
	}
	
	private void CallbackGachaBoxResetPreparation(bool success, ServerWebResponse response){
		// Unity's overloaded null check drops the response if the window was destroyed while
		// waiting. A failed request leaves the contents empty and the reset button hidden.
		if(this == null) return;
		if(success){
			var resp = response as GameGachaBoxResetPreparationResponse;
			SetContents(resp);
		}
	}
	
	private void RequestGachaBoxReset(){
		m_Connector.Request(GameGachaBoxResetRequest.Create(m_pack.id),
		                            CallbackGachaBoxReset);
	}
	
	private void CallbackGachaBoxReset(bool success, ServerWebResponse response){
		if( success ){
			if(this == null) return;
			if(success){
				var resp = response as GameGachaBoxResetResponse;
				if (this.eventResetCompleted != null){
					// The lineup window hears this before the completion dialog opens, so it
					// closes itself and passes the pack on first.
					this.eventResetCompleted(resp.pack);
				}
				OpenResetCompleteDialog(resp.pack);
			}
		}
	}
	#endregion
	
	#region Dialog
	private void OpenResetComfirmDialog(){
		SeManager.PlaySelect();
		DialogBase.SetContextFormatStrings(new string[]{m_message});
		DialogMessage.Open(DIALOG_KIND.GACHA_BOX_RESET_CONFIRMATION, null, CloseResetComfirmDialog);
	}
	
	private void CloseResetComfirmDialog(WindowResponse.Reply reply){
		if (reply == WindowResponse.Reply.POSITIVE){
			// m_state is null for a free reset; the consume sound plays only when a state exists.
			if (m_state != null) ResourceConsumeManager.PlayConsumeSe(m_state.item_category);
			
			RequestGachaBoxReset();
		}
	}
	
	private void OpenResetCompleteDialog(SvGachaPack pack){
		// Any reply closes this window and reopens the lineup for the updated pack, with the reset
		// button hidden.
		DialogMessage.Open(DIALOG_KIND.GACHA_BOX_RESET_COMPLETE, null, (replay) => {
			Close();
			GachaBoxLineupWindow.Create(pack, GachaBoxLineupWindow.Situation.RESET_COMPLETED );
		});
	}
	#endregion

	#region UI
	void OnClick_WebView(GameObject go) {
		InfoWindow.Open(null, NetworkContext.bannerWebURL + m_webview_url);
	}
	
	private void OnClick_Reset(GameObject go){
		if(m_state == null || m_state.item_category == 0){ // 無料
			OpenResetComfirmDialog();
		} else if(ResourceConsumeManager.CanConvertConsumeTypeFromItemDef(m_state.item_category)) { // スタミナ系
			int itemCategory = m_state.item_category;
			int itemId		 = m_state.item_id;
			int num			 = m_state.item_num;
			// This static flag is cleared before PlayInstruction; the consume sound plays later,
			// in CloseResetComfirmDialog, on a positive reply.
			ResourceConsumeOption.s_play_se = false;
			ConsumeType consumeType = ResourceConsumeManager.ConvertConsumeTypeFromItemDef(itemCategory);
			// Only a successful instruction callback leads on to the confirmation dialog.
			ResourceConsumeManager.PlayInstruction(consumeType, num, (success)=>{
				if(success){
					OpenResetComfirmDialog();
				}
			});
		} else {
			// Other categories need the owned count to reach item_num. For example, owning 2 of a
			// required 3, or owning none (null data), shows the shortage dialog.
			var itemInfo = UserDataManager.GetItemData(m_state.item_category, m_state.item_id);
			if(itemInfo != null && itemInfo.num >= m_state.item_num){
				OpenResetComfirmDialog();
			} else {
				DialogMessage.Open(DIALOG_KIND.GACHA_BOX_RESET_ITEM_SHORTAGE);
			}
		}
	}
	#endregion
	
	#region Create
	public static GachaBoxResetWindow Create(SvGachaPack pack){
		string path = "Assets/Resources/Prefabs/Interfaces/Gacha/box_gacha_reset_window.prefab";
		var window = WindowBase.Create<GachaBoxResetWindow>( path, PANEL_TYPE.UI_DIALOG );
		window.Setup(pack);
		window.Open();
		return window;
	}
	#endregion

}
