/*
 * Shows the skills ready for a conquest battle in a scrollable dialog and lets the player toggle
 * them, editing the battle start data's selected-id list in place. CreateAndOpen stores the skill
 * arrays and that list in static fields, builds the window, raises its panels above the window's
 * own depth, opens it and sets the title. Unity then calls Start, which loads the cell prefab and
 * builds one cell per active skill. This window keeps no cap: every toggle clears the at-maximum
 * flag on all cells.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ConquestBattlesReadySkillsWindow : WindowContentBase
{
	[SerializeField]
	private UIScrollBar scrollBar;
	[SerializeField]
	private UIGrid uiGrid;
	[SerializeField]
	private UIScrollView scrollView;

	private GameObject m_cell;
	private static SvReadyConquestSkill[] passiveSkillList;
	private static SvReadyConquestSkill[] activeSkillList;
	private static List<int> selectedSkillIdList;
	private static int basePanelDepth;

	public static void CreateAndOpen(
		SvReadyConquestSkill[] readyPassiveSkillList,
		SvReadyConquestSkill[] readyActiveSkillList)
	{
		// Holds a reference to the list inside GameWork.s_btl_start_data, so picks made here
		// change that data directly.
		selectedSkillIdList = GameWork.s_btl_start_data.selectedSkillIdList;
		passiveSkillList = readyPassiveSkillList;
		activeSkillList = readyActiveSkillList;
		var r = Create<ConquestBattlesReadySkillsWindow>(
			"Assets/Resources/Prefabs/Interfaces/ConquestBattles/conquest_battles_select_ready_skills_window.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center,
			null);
		// Read after Create so the value comes from the prefab's own panel; Set then lifts the
		// window to base+1 and the scroll list to base+2.
		basePanelDepth = r.m_window.GetComponent<UIPanel>().depth;
		r.Set();
		r.Open();
		r.SetTitle(Localization.Get("CONQUEST_SKILL_TITLE_CAPTION_TEXT"));
	}
	
	void Start ()
	{
		Load (delegate() {
			Display ();
		});
	}
	
	protected void Set ()
	{
		UIPanel myPanel = m_window.GetComponent<UIPanel> ();
		myPanel.depth = basePanelDepth + 1;
		UIPanel servisPanel = scrollView.GetComponent<UIPanel> ();
		servisPanel.depth = basePanelDepth + 2;
	}
	
	private void Load (Action onComplete)
	{
		m_cell = ResourceLoader.Load(
			"Assets/Resources/Prefabs/Interfaces/ConquestBattles/conquest_skill_cell.prefab"
		) as GameObject;
		onComplete ();
	}

	private void Display()
	{
		int index = 0;
		for( int i = 0; i < activeSkillList.Length; i++ )
		{
			SvReadyConquestSkill skill = activeSkillList[i];

			GameObject self = SceneManager.Instantiate(m_cell) as GameObject;
			AddChild( self.transform );

			Vector3 vec = self.transform.localPosition;
			self.transform.localPosition = new Vector3( vec.x, vec.y - uiGrid.cellHeight * index, vec.z );

			var skillCell = self.GetComponent<ConquestSkillCell>();
			skillCell.SetNumberOfAvailableSkills(skill.enable_count_left);
			// A skill with no uses left (enable_count_left of 0 or less) becomes UnAvailable,
			// which turns it gray and makes the cell ignore its clicks.
			skillCell.SetType(
				skill.enable_count_left > 0? 
					ConquestSkillCell.CELL_TYPE.Normal:
					ConquestSkillCell.CELL_TYPE.UnAvailable);
			
			// SetType runs first so that, for an UnAvailable skill already in the list,
			// SetToAlreadySelected keeps the gray color instead of turning it yellow.
			for (int j = 0; j < selectedSkillIdList.Count; ++j)
			{
				if (skill.skill_id == selectedSkillIdList[j])
				{
					skillCell.SetToAlreadySelected();
					break;
				}
			}
			
			skillCell.SetSkillCellInformation(
				activeSkillList[i].skill_id,
				activeSkillList[i].skill_name_id,
				activeSkillList[i].skill_description_id,
				(bool increasing, int skillId) => {
					if( increasing )
					{
						SeManager.PlaySelect();
						selectedSkillIdList.Add(skillId);
					}
					else
					{
						SeManager.PlayCancel();
						selectedSkillIdList.Remove(skillId);
					}
					// The cell does not recolor itself on click, so clearing the flag on each cell
					// is what runs its color update.
					ChangeCellInformation();
				}
			);

			var dragScrollView = skillCell.GetCellBackgroundObject().GetComponent<UIDragScrollView>();
			dragScrollView.scrollView = scrollView;
			index++;
		}

		scrollView.ResetPosition();
	}

	private void ChangeCellInformation()
	{
		ConquestSkillCell[] cellList = uiGrid.GetComponentsInChildren<ConquestSkillCell>();
		for (int i = 0; i < cellList.Length; i++)
		{
			// Always false, so no cell in this window is ever blocked by a cap.
			cellList[i].SetIsMaximumSelectedFlag(false);
		}
	}

	public override void DestroyWindow ()
	{
		base.DestroyWindow ();
	}

	protected override void OnClosed ()
	{
		base.OnClosed ();
		DestroyWindow ();
	}

	private void AddChild( Transform child )
	{
		uiGrid.AddChild( child );
		child.localPosition = Vector3.zero;
		child.localScale = Vector3.one;
		child.localRotation = Quaternion.identity;
	}
	
	private void RemoveChild( Transform child )
	{
		if( !uiGrid )
			return;
		
		uiGrid.RemoveChild( child );
		GameObject.Destroy( child.gameObject );
	}
	
	private void RemoveChildAll()
	{
		if( !uiGrid )
			return;
		
		foreach( Transform child in uiGrid.GetChildList() )
		{
			RemoveChild( child );
		}
	}

	private void ResetPostion()
	{
		SpringPanel spring = scrollView.GetComponent<SpringPanel>();
		if( spring != null )
		{
			spring.enabled = false;
		}
		scrollView.ResetPosition();
		scrollView.UpdateScrollbars();
	}

	private void SetRepositionNow()
	{
		uiGrid.repositionNow = true;
	}

	public override void Open()
	{
		// Called from CreateAndOpen before Start, so the grid is emptied before Display adds
		// cells.
		RemoveChildAll();
		ResetPostion();
		base.Open();
		return;
	}
}
