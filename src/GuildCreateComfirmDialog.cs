/*
 * Shows a confirmation dialog for founding a guild. CreateAndOpen builds it from a prefab, fills
 * the profile preview and the create-button label with the gold cost, then opens it. The create
 * button only plays a sound and raises eventCreate, so a subscriber has to carry out the founding.
 * The back button closes the dialog, and closing it also calls DestroyWindow.
 */
using System;
using UnityEngine;

/// <summary>
/// ギルド設立確認ダイアログ
/// </summary>
public class GuildCreateComfirmDialog : WindowContentBase
{
	[SerializeField] private GuildProfile		m_guild_prfile;
	[SerializeField] private UIButton			m_button_back;
	[SerializeField] private UIButton			m_button_create;
	[SerializeField] private UICustomLabel		m_label_create;			// ギルド設立ボタンラベル;

	public event Action							eventCreate;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(m_button_back.gameObject).onClick		= OnClickClose;
		UIEventListener.Get(m_button_create.gameObject).onClick		= OnClickCreate;
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup(GuildProfileBase guild_profile)
	{
		// The localized format string gets the current gold cost from GuildUtil as its argument,
		// read each time Setup runs.
		m_label_create.SetTagText( string.Format(Localization.Get("GUILD_CREATE_COMFIRM_CREATE_BUTTON"), GuildUtil.GetGuildCreateGoldCost()) );

		m_guild_prfile.SetGuildProfile(guild_profile);
	}

	/// <summary>
	/// 開いた
	/// </summary>
	protected override void OnOpend()
	{
		base.OnOpend();
	}

	/// <summary>
	/// 閉じた
	/// </summary>
	protected override void OnClosed()
	{
		base.OnClosed();

		DestroyWindow();
	}

	/// <summary>
	/// 閉じるボタンを押した
	/// </summary>
	private void OnClickClose(GameObject obj)
	{
		SeManager.PlaySelect();

		Close();
	}

	/// <summary>
	/// ギルドを設立するボタンを押した
	/// </summary>
	private void OnClickCreate(GameObject obj)
	{
		SeManager.PlaySelect();

		// If nothing has subscribed, pressing create does nothing beyond the select sound.
		if ( eventCreate != null ) eventCreate();
	}

	/// <summary>
	/// 作成して開く
	/// </summary>
	public static GuildCreateComfirmDialog CreateAndOpen( GuildProfileBase guild_profile )
	{
		var win = Create<GuildCreateComfirmDialog>("Assets/Resources/Prefabs/Interfaces/Guild/guild_create_comfirm_dialog.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "dialog_guild_create_comfirm");
		// Setup runs before Open, so the label and profile are filled by the time the dialog is
		// shown.
		win.Setup(guild_profile);
		win.Open();
		return win;
	}
}
