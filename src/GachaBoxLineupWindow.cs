/*
 * Dialog listing a box gacha's contents. Create loads the prefab, calls Set and opens the window.
 * Set picks the title, the explanation and the reset button's visibility from the Situation. It
 * then fills the table with one lineup cell per non-empty sub-box, an optional message cell and an
 * optional web-view row. UITable lays children out by name order, so each child gets a two-digit
 * numeric prefix. The reset button opens GachaBoxResetWindow, and this window relays that window's
 * completion through eventResetCompleted after closing itself.
 */
using System;
using UnityEngine;

public class GachaBoxLineupWindow : WindowContentBase {

	[SerializeField] private UIEventListener reset_button;
	[SerializeField] private UILabel explanation;
	[SerializeField] private UnityEngine.GameObject webview_obj;
	[SerializeField] private UIEventListener webview_button;
	public UITable              table;
	
	public enum Situation{
		NORMAL			= 0,
		RESET_COMPLETED	= 1,
		RESET_AUTO		= 2
	}

	private SvGachaPack gacha_pack;

	public event Action<SvGachaPack> eventResetCompleted;

	private void Start(){
		reset_button.onClick	= OnClick_Reset;
		webview_button.onClick	= OnClick_WebView;
	}
	
	public void Set(SvGachaPack gacha_pack, Situation situation, string explanation = null)
	{
		this.gacha_pack = gacha_pack;
		bool  resetable = false;
		string title    = string.Empty;
		
		// The explanation argument is kept only for RESET_AUTO. NORMAL, any unlisted value
		// (through default) and RESET_COMPLETED replace it with a localized text.
		switch (situation) {
		case Situation.NORMAL:
		default:
			// Reset is offered only when the server state's enable flag equals exactly 1.
			resetable	= this.gacha_pack.box_gacha.reset_state.enable == 1;
			title    	= Localization.Get("GACHA_BOX_LINEUP_WINDOW_TITLE");
			explanation = resetable ? Localization.Get("GACHA_BOX_LINEUP_EXPLANATION_RESET_ON") : Localization.Get("GACHA_BOX_LINEUP_EXPLANATION_RESET_OFF"); 
			break;

		case Situation.RESET_COMPLETED:
			resetable	= false;
			title		= Localization.Get("GACHA_BOX_LINEUP_WINDOW_TITLE_REST");
			explanation = Localization.Get("GACHA_BOX_LINEUP_EXPLANATION_RESET_COMPLETE");
			break;
		case Situation.RESET_AUTO:
			resetable	= false;
			title		= Localization.Get("GACHA_BOX_LINEUP_WINDOW_TITLE_REST_AUTO");
			break;
		}
		
		
		SetTitle(title);
		SetResetEnable(resetable);
		SetExplanation(explanation);

		
		var gachaLineupPerSubBox = GachaBoxLineupCell.GetGachaLineupPerSubBox(gacha_pack.box_gacha, gacha_pack.lineup_list);
		for (int i = 0; i < gachaLineupPerSubBox.Length; i++)
		{
			// Empty sub-boxes are skipped but still use up their index i, so prefixes can have
			// gaps. The info cell and the web-view row take Length and Length+1, so they sort
			// after every sub-box.
			if (gachaLineupPerSubBox[i].GachaLineup.Count < 1)
				continue;
			var lineupCell = GachaBoxLineupCell.Create(gachaLineupPerSubBox[i].GachaLineup.ToArray(), gachaLineupPerSubBox[i].Title);
			lineupCell.SetParent(table.transform);
			SetTableOrder(lineupCell.gameObject, i);
		}
		var cell = GachaBoxLineupInfo.Create(gacha_pack.box_gacha.message);
		if(cell){
			cell.SetParent(table.transform);
			SetTableOrder(cell.gameObject, gachaLineupPerSubBox.Length);
		}

		if(!string.IsNullOrEmpty(gacha_pack.box_gacha.webview_url)){
			webview_obj.gameObject.SetActive(true);
			SetTableOrder(webview_obj, gachaLineupPerSubBox.Length + 1);
		} else {
			webview_obj.gameObject.SetActive(false);
		}
	}

	//  表示時の処理
	protected override void OnOpend()
	{
		base.OnOpend();

		// Reposition runs on open so the name-prefixed children are laid out in their final order.
		table.Reposition();
	}

	//  非表示時の処理
	protected override void OnClosed()
	{
		base.OnClosed();

		DestroyWindow();
	}
	
	//  アイテム作成(ガチャBOX用)
	static public GachaBoxLineupWindow Create(SvGachaPack pack, Situation situation = Situation.NORMAL, string explanation = null)
	{
		string path  = "Assets/Resources/Prefabs/Interfaces/Gacha/box_gacha_contents_window.prefab";
		var    tutorialWindow = WindowBase.Create<GachaBoxLineupWindow>(path, PANEL_TYPE.UI_DIALOG);
		tutorialWindow.Set(pack, situation, explanation);
		tutorialWindow.Open();
		return tutorialWindow;
	}

	#region 交換リスト System

	void SetResetEnable(bool is_active) {
		reset_button.gameObject.SetActive(is_active);
	}
	
	void SetExplanation(string text) {
		explanation.text = text;
	}
	
	//高さの計算などで必要なレイアウト順を指定せねばならぬ
	//幸い順序に正しい接頭語をつけるだけで足りるのでこうしておく
	void SetTableOrder(GameObject go, int order){
		// Prefixes the name with the zero-padded order, e.g. order 3 and name "cell" give
		// "03_cell".
		go.name = string.Format("{0:00}_{1}", order, go.name);
	}

	void OnResetCompleted(SvGachaPack pack) {
		// With no subscribers nothing happens, and this window stays open behind the reset result.
		if (eventResetCompleted != null){
			// Unity's overloaded comparison makes this false once the window object is destroyed.
			// In that case Close is skipped, but listeners still receive the new pack.
			if(this != null){
				Close();
			}
			eventResetCompleted(pack);
		}
	}

	void OnClick_WebView(GameObject go) {
		InfoWindow.Open(null, NetworkContext.bannerWebURL + gacha_pack.box_gacha.webview_url);
	}

	void OnClick_Reset(GameObject go){
		var window = GachaBoxResetWindow.Create (gacha_pack);
		// When the reset window reports success, this subscription makes this window close and
		// forward the updated pack.
		window.eventResetCompleted += OnResetCompleted;
	}
	#endregion
}
