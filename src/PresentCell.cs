/*
 * Drives one row of a present/mail list. SetMessage copies a server present into labels, a
 * read/unread tag, an optional expiry line and an icon, and Awake wires the open button to
 * OpenOnClick. A click marks the row read, builds dialog text that lists each reward, and opens
 * one dialog. A Yes reply checks resource and hero/crew capacity before the receive request is
 * sent, while Deny sends a delete request. m_present is the state every step reads, so SetMessage
 * must run before any click. The owner window is notified after a receive or delete.
 */
using UnityEngine;
using System;


public class PresentCell : MonoBehaviour
{

	/// <summary>
	/// Plain copies of the text last passed to SetTitle and SetInfo.
	/// </summary>
	public string m_title_text = null;
	public string m_info_text = null;
	
	/// <summary>
	/// Present shown by this cell, set by SetMessage and read by every other method. SetMessage
	/// must therefore be called before anything else.
	/// </summary>
	public SvPresent m_present = null;

	[SerializeField]
	private GameObject m_icon_node = null;
	[SerializeField]
	private UISprite m_icon = null;
	[SerializeField]
	private UILabel m_title = null;
	[SerializeField]
	private UILabel m_info = null;
	[SerializeField]
	private UILabel m_received_time_label = null;
	[SerializeField]
	private UICustomLabel m_new_label = null;
	[SerializeField]
	private UIEventListener m_open_button = null;
	[SerializeField]
	private UILabel m_limit_label = null;

	public PresentBoxWindow m_owner = null;

	/// <summary>
	/// Non-null while the main present dialog is open. OpenPresentCell opens nothing new until the
	/// dialog's reply callback resets it.
	/// </summary>
	private DialogBase m_currentOpenDialog;
	/// <summary>
	/// Separate guard for the capacity warning dialogs, which open from inside the main dialog's
	/// reply callback before m_currentOpenDialog is cleared.
	/// </summary>
	private DialogBase m_subOpenDialog;

	private string m_dialog_title = null;
	private string m_dialog_info = null;

	/// <summary>
	/// One connector serves both the receive and the delete server requests.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();

	private HeroIcon m_hero_icon = null;
	private ItemIcon m_item_icon = null;

	/// <summary>
	/// Expiry copied from the present; -1 means no deadline and hides the limit label.
	/// </summary>
	public long m_limit_time = 0; 

	/// <summary>
	/// Raised with the present on each open-button click, before the dialog opens, unless a fade is
	/// running.
	/// </summary>
	public event Action<SvPresent> eventCellSelected;

	void Awake()
	{
		// Subscribed once, so clicks reach OpenOnClick for the whole life of the component.
		m_open_button.onClick += this.OpenOnClick;
	}

	public void SetNew(int is_new)
	{
		// The state is written into the present object itself, so the unread check in OpenOnClick
		// sees the new value.
		m_present.is_new = is_new;

		// Any value other than UNREAD, not only READ, shows the read tag and icon.
		if(m_present.is_new == (int)MAIL_BOX_PRESENT_STATE.UNREAD)
		{
			// NEW 表示
			m_new_label.SetTagText(Localization.Get("MAIL_BOX_UNREAD"));

			// 未読アイコン
			SetMailIcon(true);
		}
		else
		{
			m_new_label.SetTagText(Localization.Get("MAIL_BOX_READ"));

			// 既読アイコン
			SetMailIcon(false);
		}
	}

	public void SetTitle(string title)
	{
		m_title_text = title;
		m_title.text = title;
	}

	public void SetInfo(string info)
	{
		m_info_text = info;
		m_info.text = info;
	}

	public void SetMessage( SvPresent message )
	{
		// The reference is stored, so later changes to is_new and is_received are written into the
		// object the caller passed.
		m_present = message;

		SetTitle(m_present.title);
		SetInfo(m_present.body);
		SetNew(m_present.is_new);

		SetRecievedTime(m_present.received_time);

		// 受け取り期限
		m_limit_time = m_present.limit_time;

		// -1 is the only no-deadline value; any other value, including 0, is formatted as a date.
		if(m_limit_time != -1L)
		{
			m_limit_label.gameObject.SetActive(true);

			m_limit_label.text = Localization.Get("LOG_RECIEVE_LIMIT") + TimeUtil.Date2String(TimeUtil.GetDateTime(m_limit_time), TimeUtil.DATE_TYPE.DATETIME);
		}
		else
		{
			m_limit_label.gameObject.SetActive(false);
		}

		// The mail sprite is shown first. When the present carries rewards, SetItemIcon then hides
		// it and places a reward icon under m_icon_node.
		m_icon.gameObject.SetActive(true);
		if(IsItemGetPresent())
		{
			SetItemIcon();
		}
	}


	public void SetRecievedTime(long time)
	{
        (m_received_time_label).text = TimeUtil.Date2String(TimeUtil.GetDateTime(time), TimeUtil.DATE_TYPE.DATETIME);
	}

	// 開く
	private void OpenOnClick(GameObject go)
	{
		// フェード中なら何もしない
		if (m_owner.m_full_window.m_fader.IsFading == true)
		{
			// Clicks during a window fade are ignored entirely, with no event, sound or state
			// change.
			return;
		}

        // セルのコールバック
        if (this.eventCellSelected != null)
        {
            this.eventCellSelected(this.m_present);
        }

		SeManager.PlaySelect();

		// Dialog text starts from what the labels currently show, and reward lines are appended to
		// it.
		m_dialog_title = m_title.text;
		m_dialog_info  = m_info.text;

		if(IsItemGetPresent())
		{
			for(int i = 0; i < m_present.reward_list.Length; i++)
			{
				// Each reward appends one line from ActiveResources, which supplies its own
				// newlines. For example, a body with two rewards becomes the body followed by two
				// separate reward lines.
				m_dialog_info += ActiveResources(m_present.reward_list[i].category, m_present.reward_list[i].id, m_present.reward_list[i].num);
			}

			// 受け取ったアイテムは消費
			m_dialog_info += Localization.Get("MAIL_BOX_RECEIVED");
		}

		// The read state is set before the dialog opens, so the row switches to the read tag even
		// if the dialog is dismissed.
		if (m_present.is_new == (int)MAIL_BOX_PRESENT_STATE.UNREAD)
		{
			// 未読から既読に
			SetNew((int)MAIL_BOX_PRESENT_STATE.READ);
		}

		OpenPresentCell(m_dialog_title, m_dialog_info);
	}

	// ウィンドウを開く
	public void OpenPresentCell(string title, string info)
	{
		// One main dialog per cell: a click while it is open still fires the event and the sound,
		// but opens nothing.
		if (m_currentOpenDialog == null)
		{
			// Reply handler shared by all three dialog layouts. For a reward present whose
			// is_received is 0, Yes checks resource capacity first, then hero/crew capacity, and
			// sends the receive request only when neither overflows. Deny deletes the present.
			// Every reply clears m_currentOpenDialog so the cell can open again.
			Action<WindowResponse.Reply> a = (rep) =>
			{
				if (rep == WindowResponse.Reply.Yes)
				{
					// 受け取る

					// 報酬アイテムがある場合
					if(IsItemGetPresent() == true && m_present.is_received == 0)
					{
						if(CheckResourceOver())
						{
							OpenResourceOverDialog();
						}
						else if(CheckCharaOver())
						{
							OpenHeroOverDialog();
						}
						else
						{
							GetResourceOnClick( (int)PRESENT_TYPE.RECEIVE_AND_DELETE );
						}
					}
				}
				else if(rep == WindowResponse.Reply.Deny)
				{
					// 削除
					DeleteMessageOnClick();
				}
				m_currentOpenDialog = null;
			};

			if(IsItemGetPresent())
			{
				// Uncollected rewards get a Confirm dialog with a receive button. Once is_received
				// equals ALREADY_GEST, the same OK/delete layout used for plain messages is shown.
				if( m_present.is_received != (int)MAIL_BOX_ITEM_GET_STATE.ALREADY_GEST )
				{
					// プレゼントあり
                    m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.LOG_MAIL_BOX_PRESENT, null, a);
					m_currentOpenDialog.SetTexts(DialogBase.Type.Confirm, info, title, Localization.Get("DIALOG_LOG_MAIL_BOX_BTN_PRESENT_YES"), string.Empty, NGUIText.Alignment.Left);
				}
				else
				{
					// プレゼントなし（もうゲットしてしまった）
					m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.LOG_MAIL_BOX_INFO, null, a);
					m_currentOpenDialog.SetTexts(DialogBase.Type.NoYes, info, title, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_LOG_MAIL_BOX_BTN_DELETE"), NGUIText.Alignment.Left);
				}
			}
			else
			{
				// プレゼントなし
				m_currentOpenDialog = DialogMessage.Open(DIALOG_KIND.LOG_MAIL_BOX_INFO, null, a);
				m_currentOpenDialog.SetTexts(DialogBase.Type.NoYes, info, title, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_LOG_MAIL_BOX_BTN_DELETE"), NGUIText.Alignment.Left);
			}

		}
	}

	public bool IsItemGetPresent()
	{
		// True only for a non-null, non-empty reward list. This test decides the icon, the dialog
		// text, the dialog layout and whether receiving is offered.
		if (m_present.reward_list != null && m_present.reward_list.Length > 0)
		{
			return true;
		}
		return false;
	}

	// ダイアログを閉じる
	public void CloseDlialog()
	{
		// Closes only the main dialog and leaves any open warning in m_subOpenDialog alone; it
		// does not reset m_currentOpenDialog itself.
		if (m_currentOpenDialog != null)
		{
			m_currentOpenDialog.Close();
		}
	}

	public string ActiveResources(int category, int id, int num)
	{
		// Every entry starts and ends with a newline, so appended entries stack as separate lines.
		string text = "\n";

		switch(category)
		{

		case ItemDef.GOLD:
		case ItemDef.FOOD:
		case ItemDef.CP:
			// Gold, food and CP are written as an icon tag followed by the count, with no item
			// name.
			text += IconTagDef.Get_24(category, id) + num.ToString() + "\n";
			break;

		default:
			// Rental heroes are named as ordinary heroes by switching the category before the name
			// lookup.
			if(category == ItemDef.RENTAL_HERO)
			{
				category = ItemDef.HERO;
			}

			// The template is filled by plain text replacement of {0} with the name and {1} with
			// the count. A template that lacks either placeholder simply omits that value.
			string format = Localization.Get("MAIL_BOX_ITEM");
			string name = ItemUtil.GetItemName(category, id);
			format = format.Replace("{0}", name);
			format = format.Replace("{1}", num.ToString());
			text += format + "\n";
			break;

		}
		
		return text;
	}

	// キャラクターが一杯になるか
	private bool CheckCharaOver()
	{
		if(m_present.reward_list == null)
		{
			return false;
		}

		// Heroes owned plus all hero rewards are compared with hero_max, and unset crew plus all
		// crew rewards with crew_max. For example, 48 heroes with max 50 and a present of 3 heroes
		// gives 51 > 50, so true; exactly 50 is allowed.
		int   hero_max = UserDataManager.Param.hero_max;

		int   hero_value = UserDataManager.Heroes.Count;

		int   crew_max = UserDataManager.Param.crew_max;

		int   crew_value = CrewUtil.GetUnsetCrewCount();

		// A limit is checked only when the present contains that category, so an existing overflow
		// does not block unrelated rewards.
		bool  is_hero = false;
		bool  is_crew = false;

		for(int i = 0; i < m_present.reward_list.Length; i++)
		{
			int category = m_present.reward_list[i].category;

			switch(category)
			{
			case ItemDef.HERO:
				hero_value += m_present.reward_list[i].num;
				is_hero = true;
				break;
			case ItemDef.CREW:
				crew_value += m_present.reward_list[i].num;
				is_crew = true;
				break;
			}
		}

		if(is_hero == true)
		{
			if(hero_value > hero_max)
			{
				return true;
			}
		}

		if(is_crew == true)
		{
			if(crew_value > crew_max)
			{
				return true;
			}
		}

		return false;
	}


	// リソースが一杯になるか
	private bool CheckResourceOver()
	{
		if(m_present.reward_list == null)
		{
			return false;
		}
		
		// Same scheme as the hero check: the current amount plus all matching rewards must not
		// exceed the max. For example, gold 900 with gold_max 1000 and rewards of 50 and 60 gives
		// 1010 > 1000, so the warning opens. CP and other categories are not checked.
		int   gold_max = UserDataManager.Param.gold_max;
		int   gold_value = UserDataManager.Param.gold;
		int   food_max = UserDataManager.Param.food_max;
		int   food_value = UserDataManager.Param.food;
		bool  is_gold = false;
		bool  is_food = false;

		for(int i = 0; i < m_present.reward_list.Length; i++)
		{
			int category = m_present.reward_list[i].category;

			switch(category)
			{
			case ItemDef.GOLD:
				gold_value += m_present.reward_list[i].num;
				is_gold = true;
				break;
			case ItemDef.FOOD:
				food_value += m_present.reward_list[i].num;
				is_food = true;
				break;
			}
		}
		
		if(is_gold == true)
		{
			if(gold_value > gold_max)
			{
				return true;
			}
		}
		
		if(is_food == true)
		{
			if(food_value > food_max)
			{
				return true;
			}
		}
		
		return false;
	}


	// プレゼントを受け取る
	private void GetResourceOnClick(int is_delete)
	{
		// is_delete is passed through unchanged; both callers pass RECEIVE_AND_DELETE.
		ReceivePresentRequest(m_present.user_present_id, is_delete);
	}

	// プレゼントの削除
	private void DeleteMessageOnClick()
	{
		// The present is flagged collected locally before the delete request is sent, and the
		// owner refreshes without waiting for a reply.
		m_present.is_received = (int)MAIL_BOX_ITEM_GET_STATE.ALREADY_GEST;

		DeletePresentRequest(new long[]{m_present.user_present_id});

		m_owner.SetAllRecieveType();
	}


	/////////
	// 受け取る
	private void ReceivePresentRequest( long read_id, int is_delete )
	{
		m_Connector.Request(
			GameReceivePresentRequest.Create(read_id, is_delete),
				CallbackReceivePresentRequest,
				false);
	}

	// 受け取るリクエストの応答
	private void CallbackReceivePresentRequest(bool success, ServerWebResponse response)
	{
		// 終了中か
		if (this == null)
		{
			// Unity's overloaded equality makes this true once the component is destroyed, so a
			// reply that arrives after the cell is gone does nothing.
			return;
		}
		
		// On failure nothing changes, so the present stays unreceived and can be opened and
		// claimed again.
		if (success)
		{
			// 報酬受け取り済みのフラグにしてコールバック
			m_present.is_received = (int)MAIL_BOX_ITEM_GET_STATE.ALREADY_GEST;

			// オーナーにメール削除
			m_owner.SetDeleteMessage();

			m_owner.SetAllRecieveType();
		}
	}


	// プレゼントリストの削除
	private void DeletePresentRequest( long[] delete_ids )
	{
		// The owner is told to remove the message right after the request is sent, without waiting
		// for the response, whose handler does nothing.
		m_Connector.Request(
			GameDeletePresentRequest.Create(delete_ids),
				CallbackDeletePresentRequest,
				true);

		// オーナーにメール削除
		m_owner.SetDeleteMessage();
	}

	// 削除リクエストの応答
	private void CallbackDeletePresentRequest(bool success, ServerWebResponse response)
	{
	}

	// メールアイコンの色設定
	private void SetMailIcon(bool new_flag)
	{
		if(new_flag == true)
		{
			// メール未読アイコン
			m_icon.spriteName = "item_icon_mail";
		}
		else
		{
			// メール既読アイコン
			m_icon.spriteName = "item_icon_mail_read";
		}
	}

	// アイテムアイコンの表示
	private void SetItemIcon()
	{
		// A null or empty reward list keeps the mail sprite visible and creates no icon.
		if(m_present.reward_list == null)
		{
			m_icon.gameObject.SetActive(true);
			return;
		}

		if(m_present.reward_list.Length <= 0)
		{
			m_icon.gameObject.SetActive(true);
			return;
		}

		m_icon.gameObject.SetActive(false);

		// Three or more rewards show a generic item icon set to 0, 0, 0 instead of any single
		// reward. With one or two rewards, the first reward alone decides the icon.
		if(m_present.reward_list.Length > 2)
		{
			m_item_icon = IconBase.Create<ItemIcon>(IconType.Item);
			m_item_icon.SetItem(0, 0, 0);
			m_item_icon.SetButtonStyle(false);
			m_item_icon.SetNoneNumFlag(false);	// 個数非表示
			m_item_icon.gameObject.transform.parent = m_icon_node.transform;
			m_item_icon.gameObject.transform.localScale = Vector3.one;
			m_item_icon.gameObject.transform.localPosition = Vector3.zero;
			return;
		}

		// Length is already known to be positive here, so only the first reward's category picks
		// the icon type.
		if(m_present.reward_list.Length > 0 && m_present.reward_list[0].category == ItemDef.HERO)
		{
			// キャラクター
			m_hero_icon = HeroIcon.Create();
			
			// A regular hero reward is drawn at level 0 with the level display hidden.
			m_hero_icon.SetHero(m_present.reward_list[0].id, 0, HeroUtil.IsAwoken(m_present.reward_list[0].id),
			                    HeroUtil.GetEventEffectValue_ItemDrop(m_present.reward_list[0].id), HeroUtil.GetEventEffectValue_Exp(m_present.reward_list[0].id), 0.0f);
			m_hero_icon.SetActiveHeroLevel(false);
			m_hero_icon.gameObject.transform.parent = m_icon_node.transform;
			m_hero_icon.gameObject.transform.localScale = Vector3.one;
			m_hero_icon.gameObject.transform.localPosition = Vector3.zero;
			m_hero_icon.SetDepth(5);
		}
		else if(m_present.reward_list.Length > 0 && m_present.reward_list[0].category == ItemDef.RENTAL_HERO)
		{
			// レンタル
			m_hero_icon = HeroIcon.Create();
			
			int hero_id = m_present.reward_list[0].id;
			int level = 0;
			int job_level = 0;
			// Rarity comes from base data for the hero id and is overridden when the present
			// carries rental_hero details. Awakening is true if either the hero id or the rental
			// awakening type says so.
			int rarity = BaseDataManager.GetBaseData().heroList[hero_id].init_rarity;
			bool awake = HeroUtil.IsAwoken(hero_id);
			long rental_end_time = -1L;
			
			if(m_present.rental_hero != null)
			{
				level = m_present.rental_hero.level;
				job_level = m_present.rental_hero.job_level;
				rarity = m_present.rental_hero.rarity;
				awake = awake || HeroUtil.IsAwoken((HeroAwakeningTypeDef)m_present.rental_hero.awakening_type);
				rental_end_time = m_present.rental_hero.end_time;
			}
			
			m_hero_icon.SetHero(hero_id, level, awake,
			                    HeroUtil.GetEventEffectValue_ItemDrop(hero_id), HeroUtil.GetEventEffectValue_Exp(hero_id), 0.0f);
			m_hero_icon.SetRarityStars(rarity, job_level);
			m_hero_icon.SetJobLevel(job_level);
			m_hero_icon.SetHeroFrame(awake, job_level);
			// The level is displayed only when the rental data supplied a level above 0.
			m_hero_icon.SetActiveHeroLevel((level > 0));
			m_hero_icon.RentalVisible = true;
			m_hero_icon.SetActiveRental(true);
			m_hero_icon.SetRentalText(rental_end_time);
			m_hero_icon.gameObject.transform.parent = m_icon_node.transform;
			m_hero_icon.gameObject.transform.localScale = Vector3.one;
			m_hero_icon.gameObject.transform.localPosition = Vector3.zero;
			m_hero_icon.SetDepth(5);
		}
		else
		{
			// Any other category shows that reward item with its count.
			m_item_icon = IconBase.Create<ItemIcon>(IconType.Item);
			m_item_icon.SetItem(
				m_present.reward_list[0].category
				, m_present.reward_list[0].id
				, m_present.reward_list[0].num);
			m_item_icon.SetButtonStyle(false);
			m_item_icon.gameObject.transform.parent = m_icon_node.transform;
			m_item_icon.gameObject.transform.localScale = Vector3.one;
			m_item_icon.gameObject.transform.localPosition = Vector3.zero;
		}
	}

	// キャラクタ受け取り一杯ダイアログ
	private void OpenHeroOverDialog()
	{
		// One guard per cell, so repeated replies cannot stack warnings. This reply only clears
		// the guard and never sends the receive request, so a hero or crew overflow blocks
		// receiving.
		if (m_subOpenDialog == null)
		{
			Action<WindowResponse.Reply> a = (rep) =>
			{
				m_subOpenDialog = null;
			};

			m_subOpenDialog = DialogMessage.Open(DIALOG_KIND.PRESENT_BOX_RECEIVE_OVER_HERO, null, a);
		}
	}

	// リソース受け取り一杯ダイアログ
	private void OpenResourceOverDialog()
	{
		if (m_subOpenDialog == null)
		{
			// Unlike the hero warning, Yes here still sends the receive request, so rewards past
			// the gold or food cap can be claimed after confirming.
			Action<WindowResponse.Reply> a = (rep) =>
			{
				if (rep == WindowResponse.Reply.Yes)
				{
					GetResourceOnClick( (int)PRESENT_TYPE.RECEIVE_AND_DELETE );
				}
				m_subOpenDialog = null;
			};

			m_subOpenDialog = DialogMessage.Open(DIALOG_KIND.PRESENT_BOX_RECEIVE_OVER_RESOURCE, null, a);
		}
	}

	// 削除処理
	public void Dispose()
	{
		// Removes the reward icons created by SetItemIcon; the cell object itself is left in
		// place.
		if(m_item_icon != null)
		{
			Destroy(m_item_icon.gameObject);
		}

		if(m_hero_icon != null)
		{
			Destroy(m_hero_icon.gameObject);
		}
	}

}

// SvPresent.is_received
public enum MAIL_BOX_ITEM_GET_STATE
{
	/// <summary>
	/// Stored in SvPresent.is_received. When choosing the dialog layout, any value other than 1
	/// counts as not yet collected.
	/// </summary>
	ALREADY_GEST = 1,
}

// SvPresent.is_new
public enum MAIL_BOX_PRESENT_STATE
{
	READ = 0,
	UNREAD = 1,
}

// is_delete of GameReceivePresentRequest
public enum PRESENT_TYPE
{
	RECEIVE_AND_DELETE = 1,
}
