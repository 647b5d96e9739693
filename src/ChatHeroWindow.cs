/*
 * Opens a hero status dialog by one of two routes: from raw hero values, building a user hero
 * record, or from one of the player's heroes looked up by id. Both routes set the hero and a title
 * made from unit type and hero name, then open the window. Closing the window destroys it.
 */
using UnityEngine;

// ヒーローステータスウィンドウ
public class ChatHeroWindow : SimpleHeroInfoWindow
{
	protected override void Awake()
	{
		base.Awake();
		m_open_default = true;
	}

	public static ChatHeroWindow CreateAndOpen( int hero_id, int hero_rarity, int hero_lv, int evo_num, bool awoken, int job_level = 0, bool is_crew_visible = true)
	{
		ChatHeroWindow window = Create<ChatHeroWindow>("Assets/Resources/Prefabs/Interfaces/Sim/chat_hero_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);

		// hero_rarity indexes heroRarityList directly, so it must be a valid index there. The
		// init_slot_num of that rarity is passed as the evolution count.
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[hero_rarity];
		int evo_count = rarity_data.init_slot_num;

		SvUserHeroData user_hero = HeroUtil.Convert2UserData(hero_id, hero_lv, hero_rarity, evo_num, evo_count, awoken, job_level);
		// On this route the exp bonus and crew count are passed as 0, unlike the owned-hero route.
		window.SetHero(user_hero, awoken, HeroUtil.GetEventEffectValue_ItemDrop(hero_id), 0, 0, is_crew_visible);

		string hero_name = HeroUtil.GetName(hero_id);
		string title_format = Localization.Get("SCOUT_INFO_WINDOW_TITLE_HERO");
        string unit_type = HeroUtil.GetUnitTypeName(hero_id, job_level);
		window.SetTitle(string.Format(title_format, unit_type, hero_name));

		window.Open();
		return window; 
	}

	public static ChatHeroWindow CreateAndOpen(long user_hero_id, bool is_crew_visible = true )
	{
		ChatHeroWindow window = Create<ChatHeroWindow>("Assets/Resources/Prefabs/Interfaces/Sim/chat_hero_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		// An id that is not among the player's heroes still opens the window, with no hero and no
		// title set.
		if (UserDataManager.Heroes.ContainsKey(user_hero_id))
		{
			SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];
			window.SetHero(user_hero, HeroUtil.IsAwoken(user_hero.hero_id), HeroUtil.GetEventEffectValue_ItemDrop(user_hero.hero_id), HeroUtil.GetEventEffectValue_Exp(user_hero.hero_id), HeroUtil.GetCrewNum(user_hero.user_hero_id), is_crew_visible);

			string hero_name = HeroUtil.GetName(user_hero.hero_id);
			string title_format = Localization.Get("SCOUT_INFO_WINDOW_TITLE_HERO");
            string unit_type = HeroUtil.GetUnitTypeName(user_hero.hero_id, user_hero.job_level);
			window.SetTitle(string.Format(title_format, unit_type, hero_name));
		}

		window.Open();
		return window;
	}

	public override void Open()
	{
		base.Open();
	}

	public override void DestroyWindow()
	{
		//ここでは解放しない
		base.DestroyWindow();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}
}
