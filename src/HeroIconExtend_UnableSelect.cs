/*
 * Decides whether a hero icon can be picked on the current screen and shows why not. situation
 * holds one or more bit flags. IsIconUnable walks them, runs the matching check against the icon's
 * UserData and returns a single Situation. Wherever a rental pre-check runs first, Rental wins.
 * Apply turns that result into UI: it repeats the specific check to get its localized message,
 * calls DisableButton or DisableColor and writes the state label. The static IsUnable helpers
 * share one shape: true with the first matching message in msg, otherwise false with msg null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(HeroIcon))]
public class HeroIconExtend_UnableSelect
    : IconExtend_UnableSelect
{
	/***********************************************************/
	/* プロパティ                                              */
	/***********************************************************/
	[Flags]
	public enum Situation : long
	{
		None					= 0,
		EvolutionBaseSelect		= 1 << 0, // 進化のベース選択
		TrainingBaseSelect		= 1 << 1, // 強化のベース選択
		EvolutionConsumeSelect  = 1 << 2, // 進化の素材選択
		TrainingConsumeSelect	= 1 << 3, // 強化の素材選択
		SortieSelect			= 1 << 4, // 出陣に選択
		Locked					= 1 << 5,
		ComposeNoMoreMaterial	= 1 << 6,
		SortieSelectSameHero    = 1 << 7, // 出陣に選択したが、同じ武将を複数選択
		AnotherDeck				= 1 << 8, // 他の部隊に編成中
		JobChangeBaseSelect	    = 1 << 9, // 侵攻時間によるスキルアップのベース選択
		GuildChainSortie		= 1 << 10, // 連携出陣ですでに選択中
		GachaBoxLeftZero		= 1 << 11, // ガチャ消化数ゼロになった
		Rental					= 1 << 12, // レンタル中
		GvgDeck					= 1 << 13, // GVG自部隊編成済み
		GvgSortie				= 1 << 14, // レギュレーションとして自部隊選択済み
		AnotherDeckDefence		= 1 << 15, // 他の防衛部隊に編成中
		BattleCondition			= 1 << 16, // 戦闘開始条件を満たさない特性を所持(隠密戦闘派遣で使用)
		HeroRest				= 1 << 17, // 武将休息
		SellHeroes				= 1 << 18, // 武将売却
		ConquestDefense         = 1 << 19, // 聖杯街防衛部隊設定中
	}

	/// <summary>
	/// May carry several flags, which IsIconUnable reduces to one reason. DisableButton compares it
	/// by exact equality, so a combined value never gets its special click handlers.
	/// </summary>
	public Situation situation;

	/***********************************************************/
	/* メソッド                                                */
	/***********************************************************/
	protected override void DisableButton()
	{
		base.DisableButton();
		if (situation == Situation.SortieSelectSameHero)
		{
			target.eventClicked = (icon) =>
			{
				// The handler is replaced, not added to, so a tap only shows this message.
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_SAME_HERO"));
			};
		}
		else if (situation == Situation.BattleCondition)
		{
			target.eventClicked = (icon) =>
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SORTIE_SELECT_ERROR_BATTLE_CONDITION_NOT_CLEAR_HERO"));
			};
		}
		else
		{
			target.eventClicked = null;
		}
	}


	/// <summary>
	/// Blocks selection as training material while the hero sits in any defence setup. The checks
	/// run in order: a nonzero ship defence id, the GA defence deck, a GvG deck, the conquest
	/// defence deck, then either regulation defence deck. The first hit decides the message.
	/// </summary>
	static bool IsUnable_TrainingConsumeSelect(SvUserHeroData hero, out string msg)
	{
		msg = null;

		if (hero.defense_user_ship_id != 0)
		{
			msg = Localization.Get("HERO_ICON_ON_DEFENCE");
			return true;
		}

		// GUILD-B8A3 防衛艦隊の場合
		if (HeroUtil.IsSetDeck(GameDef.DECK_TYPE_GA_DEFENCE, hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_GA_ON_DEFENCE");
			return true;
		}

		if (GvGUtil.IsSetGvgDeckHero(hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_GVG_ON_DEFENSE");
			return true;
		}

		if (HeroUtil.IsSetConquestDefenseDeckHero(hero.user_hero_id))
		{
			msg = Localization.Get("CONQUEST_IN_DEFENSE_SETTINGS_TEXT");
			return true;
		}

		// 協力防衛/配置済み
		if (HeroUtil.IsSetDeck(GameDef.DECK_TYPE_REGULATION_PVP_DEFENCE, hero.user_hero_id) ||
			HeroUtil.IsSetDeck(GameDef.DECK_TYPE_REGULATION_GA_DEFENCE, hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_REGULATION_ON_DEFENSE");
			return true;
		}

		return false;
	}

	/// <summary>
	/// Order matters. A non-awoken hero fails first, then one with no job-change table, then one
	/// whose job_level has reached the table size. Example: with a table of 5 entries, job_level 5
	/// and above are blocked and 0 to 4 pass.
	/// </summary>
	static bool IsUnable_JobChangeBaseSelect(SvUserHeroData hero, out string msg)
	{
		msg = null;

		// 覚醒武将じゃない
		if (!HeroUtil.IsAwoken(hero.hero_id))
		{
			msg = Localization.Get("JOB_CHANGE_NOAWAKE");
			return true;
		}

		// データがない
		List<SvHeroJobChangeData> list = BaseDataManager.GetSvHeroJobChangeDatas(hero.hero_id);
		if (list == null)
		{
			msg = Localization.Get("JOB_CHANGE_NOT_IMPLEMENT");
			return true;
		}

		// レベルがMax
		if (hero.job_level >= list.Count)
		{
			msg = Localization.Get("JOB_CHANGE_MAX");
			return true;
		}

		return false;
	}

	/// <summary>
	/// The leader check comes first, so a locked leader reports the leader message.
	/// </summary>
	static bool IsUnable_Locked(SvUserHeroData hero, out string msg)
	{
		msg = null;

		if (hero.is_leader == 1)
		{
			msg = Localization.Get("HERO_ICON_LEADER");
			return true;
		}

		if (hero.is_locked == 1)
		{
			msg = Localization.Get("HERO_ICON_LOCKED");
			return true;
		}

		return false;
	}


	/// <summary>
	/// Blocks a hero that is exactly at its rarity's levelcap and also at the slot maximum of the
	/// rarity it had before evolving, found by subtracting evolve_count. Example: rarity 5 with
	/// evolve_count 2 reads max_slot_num from entry 3.
	/// </summary>
	static bool IsUnable_TrainingBaseSelect(SvUserHeroData hero, out string msg)
	{
		msg = null;

		SvHeroRarityData heroRarityData = BaseDataManager.GetBaseData().heroRarityList[hero.rarity];
		SvHeroRarityData beforeEvolutionRarityData = BaseDataManager.GetBaseData().heroRarityList[hero.rarity - hero.evolve_count]; //進化回数を加味して解放スロットを決定

		if (hero.level == heroRarityData.levelcap && hero.slot_num == beforeEvolutionRarityData.max_slot_num)
		{
			msg = Localization.Get("HERO_ICON_LEVEL_MAX");
			return true;
		}

		return false;
	}


	/// <summary>
	/// Rarity at or above the HERO_MAX_RARITY define fails before the level test; otherwise a hero
	/// below its rarity's levelcap fails. The rarity entry is read before the max test, so it must
	/// exist even for max-rarity heroes.
	/// </summary>
	static bool IsUnable_EvolutionBaseSelect(SvUserHeroData hero, out string msg)
	{
		msg = null;

		// レアリティが最大
		{
			SvHeroRarityData heroRarityData = BaseDataManager.GetBaseData().heroRarityList[hero.rarity];

			if (hero.rarity >= BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_RARITY))
			{
				msg = Localization.Get("HERO_ICON_RARE_MAX");
				return true;
			}

			if (hero.level < heroRarityData.levelcap)
			{
				msg = Localization.Get("HERO_ICON_LEVEL_SHORTAGE");
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same defence checks as the training-material check, plus a final DECK_TYPE_CONQUEST_DEFENSE
	/// deck test that reuses the conquest message.
	/// </summary>
	static bool IsUnable_EvolutionConsumeSelect(SvUserHeroData hero, out string msg)
	{
		msg = null;

		if (hero.defense_user_ship_id != 0)
		{
			msg = Localization.Get("HERO_ICON_ON_DEFENCE");
			return true;
		}

		// GUILD-B8A3 防衛艦隊の場合
		if (HeroUtil.IsSetDeck(GameDef.DECK_TYPE_GA_DEFENCE, hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_GA_ON_DEFENCE");
			return true;
		}

		if (GvGUtil.IsSetGvgDeckHero(hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_GVG_ON_DEFENSE");
			return true;
		}

		if (HeroUtil.IsSetConquestDefenseDeckHero(hero.user_hero_id))
		{
			msg = Localization.Get("CONQUEST_IN_DEFENSE_SETTINGS_TEXT");
			return true;
		}

		// 協力防衛/配置済み
		if (HeroUtil.IsSetDeck(GameDef.DECK_TYPE_REGULATION_PVP_DEFENCE, hero.user_hero_id) ||
			HeroUtil.IsSetDeck(GameDef.DECK_TYPE_REGULATION_GA_DEFENCE, hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_REGULATION_ON_DEFENSE");
			return true;
		}

		// 協力防衛戦用部隊編成済み
		if (HeroUtil.IsSetDeck(GameDef.DECK_TYPE_CONQUEST_DEFENSE, hero.user_hero_id))
		{
			msg = Localization.Get("CONQUEST_IN_DEFENSE_SETTINGS_TEXT");
			return true;
		}

		return false;
	}

	/// <summary>
	/// 武将休息による削除前の検査
	/// </summary>
	static bool IsUnalbe_HeroRest (SvUserHeroData hero, out string msg)
	{
		msg = null;

		if (hero.is_leader == 1)
		{
			msg = Localization.Get("HERO_ICON_LEADER");
			return true;
		}

		if (hero.defense_user_ship_id != 0)
		{
			msg = Localization.Get("HERO_ICON_ON_DEFENCE");
			return true;
		}

		// GUILD-B8A3 防衛艦隊の場合
		if (HeroUtil.IsSetDeck(GameDef.DECK_TYPE_GA_DEFENCE, hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_GA_ON_DEFENCE");
			return true;
		}

		if (GvGUtil.IsSetGvgDeckHero(hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_GVG_ON_DEFENSE");
			return true;
		}
		
		// 協力防衛/配置済み
		if (HeroUtil.IsSetDeck(GameDef.DECK_TYPE_REGULATION_PVP_DEFENCE, hero.user_hero_id) ||
			HeroUtil.IsSetDeck(GameDef.DECK_TYPE_REGULATION_GA_DEFENCE, hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_REGULATION_ON_DEFENSE");
			return true;
		}

		if (HeroUtil.IsSetConquestDefenseDeckHero(hero.user_hero_id))
		{
			msg = Localization.Get("CONQUEST_IN_DEFENSE_SETTINGS_TEXT");
			return true;
		}

		return false;
	}

	/// <summary>
	/// 武将売却による削除前の検査
	/// </summary>
	static bool IsUnalbe_SellHeroes (SvUserHeroData hero, out string msg)
	{
		msg = null;

		if (hero.is_leader == 1)
		{
			msg = Localization.Get("HERO_ICON_LEADER");
			return true;
		}

		if (hero.defense_user_ship_id != 0)
		{
			msg = Localization.Get("HERO_ICON_ON_DEFENCE");
			return true;
		}

		if (hero.is_locked == 1)
		{
			msg = Localization.Get("HERO_ICON_LOCKED");
			return true;
		}

		// GUILD-B8A3 防衛艦隊の場合
		if (HeroUtil.IsSetDeck(GameDef.DECK_TYPE_GA_DEFENCE, hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_GA_ON_DEFENCE");
			return true;
		}

		if (GvGUtil.IsSetGvgDeckHero(hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_GVG_ON_DEFENSE");
			return true;
		}
		
		// 協力防衛/配置済み
		if (HeroUtil.IsSetDeck(GameDef.DECK_TYPE_REGULATION_PVP_DEFENCE, hero.user_hero_id) ||
			HeroUtil.IsSetDeck(GameDef.DECK_TYPE_REGULATION_GA_DEFENCE, hero.user_hero_id))
		{
			msg = Localization.Get("HERO_ICON_REGULATION_ON_DEFENSE");
			return true;
		}

		if (HeroUtil.IsSetConquestDefenseDeckHero(hero.user_hero_id))
		{
			msg = Localization.Get("CONQUEST_IN_DEFENSE_SETTINGS_TEXT");
			return true;
		}

		return false;
	}


	/// <summary>
	/// 強化フォーカス時にレンタル戦力を選択したかどうかの検査
	/// </summary>
	static bool IsUnable_SelectRentalHeroInCompose(SvUserHeroData user_hero_data)
	{
		return HeroUtil.IsRental(user_hero_data);
	}


	/***********************************************************/
	/* メソッド                                                */
	/***********************************************************/
	public static Situation IsIconUnable(Situation situations, HeroIcon target)
	{
		var result = Situation.None;

		var hero_icon = target;
		if (hero_icon == null)
			return result;

		var hero = hero_icon.UserData;
		if (hero == null)
			return result;

		var situation_array = BitEnumExtension.BitEnum.ToEnumArray_enum64<Situation>(situations);

		foreach (var situation in situation_array)
		{
			// 強化素材を選択していない & 強化の素材がない
			if (situation == Situation.ComposeNoMoreMaterial)
			{
				// Blocks only an icon that is not selected yet; an already chosen one is not
				// blocked by this flag.
				if (hero_icon.SelectedNum == 0)
				{
					result = situation;
					break;
				}
			}
			// 進化ベース選択
			else if (situation == Situation.EvolutionBaseSelect)
			{
				if (IsUnable_SelectRentalHeroInCompose(hero))
				{
					result = Situation.Rental;
					break;
				}

				string msg;
				if (IsUnable_EvolutionBaseSelect(hero, out msg))
				{
					result = situation;
					break;
				}
			}
			// 強化ベース選択
			else if (situation == Situation.TrainingBaseSelect)
			{
				if (IsUnable_SelectRentalHeroInCompose(hero))
				{
					result = Situation.Rental;
					break;
				}

				string msg;
				if (IsUnable_TrainingBaseSelect(hero, out msg))
				{
					result = situation;
					break;
				}
			}
			// 能力スキルアップ ベース選択
			else if (situation == Situation.JobChangeBaseSelect)
			{
				if (IsUnable_SelectRentalHeroInCompose(hero))
				{
					result = Situation.Rental;
					break;
				}

				string msg;
				if (IsUnable_JobChangeBaseSelect(hero, out msg))
				{
					result = situation;
					break;
				}

				// 進化マテリアルがあるかどうか
				{
					// Runs only after the job-change checks pass, so a table exists and job_level
					// is below its size. Missing items count as 0 owned, and one short material is
					// enough. Example: needing 3 and owning 2 blocks the hero. This branch has no
					// break, so later flags may still replace the result.
					SvItemData[] materials = BaseDataManager
						.GetSvHeroJobChangeData(hero.hero_id, hero.job_level + 1)
						.materials;

					bool flg = true;

					foreach (var material in materials)
					{
						int material_user_num = 0;
						SvItemData svitemdata = UserDataManager.GetItemData(material.category,material.id);
						if (svitemdata != null)
						{
							material_user_num = svitemdata.num; 
						}

						if (material_user_num < material.num)
						{
							flg = false;
							break;
						}
					}

					if (flg == false)
					{
						result = situation;
					}
				}
			}
			// 進化の素材選択
			else if (situation == Situation.EvolutionConsumeSelect)
			{
				// 選択済みなら判定は必要がない
				if (hero_icon.SelectedNum != 0)
					break;

				// Reached only for an unselected icon. A selected one has already ended the whole
				// scan through the break above, keeping whatever result was set before.
				if (IsUnable_SelectRentalHeroInCompose(hero))
				{
					result = Situation.Rental;
					break;
				}

				string msg;
				if (IsUnable_EvolutionConsumeSelect(hero, out msg))
				{
					result = situation;
					break;
				}
			}
			//強化の素材選択
			else if (situation == Situation.TrainingConsumeSelect)
			{
				// 選択済みなら判定は必要がない
				if (hero_icon.SelectedNum != 0)
					break;

				if (IsUnable_SelectRentalHeroInCompose(hero))
				{
					result = Situation.Rental;
					break;
				}

				string msg;
				if (IsUnable_TrainingConsumeSelect(hero, out msg))
				{
					result = situation;
					break;
				}
			}
			// ロックしているかどうか
			else if (situation == Situation.Locked)
			{
				if (IsUnable_SelectRentalHeroInCompose(hero))
				{
					result = Situation.Rental;
					break;
				}

				string msg;
				if (IsUnable_Locked(hero, out msg))
				{
					result = situation;
					break;
				}
			}
			else if (situation == Situation.SortieSelect)
			{
				// These flags block on their own, with no check against the hero.
				result = situation;
				break;
			}
			else if (situation == Situation.SortieSelectSameHero)
			{
				result = situation;
				break;
			}
			else if (situation == Situation.AnotherDeck)
			{
				result = situation;
				break;
			}
			else if (situation == Situation.AnotherDeckDefence)
			{
				result = situation;
				break;
			}
			else if (situation == Situation.GuildChainSortie)
			{
				result = situation;
				break;
			}
			else if (situation == Situation.GachaBoxLeftZero)
			{
				result = situation;
				break;
			}
			else if (situation == Situation.Rental)
			{
				result = situation;
				break;
			}
			else if (situation == Situation.GvgDeck)
			{
				result = situation;
				break;
			}
			else if (situation == Situation.GvgSortie)
			{
				result = situation;
				break;
			}
			else if (situation == Situation.BattleCondition)
			{
				result = situation;
				break;
			}
			else if (situation == Situation.HeroRest) // 武将休息
			{
				// 選択済みなら判定は必要がない
				if (hero_icon.SelectedNum != 0)
					break;

				if (IsUnable_SelectRentalHeroInCompose(hero))
				{
					result = Situation.Rental;
					break;
				}

				string msg;
				if (IsUnalbe_HeroRest(hero, out msg))
				{
					result = situation;
					break;
				}
			}
			else if (situation == Situation.SellHeroes) // 武将売却
			{
				// 選択済みなら判定は必要がない
				if (hero_icon.SelectedNum != 0)
					break;

				if (IsUnable_SelectRentalHeroInCompose(hero))
				{
					result = Situation.Rental;
					break;
				}

				string msg;
				if (IsUnalbe_SellHeroes(hero, out msg))
				{
					result = situation;
					break;
				}
			}
			else if (situation == Situation.ConquestDefense)
			{
				// Unlike the other unconditional flags this one has no break, so the scan goes on
				// and a later flag can replace the result.
				result = situation;
			}
		}
		return result;
	}


	/// <summary>
	/// Resets the alternator, takes the single reason from IsIconUnable and renders it.
	/// IsIconUnable discards the messages, so branches with a helper check run that helper again to
	/// get msg. If the repeat check passes, that branch leaves the icon untouched.
	/// </summary>
	public override void Apply()
	{
		// When target is not a HeroIcon, this returns before the alternator reset and before
		// enabled is touched.
		var hero_icon = target as HeroIcon;
		if (hero_icon == null)
			return;

		var hero = hero_icon.UserData;

		if (altenator != null){
			altenator.ResetTweenDefault();
		}

		var result = IsIconUnable(situation, hero_icon);

		// 強化素材を選択していない & 強化の素材がない
		if (result == Situation.ComposeNoMoreMaterial)
		{
			DisableButton();
			target.m_state_label.text = Localization.Get("ICON_NOMORE_MATERIAL");
		}
		// 進化ベース選択
		else if (result == Situation.EvolutionBaseSelect)
		{
			string msg;
			if (IsUnable_EvolutionBaseSelect(hero, out msg))
			{
				DisableButton();

				SvHeroRarityData heroRarityData = BaseDataManager.GetBaseData().heroRarityList[hero.rarity];
				// Below the level cap, the label alternates msg with a text holding the remaining
				// levels; for example, levelcap 60 and level 45 give 15. Otherwise msg is written
				// directly.
				if(hero.level < heroRarityData.levelcap){

                    SetAlternateTextMode(msg, "あと" + (heroRarityData.levelcap - hero.level) + "レベル");
				}else{
					target.m_state_label.text = msg;
				}
			}
		}
		// 強化ベース選択
		else if (result == Situation.TrainingBaseSelect)
		{
			string msg;
			if (IsUnable_TrainingBaseSelect(hero, out msg))
			{
				DisableButton();
				target.m_state_label.text = msg;
			}
		}
		// 能力スキルアップ ベース選択
		else if (result == Situation.JobChangeBaseSelect)
		{
			string msg;
			if (IsUnable_JobChangeBaseSelect(hero, out msg))
			{
				DisableButton();
				target.m_state_label.text = msg;
			}
			// マテリアルがないかどうか
			else
			{
				// Repeats the material test from IsIconUnable. Here a shortage only shows the
				// label and does not disable the button, while enough stock hides the label.
				SvItemData[] materials = BaseDataManager
					.GetSvHeroJobChangeData(hero.hero_id, hero.job_level + 1)
					.materials;

				bool flg = true;

				foreach (var material in materials)
				{
					int material_user_num = 0;
					SvItemData svitemdata = UserDataManager.GetItemData(material.category,material.id);
					if (svitemdata != null)
					{
						material_user_num = svitemdata.num; 
					}

					if (material_user_num < material.num)
					{
						flg = false;
						break;
					}
				}

				if (flg == false)
				{
					target.m_state_label.text = Localization.Get("JOB_CHANGE_LESS_MATERIAL");
					target.m_state_label.gameObject.SetActive(true);
				}
				else
				{
					target.m_state_label.gameObject.SetActive(false);
				}
			}
		}
		// 進化の素材選択
		else if (result == Situation.EvolutionConsumeSelect)
		{
			// 選択済みなら判定は必要がない
			if (hero_icon.SelectedNum == 0)
			{
				// IsIconUnable returns this only for an unselected icon, so this SelectedNum test
				// is a second guard that keeps a chosen material usable.
				string msg;
				if (IsUnable_EvolutionConsumeSelect(hero, out msg))
				{
					DisableButton();
					target.m_state_label.text = msg;
				}
			}
		}
		//強化の素材選択
		else if (result == Situation.TrainingConsumeSelect)
		{
			// 選択済みなら判定は必要がない
			if (hero_icon.SelectedNum == 0)
			{
				string msg;
				if (IsUnable_TrainingConsumeSelect(hero, out msg))
				{
					DisableButton();
					target.m_state_label.text = msg;
				}
			}
		}
		// ロックしているかどうか
		else if (result == Situation.Locked)
		{
			string msg;
			if (IsUnable_Locked(hero, out msg))
			{
				DisableButton();
				target.m_state_label.text = msg;
			}
		}
		else if (result == Situation.SortieSelect)
		{
			// Disables with a fixed message; no hero data is consulted.
			DisableButton();
			target.m_state_label.text = Localization.Get("NO_SELECT_SHIPS");
		}
		else if (result == Situation.SortieSelectSameHero)
		{
			DisableButton();
			target.m_state_label.text = Localization.Get("CANT_SET_SAME_HERO");
		}
		else if (result == Situation.AnotherDeck)
		{
			DisableButton();
			// The GetAnotherDeckIndex result is shifted by one for display, so index 0 is shown as
			// 1.
			target.m_state_label.text = string.Format(Localization.Get("SORTIE_SELECT_ICON_ANOTHER_DECK"),  HeroUtil.GetAnotherDeckIndex(GameDef.DECK_TYPE_QUEST, -1, hero_icon.UserData.user_hero_id) + 1);
		}
		else if (result == Situation.AnotherDeckDefence)
		{
			DisableButton();
			target.m_state_label.text = string.Format(Localization.Get("SORTIE_SELECT_ICON_ANOTHER_DECK"), HeroUtil.GetAnotherDeckIndex(GameDef.DECK_TYPE_GA_DEFENCE, -1, hero_icon.UserData.user_hero_id) + 1);
		}
		else if (result == Situation.GuildChainSortie)
		{
			DisableButton();
			target.m_state_label.text = Localization.Get("HERO_ICON_ALREADY_SORTIE");
		}
		else if (result == Situation.GachaBoxLeftZero)
		{
			// Uses DisableColor rather than DisableButton, and switches the label on explicitly.
			DisableColor();
			target.m_state_label.text = Localization.Get("GACHA_BOX_LEFT_ZERO");
			target.m_state_label.gameObject.SetActive(true);
		}
		else if (result == Situation.Rental)
		{
			// Reached both from an explicit Rental flag and from any rental pre-check in
			// IsIconUnable.
			DisableButton();
			target.m_state_label.text = Localization.Get("RENTAL_UNABLE_SELECT_HERO_SUMMARY");
			target.m_state_label.gameObject.SetActive(true);
		}
		else if (result == Situation.GvgDeck)
		{
			DisableButton();
			target.m_state_label.text = Localization.Get("HERO_ICON_GVG_ON_DEFENSE");
		}
		else if (result == Situation.GvgSortie)
		{
			DisableButton();
			target.m_state_label.text = Localization.Get("HERO_ICON_ALREADY_SORTIE");
		}
		else if (result == Situation.BattleCondition)
		{
			DisableButton();
			target.m_state_label.text = Localization.Get("HERO_ICON_BATTLE_CONDITION_NOT_CLEAR");
		}
		else if (result == Situation.HeroRest) // 武将休息
		{
			// 選択済みなら判定は必要がない
			if (hero_icon.SelectedNum == 0)
			{
				string msg;
				if (IsUnalbe_HeroRest(hero, out msg))
				{
					DisableButton();
					target.m_state_label.text = msg;
				}
			}
		}
		else if (result == Situation.SellHeroes) // 武将売却
		{
			// 選択済みなら判定は必要がない
			if (hero_icon.SelectedNum == 0)
			{
				string msg;
				if (IsUnalbe_SellHeroes(hero, out msg))
				{
					DisableButton();
					target.m_state_label.text = msg;
				}
			}
		}
		else if (result == Situation.ConquestDefense)
		{
			DisableButton();
			target.m_state_label.text = Localization.Get("CONQUEST_IN_DEFENSE_SETTINGS_TEXT");
		}

		// The component stays enabled whenever a reason was found, even if that branch's own
		// recheck then passed.
		enabled = (result != Situation.None);
	}
}
