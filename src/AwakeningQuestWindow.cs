/*
 * Builds and shows a scrolling list of the user's heroes that have an awakening step to show.
 * Start calls Load, which loads the cell prefab and builds awakeningQuestCellDatas from the user's
 * heroes. Display then instantiates one AwakeningQuestCell per entry, or shows the empty-state
 * object when there are none. At most one entry is kept per personal id. Each cell receives
 * OnClosed as its action, so finishing a drama destroys this window.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 覚醒クエスト
/// </summary>
public class AwakeningQuestWindow : WindowContentBase
{
    [SerializeField]　private UIScrollBar scrollBar;
    [SerializeField]　private UIGrid uiGrid;
    [SerializeField]　private UIScrollView scrollView;
    [SerializeField]　private GameObject explanationForEmptyGameeObject;
    private GameObject awakeningQuestCellPrefab;
    private List<AwakeningQuestCellData> awakeningQuestCellDatas;
    
    /// <summary>
    /// Per-row data handed to AwakeningQuestCell. dramaName is filled only for the two drama types,
    /// and quest_data only for the quest type.
    /// </summary>
    public class AwakeningQuestCellData
    {
        public long userHeroId;
        public int heroId;
        public int personalId;
        public HeroAwakeningTypeDef awakeningType;
        public string dramaName;
        public SvQuestData quest_data;
    }

	public static void CreateAndOpen()
	{
		AwakeningQuestWindow window = Create<AwakeningQuestWindow>(
			"Assets/Resources/Prefabs/Interfaces/Sim/awakening_quest_window.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center
		);
		// Open runs here, before the new window's Start. RemoveChildAll in Open therefore clears
		// the grid before Display adds any cells.
		window.Open();
		window.SetTitle(Localization.Get("AWAKENING_QUEST_WINDOW_TITLE_TEXT"));
	}

	private void Start()
	{
		Load(Display);
	}

	private void Load(System.Action onComplete)
	{
		awakeningQuestCellPrefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/awakening_quest_cell.prefab") as GameObject;
		CreateAwakeningQuestCellData();
		onComplete();
	}

	private void CreateAwakeningQuestCellData()
	{
		awakeningQuestCellDatas = new List<AwakeningQuestCellData>();
		ReadonlyDictionary<SvUserHeroData> userHeroDatas = UserDataManager.Heroes;
		foreach (SvUserHeroData heroData in userHeroDatas.Values)
		{
			AwakeningQuestCellData data = new AwakeningQuestCellData();
			bool shouldAddData = false;
            // The raw value is cast to the enum. Values outside the three handled cases fall
            // through the switch and are dropped at the shouldAddData check.
            HeroAwakeningTypeDef awakeningType = (HeroAwakeningTypeDef)heroData.awakening_type;
			HeroPersonalData personaldata = BaseDataManager.GetHeroPersonalData(heroData.personal_id);
	        switch (awakeningType)
	        {
		        case HeroAwakeningTypeDef.Unrecognize:
			        shouldAddData = DoesNotExistSoFar(heroData.personal_id);
			        if (!shouldAddData) continue;
			        data.dramaName = personaldata.m_personal_data.encount_drama;
			        break;
		        case HeroAwakeningTypeDef.Normal:
			        SvHeroData svHeroData = BaseDataManager.GetBaseData().heroList[heroData.hero_id];
			        SvHeroRarityData svHeroRarityData = BaseDataManager.GetBaseData().heroRarityList[heroData.rarity];
			        // A Normal hero is listed only once its level reaches the personal
			        // awaken_level. A hero below that level is skipped, so a later hero with the
			        // same personal id can still take the slot.
			        shouldAddData = DoesNotExistSoFar(heroData.personal_id) && heroData.level >= personaldata.m_personal_data.awaken_level;
			        if (!shouldAddData) continue;
			        data.dramaName = personaldata.m_personal_data.awaken_drama;
			        break;
		        case HeroAwakeningTypeDef.AwakeningQuest:
			        shouldAddData = DoesNotExistSoFar(heroData.personal_id);
			        if (!shouldAddData) continue;
			        int questCount = personaldata.m_awakening_quests.Count - 1;
			        // The scan runs from the last quest down and overwrites on each hit, so the
			        // lowest-index quest the user has is kept. For example, if the user has the
			        // quests at indices 1 and 2, index 1 wins. If none match, quest_data stays
			        // null but the entry is still added.
			        for (int i = questCount; i >= 0; i--)
			        {
				        if (UserDataManager.Quests.ContainsKey(personaldata.m_awakening_quests[i].id))
				        {
					        data.quest_data = personaldata.m_awakening_quests[i];
				        }
			        }
			        break;
	        }
			// shouldAddData is still false here only for types the switch does not handle.
			if (!shouldAddData) continue;
			data.userHeroId = heroData.user_hero_id;
			data.heroId = heroData.hero_id;
			data.personalId = heroData.personal_id;
			data.awakeningType = (HeroAwakeningTypeDef) heroData.awakening_type;
			awakeningQuestCellDatas.Add(data);
		}
	}

	private bool DoesNotExistSoFar(int personalId)
	{
		// A linear scan over the entries built so far, so the first hero seen for a personal id
		// wins.
		for (int i = 0; i < awakeningQuestCellDatas.Count; i++)
		{
			if (awakeningQuestCellDatas[i].personalId == personalId)	return false;
		}
		return true;
	}
	
	private void Display()
	{
		if (awakeningQuestCellDatas.Count == 0)
		{
			explanationForEmptyGameeObject.SetActive(true);
			return;
		}
		int count = 0;
		for (int i = 0; i < awakeningQuestCellDatas.Count; i++)
		{
			GameObject awakeningQuestCell = SceneManager.Instantiate(awakeningQuestCellPrefab) as GameObject;
			AddChild(awakeningQuestCell.transform);
			Vector3 position = awakeningQuestCell.transform.localPosition;
			// AddChild has just zeroed the local position, so each row sits one cellHeight below
			// the one before. For example, with cellHeight 100 the third row (count 2) lands at y
			// = -200.
			awakeningQuestCell.transform.localPosition = new Vector3(position.x, position.y - uiGrid.cellHeight * count, position.z);
			AwakeningQuestCell awakeningQuestCellComponent = awakeningQuestCell.GetComponent<AwakeningQuestCell>();
			awakeningQuestCellComponent.SetSAwakeningQuestCellInformation(awakeningQuestCellDatas[i], OnClosed);
			count++;
		}
	}
	
	private void RemoveChild(Transform child)
	{
		// Unity's bool conversion is false for a destroyed grid as well as for a null one.
		if (uiGrid == false) return;

		uiGrid.RemoveChild(child);
		Destroy(child.gameObject);
	}
	
	private void AddChild(Transform child)
	{
		uiGrid.AddChild(child);
		// These are reset after parenting so the prefab's own transform does not offset the row.
		child.localPosition = Vector3.zero;
		child.localScale = Vector3.one;
		child.localRotation = Quaternion.identity;
	}
	
	private void RemoveChildAll()
	{
		if (uiGrid == false) return;
		foreach (var c in uiGrid.GetChildList())
		{
			RemoveChild(c);
		}
	}

    protected override void OnClosed()
    {
	    base.OnClosed();
        // Cells also call this as their action, so a finished drama closes and destroys the
        // window.
        DestroyWindow();
    }
    
    public override void Open()
    {
        RemoveChildAll();
        base.Open();
    }
}
