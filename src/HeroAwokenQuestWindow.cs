/*
 * Shows a hero's awakening quests in a window: the required level, the gem reward, and one cell
 * per quest after an intro drama cell. AwaokenQuestData creates the prefab, opens it, and calls
 * Setup, which fills the title, need-level label, reward and quest list for the hero id. All four
 * steps look up the hero's personal data through BaseDataManager. Only one instance is kept: a
 * later Awake destroys its own window while instance is set, and closing always destroys the
 * window.
 */
using UnityEngine;

public class HeroAwokenQuestWindow : WindowContentBase
{
	[SerializeField]
	private UILabel m_need_level_label = null;
	[SerializeField]
	private UICustomLabel m_reward_label = null;
	[SerializeField]
	private UIGrid m_quest_list_grid = null;
	[SerializeField]
	private GameObject m_cell_prefab = null;

	public static HeroAwokenQuestWindow Instance{ get{ return instance; } }
	private static HeroAwokenQuestWindow instance;

	protected override void Awake()
	{
		base.Awake();
		// The first window to wake becomes the static instance; any other one destroys itself.
		if (HeroAwokenQuestWindow.instance == null)
		{
			HeroAwokenQuestWindow.instance = this;
		}
		else
		{
			this.DestroyWindow();
		}
	}
	
	protected override void OnClosed()
	{
		base.OnClosed();
		this.DestroyWindow();
	}

	public static HeroAwokenQuestWindow AwaokenQuestData(int hero_id)
	{
		HeroAwokenQuestWindow window = Create<HeroAwokenQuestWindow> ("Assets/Resources/Prefabs/Interfaces/Sim/sim_hero_quest_window.prefab");
		// Opened before Setup, so the content is filled while the window is already open.
		window.Open ();
		window.Setup (hero_id);
		return window;
	}

	public void Setup(int hero_id)
	{
		this.SetTitle(hero_id);
		this.SetNeedLevel (hero_id);
		this.SetReward (hero_id);
		this.SetQuestList (hero_id);
	}

	private void SetTitle(int hero_id)
	{
		string title = Localization.Get ("AWOKEN_QUEST_DIALOG_TITLE");
		base.SetTitle(string.Format(title, HeroUtil.GetName(hero_id)));
	}

	private void SetNeedLevel(int hero_id)
	{
		string title = Localization.Get ("AWOKEN_QUEST_DIALOG_NEED_LEVEL");
		SvHeroData hdata = BaseDataManager.GetBaseData().heroList[hero_id];
		HeroPersonalData hpdata = BaseDataManager.GetHeroPersonalData (hdata.personal_id);
		this.m_need_level_label.text = string.Format (title, hpdata.m_personal_data.awaken_level);
		
		int max_level = 0;
		// Several owned copies can share a hero id, so the highest level among them is used.
		foreach (SvUserHeroData user_data in UserDataManager.Heroes.Values)
		{
			if (user_data.hero_id == hero_id && max_level < user_data.level)
			{
				max_level = user_data.level;
			}
		}

		// For example, copies at levels 30 and 45 with awaken_level 40 give max_level 45, so the
		// effect color is red; with no owned copy, max_level stays 0.
		if (max_level >= hpdata.m_personal_data.awaken_level)
		{
			this.m_need_level_label.effectColor = Color.red;
		}
		else
		{
			this.m_need_level_label.effectColor = Color.black;
		}

	}

	private void SetQuestList(int hero_id)
	{
		// Created before the quest cells, so the drama cell is the first child of the grid.
		HeroAwokenQuestWindowCell drama_cell = this.CreateCell ();
		SvHeroData hdata = BaseDataManager.GetBaseData ().heroList [hero_id];
		HeroPersonalData hpdata = BaseDataManager.GetHeroPersonalData(hdata.personal_id);
		bool is_drama_played = false;
		int quest_num = hpdata.m_awakening_quests.Count-1;
		// Quests are added from the last index to the first, so the grid lists them in reverse
		// data order.
		for (int i = quest_num; i >= 0 ; i--) {
			HeroAwokenQuestWindowCell cell = this.CreateCell ();
			cell.SetupQuest(hpdata.m_awakening_quests[i]);
			// Once any awakening quest appears in the player's quest data, the intro drama is
			// shown as cleared.
			if (!is_drama_played &&
			    UserDataManager.Quests.ContainsKey(hpdata.m_awakening_quests[i].id))
			{
				is_drama_played = true;
			}
		}
		drama_cell.SetupDrama (is_drama_played);
		// Asks the grid to lay out the new children on its next update, not immediately.
		this.m_quest_list_grid.repositionNow = true;
	}

	private HeroAwokenQuestWindowCell CreateCell()
	{
        GameObject cell = SceneManager.Instantiate(this.m_cell_prefab) as GameObject;
		cell.transform.parent = this.m_quest_list_grid.transform;
		cell.transform.localScale = Vector3.one;
		return cell.GetComponent<HeroAwokenQuestWindowCell>();
	}

	private void SetReward(int hero_id)
	{
		SvHeroData hdata = BaseDataManager.GetBaseData().heroList[hero_id];
		HeroPersonalData hpdata = BaseDataManager.GetHeroPersonalData(hdata.personal_id);
		string str = Localization.Get("AWOKEN_QUEST_DIALOG_REWARD_GEM");
		// The reward shown is the win_gem of the first awakening quest only.
		int reward_num = hpdata.m_awakening_quests[0].win_gem;
		this.m_reward_label.SetTagText(string.Format(str, SimFunc.GetResourcesStr(reward_num)));
	}
}
