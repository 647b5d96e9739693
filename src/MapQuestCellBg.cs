/*
 * Sets up a quest list cell from a quest kind and a quest id. SetBG first calls SetSprite, which
 * picks a background, icon and frame triple. Kind 16 uses a disabled-key set while the chest key
 * is not enabled. Kind 18 picks a set by lock item, kind 19 picks a boss or raid set, and every
 * other kind uses quest_defines[kind - 1]. SetBG then shows a hero texture only for kind 4 and
 * fills the kind label from localization.
 */
using UnityEngine;

public class MapQuestCellBg : MonoBehaviour
{
	// fields

	[SerializeField]
	private UISprite m_bg;

	[SerializeField]
	private AsyncTexture m_quest_kind_hero_tex;

	[SerializeField]
	private UISprite m_quest_kind_icon;

	[SerializeField]
	private UISprite m_quest_kind_frame;

	[SerializeField]
	private UILabel m_quest_kind_text;

	public UISprite BG
	{
		get { return m_bg; }
	}

	// constants

	private static readonly SprName[] quest_defines = 
	{
		new SprName("quest_cell_bg_01", "quest_symbol_icon_01", "quest_symbol_frame_01"),
		new SprName("quest_cell_bg_02", "quest_symbol_icon_02", "quest_symbol_frame_02"),
		new SprName("quest_cell_bg_03", "quest_symbol_icon_03", "quest_symbol_frame_02"),
		new SprName("quest_cell_bg_04", "quest_symbol_icon_04", "quest_symbol_frame_04"),
		new SprName("quest_cell_bg_05", "quest_symbol_icon_05", "quest_symbol_frame_05"),
		new SprName("quest_cell_bg_06", "quest_symbol_icon_06", "quest_symbol_frame_06"),
		new SprName("quest_cell_bg_06", "quest_symbol_icon_06", "quest_symbol_frame_06"),
		new SprName("quest_cell_bg_06", "quest_symbol_icon_07", "quest_symbol_frame_06"),
		new SprName("quest_cell_bg_06", "quest_symbol_icon_06", "quest_symbol_frame_06"),
		new SprName("quest_cell_bg_06", "quest_symbol_icon_06", "quest_symbol_frame_06"),
		new SprName("quest_cell_bg_06", "quest_symbol_icon_06", "quest_symbol_frame_06"),
		new SprName("quest_cell_bg_06", "quest_symbol_icon_06", "quest_symbol_frame_06"),
		new SprName("quest_cell_bg_05", "quest_symbol_icon_05", "quest_symbol_frame_05"),
		new SprName("quest_cell_bg_06", "quest_symbol_icon_06", "quest_symbol_frame_06"),
		new SprName("quest_cell_bg_06", "quest_symbol_icon_06", "quest_symbol_frame_06"),
		new SprName("quest_cell_bg_03", "quest_symbol_icon_03", "quest_symbol_frame_02"),
		new SprName("quest_cell_bg_07", "quest_symbol_icon_08", "quest_symbol_frame_05"),
		new SprName("quest_cell_bg_07", "quest_symbol_icon_08", "quest_symbol_frame_05"),
	};

	/// <summary>
	/// These fixed sets bypass the table. glory_boss holds the same names as table entries 16 and
	/// 17.
	/// </summary>
	private static readonly SprName chest_event_key_disable = new SprName("quest_cell_bg_08", "quest_symbol_icon_09", "quest_symbol_frame_04");
	private static readonly SprName glory_boss = new SprName("quest_cell_bg_07", "quest_symbol_icon_08", "quest_symbol_frame_05");

	/// <summary>
	/// Holds three sprite names and applies them together to the background, symbol and frame
	/// sprites.
	/// </summary>
	private class SprName
	{
		private string bg_name;
		private string symbol_name;
		private string frame_name;

		public SprName(string bg_name, string symbol_name, string frame_name)
		{
			this.bg_name = bg_name;
			this.symbol_name = symbol_name;
			this.frame_name = frame_name;
		}

		public void SetSpriteName(UISprite bg, UISprite symbol, UISprite frame)
		{
			bg.spriteName = bg_name;
			symbol.spriteName = symbol_name;
			frame.spriteName = frame_name;
		}
	}

	//------------------------------------------------------
	// Public Method
	//------------------------------------------------------
	public void SetBG(int kind, int quest_id)
	{
		this.SetSprite(kind, quest_id);
		// For kind 4, the quest id leads to the hero's personal data, then to the hero id under
		// its awakening quest, then to the M-size texture path. For any other kind the texture
		// object is hidden.
		if (kind == 4) //画像付き特定キャラクターのレアアイテムドロップ
		{
			HeroPersonalData data =	BaseDataManager.GetHeroPersonalDataFromQuestID(quest_id);
			int hero_id = HeroUtil.GetUnderAwakeningQuestPlayingHeroId(data.m_personal_data.id);
			m_quest_kind_hero_tex.SetTexture(HeroUtil.GetTexturePath(hero_id, CharacterData.CHARA_TEX_SIZE.M_SIZE));
		}
		else
		{
			m_quest_kind_hero_tex.gameObject.SetActive(false);
		}

		// Kind 19 uses QUEST_LIST_KIND_5, or QUEST_LIST_KIND_17 when condition data exists. Other
		// kinds use their own number, so kind 3 reads QUEST_LIST_KIND_3.
		if (kind == 19)	//妖精レイド
		{
			int raid_symbol_number = 5;
			var raidData = QuestUtil.GetQuestConditionData(quest_id);
			if (raidData != null)							//討伐
			{
				raid_symbol_number = 17;					//■討伐決戦■
			}
			m_quest_kind_text.text = Localization.Get("QUEST_LIST_KIND_" + raid_symbol_number);
		}
		else
		{
			m_quest_kind_text.text = Localization.Get("QUEST_LIST_KIND_" + kind);
		}
	}
	//------------------------------------------------------
	//------------------------------------------------------
	// Private Method
	//------------------------------------------------------
	private void SetSprite(int kind, int quest_id)
	{
		// Kind 16 with the key enabled falls through to the default branch and uses table index
		// 15.
		if (kind == 16 &&
			!QuestUtil.IsEnableChestEventKey())
		{
			chest_event_key_disable.SetSpriteName(m_bg, m_quest_kind_icon, m_quest_kind_frame);
		}
		else if (kind == 18)
		{
			SprName sprite_name = QuestUnlockSprite.GetSprName(quest_id);
			sprite_name.SetSpriteName(m_bg, m_quest_kind_icon, m_quest_kind_frame);
		}
		else if (kind == 19)
		{
			// questList is indexed directly by quest id here.
			SvQuestData svQuestData = BaseDataManager.GetBaseData().questList[quest_id];
			if (svQuestData.is_boss == 1) // 討伐決戦
			{
				glory_boss.SetSpriteName(m_bg, m_quest_kind_icon, m_quest_kind_frame);
			}
			else
			{
				// A non-boss kind 19 quest uses table index 4, or index 16 when condition data
				// exists.
				int index = 4;
				var raidData = QuestUtil.GetQuestConditionData(quest_id);
				if (raidData != null)                           //討伐
				{
					index = 16;  // 討伐救出
				}
				quest_defines[index].SetSpriteName(m_bg, m_quest_kind_icon, m_quest_kind_frame);
			}

		}
		else
		{
			// Kind 1 maps to index 0; the table has 18 entries, covering kinds 1 to 18.
			int index = kind - 1;
			quest_defines[index].SetSpriteName(m_bg, m_quest_kind_icon, m_quest_kind_frame);
		}
	}

	private static class QuestUnlockSprite
	{
		/// <summary>
		/// Indexed by the lock item id. Index 0 is the fallback.
		/// </summary>
		private static SprName[] defines = 
		{
			new SprName("quest_cell_bg_03", "quest_symbol_icon_01", "quest_symbol_frame_01"),    // 0(IDを決め打ち対応)
			new SprName("quest_cell_bg_03", "quest_symbol_icon_10", "quest_symbol_frame_05"),    // 1(島風)
			new SprName("quest_cell_bg_03", "quest_symbol_icon_11", "quest_symbol_frame_05"),    // 2(衣笠)
			new SprName("quest_cell_bg_03", "quest_symbol_icon_12", "quest_symbol_frame_05"),
		};
		public static SprName GetSprName(int quest_id)
		{
			// The index stays 0 unless the lock data has a positive item id; a missing id or
			// missing lock data is logged as an error. For example, item id 2 selects defines[2],
			// while item id 7 is past the four entries and falls back to defines[0].
			int defines_index = 0;

			SvQuestLockData lock_data = BaseDataManager.GetSvQuestLockData(quest_id);
			if (lock_data != null)
			{
				if (lock_data.item_id > 0)
				{
					defines_index = lock_data.item_id;
				}
				else
				{
					Debug.LogError(string.Format("鍵クエなのにロック解除アイテムが定義されていません quest_id:{0}", quest_id));
				}
			}
			else
			{
				Debug.LogError(string.Format("鍵クエなのにロック解除アイテムが定義されていません quest_id:{0}", quest_id));
			}
			if( defines.Length <= defines_index ) { defines_index = 0; }
			return defines[defines_index];
		}
	}
}
