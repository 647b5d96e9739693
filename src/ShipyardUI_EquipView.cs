/*
 * Fills the equipment slots of the status panel for one ship and handles clicks on them. Setup
 * sorts each slot, up to BtlDef.SHIP_EQUIP_MAX, by the ship's skill_id: a missing entry makes the
 * slot disabled, -1 makes it a locked slot with an open button, and any other id makes it an equip
 * button. Opening a slot checks the level, asks for confirmation, checks items, sends an unlock
 * request, stores the returned ship, subtracts the items and calls the parent's completed
 * callback. Equip clicks forward the same callback to ShipEquipWindow.
 */
using System;
using UnityEngine;

public class ShipyardUI_EquipView : MonoBehaviour
{
	/// <summary>
	/// One connector per view, used for every unlock request.
	/// </summary>
	ConnectBase m_Connector = new ConnectBase();

	/// <summary>
	/// The four slot arrays are indexed by slot number and need at least SHIP_EQUIP_MAX entries
	/// each.
	/// </summary>
	[SerializeField] UIButton[] m_equip_buttons;
	[SerializeField] ShipEquipIcon[] m_equip_icon_textures;
	[SerializeField] UILabel[] m_equip_name_texts;
	[SerializeField] UILabel[] m_equip_explanation_texts;

	[SerializeField] string[] m_crnt_pict_path = null;

	/// <summary>
	/// Read only when an unlock or equip change finishes, so it calls whichever callback the latest
	/// Setup stored.
	/// </summary>
	Action ChangeEquipCompletedDelegate = null;

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="ship_all_data"></param>
	/// <param name="change_equip_completed"></param>
	public void Setup(SvShipAllData ship_all_data, Action change_equip_completed)
	{
		// Every slot is rewritten on each call, so no state from a previously shown ship remains.
		for( int i = 0; i < BtlDef.SHIP_EQUIP_MAX; ++i )
		{
			// スキルが割り当てられている船を使用していた場合に、存在しあっても良し悪しなのでこの辺はぬけておく
			if( ship_all_data.skill_id == null || ship_all_data.skill_id.Length <= i )
			{
				SetupDontUseSlot( i );
			}
			else
			{
				int skill_id = ship_all_data.skill_id[i];

				// -1は開けるボタンの合図
				switch( skill_id )
				{
					case -1:
						SetupOpenSlotButton( ship_all_data, i );
						// This continue applies to the for loop and skips SetupEquipButton for
						// this slot.
						continue;
				}

				SetupEquipButton( ship_all_data, i, skill_id );
			}
		}

		ChangeEquipCompletedDelegate = change_equip_completed;
	}

	/// <summary>
	/// 使用しない装備を設定する
	/// </summary>
	/// <param name="slot"></param>
	void SetupDontUseSlot( int slot )
	{
		m_equip_name_texts[ slot ].text				= string.Empty;
		m_equip_explanation_texts[ slot ].text		= string.Empty;
		m_equip_icon_textures[ slot ].SetTexture(string.Empty);

		// Disabled without clearing its handler, so the old handler remains but cannot fire.
		m_equip_buttons[ slot ].isEnabled			= false;
	}

	/// <summary>
	/// 空いてないスロットボタンを設定する
	/// </summary>
	/// <param name="ship_all_data"></param>
	/// <param name="slot"></param>
	void SetupOpenSlotButton( SvShipAllData ship_all_data, int slot )
	{
		m_equip_name_texts[ slot ].text				= string.Empty;
		m_equip_explanation_texts[ slot ].text		= string.Empty;
		m_equip_icon_textures[ slot ].SetTexture( "ship_equip_icon_lock.png" );

		m_equip_buttons[ slot ].isEnabled			= true;
		// EventDelegate.Set replaces the previous handler, so a button reused for another ship
		// acts on the ship bound here.
		EventDelegate.Set( m_equip_buttons[ slot ].onClick, () => { OnClickOpenSlotButton( ship_all_data, slot ); } );
	}

	/// <summary>
	/// オープンスロットボタン押下
	/// </summary>
	/// <param name="ship_all_data"></param>
	/// <param name="slot"></param>
	public void OnClickOpenSlotButton( SvShipAllData ship_all_data, int slot )
	{
		// se
		SeManager.PlaySelect();

		bool is_over_level = false;

		// Openデータを取得
		ShipSlotOpenData ship_slot_open_data = ShipUtil.GetSlotOpenData( ship_all_data.ship_id, slot );
		// With no open data for this ship and slot, the click only plays the sound.
		if( ship_slot_open_data == null )
		{
			return;
		}

		// Reaching the level is enough. With enable_level 10, a level 10 ship may open the slot.
		if( ship_all_data.level >= ship_slot_open_data.enable_level )
		{
			is_over_level = true;
		}

		// 条件を満たしていれば開けるWindow、満たしていなければ開けないWindowを出す
		if( is_over_level )
		{
			SetupOpenSlotWindow( ship_all_data, slot, ship_slot_open_data );
		}
		else
		{
			SetupNotOpenSlotWindow( ship_slot_open_data );
		}
	}

	/// <summary>
	/// 開ける事の出来るOPENボタン押下後の画面
	/// </summary>
	/// <param name="ship_all_data"></param>
	/// <param name="slot"></param>
	/// <param name="ship_slot_open_data"></param>
	void SetupOpenSlotWindow( SvShipAllData ship_all_data, int slot, ShipSlotOpenData ship_slot_open_data )
	{
		Action<WindowResponse.Reply> callback = ( WindowResponse.Reply rep ) =>
		{
			if( rep == WindowResponse.Reply.Ok0 )
			{
				// OK
				OpenSlot( ship_all_data, slot, ship_slot_open_data );
			}
			else
			{
				// Cancel
			}
		};

		// The prompt is filled with the required item's name and count.
		string message				= string.Format( Localization.Get( "SHIP_EQUIP_SLOT_OPEN_CONTEXT" ), ship_slot_open_data.GetItemName(), ship_slot_open_data.item_num );

		UIDialogData dialog_data				= new UIDialogData();
		
		dialog_data.title						= Localization.Get( "SHIP_EQUIP_SLOT_OPEN_WINDOW_TITLE" );
		dialog_data.context						= message;
		dialog_data.dialog_type					= DialogBase.Type.Confirm;
		dialog_data.btn_txt_accept				= Localization.Get( "SHIP_EQUIP_SLOT_OPEN_WINDOW_OK" );
		dialog_data.btn_txt_deny				= Localization.Get( "DIALOG_BUTTON_NO" );

		DialogMessage.Open( dialog_data, null, callback );
	}
	
	/// <summary>
	/// スロットを開ける
	/// </summary>
	/// <param name="ship_all_data"></param>
	/// <param name="slot"></param>
	/// <param name="ship_slot_open_data"></param>
	void OpenSlot( SvShipAllData ship_all_data, int slot, ShipSlotOpenData ship_slot_open_data )
	{
		// アイテム数が足りない時は必要アイテム数が足りないWindowのみ出して終了
		if( !ship_slot_open_data.HasEnoughItem() )
		{
			// The server is not called when items are short.
			UIDialogData dialog_data				= new UIDialogData();
			dialog_data.title						= string.Empty;
			dialog_data.context						= Localization.Get( "SHIP_EQUIP_SLOT_LESS_ITEM_CONTEXT" );
			dialog_data.dialog_type					= DialogBase.Type.Confirm;
			dialog_data.btn_txt_accept				= Localization.Get( "DIALOG_BUTTON_YES" );
			dialog_data.btn_txt_deny				= string.Empty;

			DialogMessage.Open( dialog_data, null,
			( WindowResponse.Reply rep ) =>
			{
				if( rep == WindowResponse.Reply.Ok0 )
				{
				}
			} );

			return;
		}

		// スロット数は＋１されて渡される
		m_Connector.Request( GameShipSkillUnlockRequest.Create( ship_all_data.key, slot + 1 ),( bool success,ServerWebResponse  response ) =>
				{
					
					// On failure, nothing changes and no dialog appears.
					if( success )
					{
						GameShipSkillUnlockResponse cast_res = (GameShipSkillUnlockResponse)response;

						// Only the first returned ship is used, and the soldiers of the stored
						// ship are kept on it.
						SvShipAllData newShip = cast_res.ships[0];
						if(newShip != null)
						{
							SvShipAllData currShip = UserDataManager.Ships[newShip.key];
							newShip.soldiers = currShip.soldiers;
							UserDataManager.UpdateShip(newShip);
							// 呼び出した関数で必要アイテムの消費
							ship_slot_open_data.Subtract();

							// Lets the parent redraw its panel and list from the stored ship.
							if( ChangeEquipCompletedDelegate != null )
							{
								ChangeEquipCompletedDelegate();
							}
						}
						// Shown on any success, even when no ship came back.
						UIDialogData dialog_data				= new UIDialogData();
						dialog_data.title						= string.Empty;
						dialog_data.context						= Localization.Get( "SHIP_EQUIP_SLOT_OPENED_CONTEXT" );
						dialog_data.dialog_type					= DialogBase.Type.Confirm;
						dialog_data.btn_txt_accept				= Localization.Get( "DIALOG_BUTTON_YES" );
						dialog_data.btn_txt_deny				= string.Empty;

						DialogMessage.Open( dialog_data, null,
						( WindowResponse.Reply rep ) =>
						{
							if( rep == WindowResponse.Reply.Ok0 )
							{
								// あれ？これOKもCancelも一緒......
							}
						} );
					}
				} );
	}

	/// <summary>
	/// 開けることが出来ない時に出すWindow
	/// </summary>
	/// <param name="ship_slot_open_data"></param>
	void SetupNotOpenSlotWindow( ShipSlotOpenData ship_slot_open_data )
	{
		UIDialogData dialog_data				= new UIDialogData();
		dialog_data.title						= Localization.Get( "SHIP_EQUIP_SLOT_OPEN_WINDOW_TITLE" );
		dialog_data.context						= string.Format( Localization.Get( "SHIP_EQUIP_SLOT_NOT_OPEN_CONTEXT" ), ship_slot_open_data.enable_level );
		dialog_data.dialog_type					= DialogBase.Type.Confirm;
		dialog_data.btn_txt_accept				= Localization.Get( "SHIP_EQUIP_SLOT_OPEN_WINDOW_CLOSE" );
		dialog_data.btn_txt_deny				= Localization.Get( "DIALOG_BUTTON_NO" );

		// Opened with no callback, so both buttons only close it.
		DialogMessage.Open( dialog_data, null, null);
	}

	/// <summary>
	/// 装備ボタンを設定する
	/// </summary>
	/// <param name="slot"></param>
	void SetupEquipButton( SvShipAllData ship_all_data, int slot, int equip_id )
	{
		// When no equip data is found, the slot shows empty text and icon but stays clickable.
		CLShipEquipData equip_data = ShipUtil.GetEquipData( equip_id );

		string icon_path = string.Empty;
		string equip_name = string.Empty;
		string equip_explanation = string.Empty;

		if(equip_data != null)
		{
			SvHeroSkillData skill = BaseDataManager.GetBaseData().heroSkillList[equip_data.skill_id];

			if(ShipUtil.IsActiveEquip(equip_data,ship_all_data))
			{
				// The label format depends on ShipUtil.IsActiveEquip for this ship.
				equip_name = string.Format( Localization.Get( "SHIPYARD_EQUIP_LABEL_ACTIVE_WHITE" ), skill.name );
			}
			else
			{
				equip_name = string.Format( Localization.Get( "SHIPYARD_EQUIP_LABEL_NONACTIVE" ), skill.name );
			}
			equip_explanation = skill.explanation;
			icon_path = equip_data.texture_path;
		}

		m_equip_name_texts[ slot ].text				= equip_name;
		m_equip_explanation_texts[ slot ].text		= equip_explanation;
		m_equip_icon_textures[ slot ].SetTexture(icon_path);

		m_equip_buttons[ slot ].isEnabled			= true;
		// The ship captured here is passed to the equip window when the button is clicked.
		EventDelegate.Set( m_equip_buttons[ slot ].onClick, () => { OnClickEquipButton( ship_all_data, slot ); } );
	}

	/// <summary>
	/// 装備ボタン押下
	/// </summary>
	/// <param name="ship_all_data"></param>
	/// <param name="slot"></param>
	public void OnClickEquipButton( SvShipAllData ship_all_data, int slot )
	{
		// se
		SeManager.PlaySelect();

		// 装備変更画面を開く
		Action change_equip_completed = () =>
		{
			// Read when the change completes, not when the button was bound.
			if( ChangeEquipCompletedDelegate != null )
			{
				ChangeEquipCompletedDelegate();
			}
		};

		ShipEquipWindow.OpenDialog( ship_all_data, slot, change_equip_completed );
	}
}
