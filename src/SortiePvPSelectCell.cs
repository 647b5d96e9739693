/*
 * Shows one selectable opponent row. Set replaces the leader hero icon, fills the name, rank,
 * power and point labels, and resets gold and food to 0. CalcMaxReource, called afterwards for PvP
 * only, overwrites gold and food with the fleet's plunder totals, and Select shows or hides the
 * highlight frame.
 */
using UnityEngine;

public class SortiePvPSelectCell : MonoBehaviour {
	public Transform m_icon_node;
	public GameObject m_selected_frame;
	public UILabel m_name;
	public UILabel m_rank;
	public UILabel m_power;
	public UILabel m_point;
    public UILabel m_win_rank_point;
    public UILabel m_lose_rank_point;
    public UILabel m_win_deco_point;
    public UILabel m_lose_deco_point;
    public UILabel m_gold;
    public UILabel m_food;
	
	public UIEventListener m_button;
    public UISprite m_deco_icon;
    public UISprite honorSpriteImage;

	public void Set(SvPvPLeaderData leader, string user_name, string power, string point, SvPvPPointData points, bool is_pvp) {
        // Old icons are destroyed first, so repeated Set calls do not stack icons. Unity delays
        // Destroy until the end of the frame, which keeps childCount stable while the loop runs.
        if (m_icon_node.childCount > 0)
        {
            for (int i = 0; i < m_icon_node.childCount; ++i)
            {
                Destroy(m_icon_node.GetChild(i).gameObject);
            }
        }
		HeroIcon hero = HeroIcon.Create();
		SvUserHeroData user_hero = HeroUtil.Convert2UserData(leader.hero_id, leader.hero_level, leader.hero_rarity, 0, 0, HeroUtil.IsAwoken((HeroAwakeningTypeDef)leader.hero_awakening), leader.hero_job_level);

		hero.SetHero (user_hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)leader.hero_awakening));

		Transform tr = hero.transform;
		tr.parent = m_icon_node;
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one * 0.7f;

		m_name.text = user_name;
		// A rank of 0 or below shows the out-of-rank text instead of a number.
		m_rank.text = (leader.rank > 0) ? string.Format( Localization.Get( "LEAGUE_RANK" ), leader.rank) : Localization.Get("LEAGUE_RANK_OUT");
        m_power.text = power;
        m_point.text = point;

        m_win_rank_point.text  = points.win_my_rank_point.ToString();
        m_lose_rank_point.text = points.lose_my_rank_point.ToString();
        m_win_deco_point.text  = points.win_my_deco_point.ToString();
        m_lose_deco_point.text = points.lose_my_deco_point.ToString();
            
        // Both show 0 until CalcMaxReource replaces them.
        m_gold.text = SimFunc.GetResourcesStr(0);
        m_food.text = SimFunc.GetResourcesStr(0);

        m_deco_icon.spriteName = is_pvp? "icon_decoration_point" : "icon_decoration_point_arena";
    }

	public void Select(bool sel) {
		m_selected_frame.SetActive (sel);
	}

    /// <summary>
    /// 協力艦隊奪われリソースを計算
    /// </summary>
    /// <param name="ships"></param>
    public void CalcMaxReource(SvShipAllData[] ships)
    {
        int gold = 0;
        int food = 0;

        // Sums plunder over every ship. For example, ships with plunder gold of 100 and 250 show
        // 350.
        for (int i = 0; i < ships.Length; i++)
        {
            gold += ships[i].plunder_gold;
            food += ships[i].plunder_food;
        }
        m_gold.text = SimFunc.GetResourcesStr(gold);
        m_food.text = SimFunc.GetResourcesStr(food);
    }
}
