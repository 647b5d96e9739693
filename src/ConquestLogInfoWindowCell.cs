/*
 * Fills one row of the conquest log detail window with a base id, its defending heroes and a win
 * or lose mark. For an attack entry the base's is_destroyed value is the result. For a defence
 * deck the result comes from whether its base id is in the destroyed list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConquestLogInfoWindowCell : MonoBehaviour
{
	private const string SPRITE_NAME_WIN = "log_win_tex";
	private const string SPRITE_NAME_LOSE = "log_lose_tex";

	[SerializeField]
	private UILabel m_index;
	[SerializeField]
	private List<HeroIcon> m_heroicon_list;
	[SerializeField]
	private UISprite m_achievement_sprite;
	[SerializeField]
	private UILabel m_achievement_text;
	[SerializeField]
	private Color m_win_color;
	[SerializeField]
	private Color m_lose_color;

	SvConquestBattleAttackLog m_log_attack;
	SvConquestBattleDefenceLog m_log_defence;

	CONQUEST_LOG_TYPE m_log_type;

	//無いが呼ばれているので！
	public void Open()
	{

	}

	public void Awake()
	{

	}

	public void OnDestroy()
	{
	}

	public void SetData(SvConquestBattleAttackLogEnemyBaseInfo info)
	{
		m_log_type = CONQUEST_LOG_TYPE.ATTACK;
		if( info != null)
		{
			m_index.text = info.base_id.ToString();
			SetHeroIcon(info.defense_soldiers);
			// is_destroyed is passed on unchanged, so a value of 1 shows the win display.
			SetAchievement(info.is_destroyed);
		}
	}

	public void SetData(SvConquestBattleDefenceLogMyDeck deck, int[] destroyed_base_ids)
	{
		m_log_type = CONQUEST_LOG_TYPE.DEFENCE;
		if( deck != null)
		{
			m_index.text = deck.base_id.ToString();
			// Example: base 3 with destroyed ids [2,3] sets guard_flag to 0 and shows lose; a base
			// that isn't listed keeps 1 and shows win.
			int guard_flag = 1;
			for(int i = 0;i < destroyed_base_ids.Length;i++)
			{
				if(deck.base_id == destroyed_base_ids[i])
				{
					guard_flag = 0;
					break;
				}
			}
			SetHeroIcon(deck.defense_soldiers);
			SetAchievement(guard_flag);
		}
	}

	private void SetHeroIcon(SvUserHeroData[] hero_datas)
	{
		for(int i = 0;i < m_heroicon_list.Count;i++)
		{
			var icon = m_heroicon_list[i];

			SvUserHeroData hero_data = null;
			bool is_awoke = false;
			// A slot past the end of hero_datas gets null. With 5 icons and 3 heroes, icons 3 and
			// 4 are set with null.
			if ( hero_datas.Length > i )
			{
				hero_data = hero_datas[i];
			}
			if ( hero_data != null )
			{
				is_awoke = HeroUtil.IsAwoken((HeroAwakeningTypeDef)hero_data.awakening_type);
			}
			icon.SetHero(hero_data, is_awoke, 0, 0f, 0f, false);
			// The collider is enabled on every icon, empty slots included.
			icon.GetComponent<BoxCollider>().enabled = true;
		}
	}

	private void SetAchievement(int result)
	{
		// Only 1 counts as a win; any other value shows the lose text, color and sprite.
		if (result == 1)
		{
			m_achievement_text.text = Localization.Get("LOG_CELL_WIN");
			m_achievement_text.gradientBottom = m_win_color;
			m_achievement_sprite.spriteName = SPRITE_NAME_WIN;
		}
		else
		{
			m_achievement_text.text = Localization.Get("LOG_CELL_LOSE");
			m_achievement_text.gradientBottom = m_lose_color;
			m_achievement_sprite.spriteName = SPRITE_NAME_LOSE;
		}
	}
}
