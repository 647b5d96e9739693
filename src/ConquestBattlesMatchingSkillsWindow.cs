/*
 * Shows the player's conquest skills in a scrollable dialog and lets them toggle which ones to
 * take, up to a cap, writing the picks straight into a list the caller owns. CreateAndOpen stores
 * its inputs in static fields, builds the window from its prefab, then calls Set and Open. Unity
 * later calls Start, which loads the cell prefab and runs Display to build one ConquestSkillCell
 * per skill. Each cell's click callback adds or removes its id in the shared list, refreshes the
 * count label and applies the at-maximum flag to every cell again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ConquestBattlesMatchingSkillsWindow : WindowContentBase
{
	[SerializeField]
	private UIScrollBar scrollBar;
	[SerializeField]
	private UIGrid uiGrid;
	[SerializeField]
	private UIScrollView scrollView;

	private GameObject m_cell;
	/// <summary>
	/// Static, so CreateAndOpen can fill it before the instance exists and Display can read it
	/// later; opening another window replaces it.
	/// </summary>
	private static SvConquestUserSkillInfo[] skill_list;

	[SerializeField]
	private UILabel numberOfSelectingSkillsLabel;
	private int maximumSelectingSkills;

	/// <summary>
	/// This is the same List object the caller passed in, so adds and removes made here are seen by
	/// the caller without copying anything back.
	/// </summary>
	private static List<int> selectedSkillIdList;
	private static int basePanelDepth;

	public static void CreateAndOpen(
		SvConquestUserSkillInfo[] userSkillData,
		List<int> skillIdList,
		int maximumEnableSkillCount,
		int depth)
	{
		// The list and the depth must both be stored before Set runs, because Set reads both for
		// the label and the panel depths.
		selectedSkillIdList = skillIdList;
		var p = Create<ConquestBattlesMatchingSkillsWindow>(
			"Assets/Resources/Prefabs/Interfaces/ConquestBattles/conquest_battles_select_maching_skills_window.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center,
			null);
		skill_list = userSkillData;
		basePanelDepth = depth;
		p.Set(maximumEnableSkillCount);
		p.Open();
	}

	void Start ()
	{
		Load (delegate() {
			Display ();
		});
	}

	protected void Set (int maximumEnableSkillCount)
	{
		UIPanel myPanel = m_window.GetComponent<UIPanel> ();
		// The window panel sits two above the caller's depth and the scroll list three above, so
		// the list draws over its frame; a base of 10 gives 12 and 13.
		myPanel.depth = basePanelDepth + 2;
		UIPanel servisPanel = scrollView.GetComponent<UIPanel> ();
		servisPanel.depth = basePanelDepth + 3;

		maximumSelectingSkills = maximumEnableSkillCount;
		numberOfSelectingSkillsLabel.text = string.Format("{0}/{1}",
			selectedSkillIdList.Count,
			maximumSelectingSkills);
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
		for( int i = 0; i < skill_list.Length; i++ )
		{
			GameObject self = SceneManager.Instantiate(m_cell) as GameObject;
			AddChild( self.transform );

			Vector3 vec = self.transform.localPosition;
			// AddChild has just set the local position to zero, so each cell lands at y =
			// -cellHeight * index, e.g. -260 for the third cell with a cell height of 130.
			self.transform.localPosition = new Vector3( vec.x, vec.y - uiGrid.cellHeight * index, vec.z );

			var skillCell = self.GetComponent<ConquestSkillCell>();
			skillCell.SetType(ConquestSkillCell.CELL_TYPE.Normal);

			// Cells whose id is already in the list start highlighted, so earlier picks are kept
			// when the window is opened again.
			for (int j = 0; j < selectedSkillIdList.Count; ++j)
			{
				if (skill_list[i].skill_id == selectedSkillIdList[j])
				{
					skillCell.SetToAlreadySelected();
					break;
				}
			}

			skillCell.SetSkillCellInformation(
				skill_list[i].skill_id,
				skill_list[i].skill_name_id,
				skill_list[i].skill_description_id,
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
					numberOfSelectingSkillsLabel.text = string.Format("{0}/{1}",
						selectedSkillIdList.Count,
						maximumSelectingSkills);
					SetIsMaximumSelectedFlag();
				}
			);

			var dragScrollView = skillCell.GetCellBackgroundObject().GetComponent<UIDragScrollView>();
			dragScrollView.scrollView = scrollView;
			index++;
		}
		// Applied once after all cells exist, so a list that already holds the maximum locks the
		// remaining cells from the start.
		SetIsMaximumSelectedFlag();
		ResetPostion();
		SetRepositionNow();
	}

	private void SetIsMaximumSelectedFlag()
	{
		ConquestSkillCell[] cellList = uiGrid.GetComponentsInChildren<ConquestSkillCell>();
		for (int i = 0; i < cellList.Length; i++)
		{
			// At or above the cap every cell is flagged: with a cap of 3 and 3 picks, unpicked
			// cells turn gray and ignore clicks, while picked cells stay yellow and can still be
			// cleared.
			cellList[i].SetIsMaximumSelectedFlag(selectedSkillIdList.Count >= maximumSelectingSkills);
		}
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

	private int GetChildCount()
	{
		return uiGrid.transform.childCount;
	}
	
	private void SetCustomSort( BetterList<Transform>.CompareFunc func )
	{
		uiGrid.sorting = UIGrid.Sorting.Custom;
		uiGrid.onCustomSort = func;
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

	private void SetScrollBarValue( float val )
	{
		scrollBar.value = val;
	}

	private void SetScrollBarEnable( bool enable )
	{
		scrollBar.gameObject.SetActive( enable );
	}
	
	private void SetDisableDragIfFits( bool is_enable )
	{
		scrollView.disableDragIfFits = is_enable;
	}
	
	private void SetRepositionNow()
	{
		uiGrid.repositionNow = true;
	}
	
	private Transform GetListNode()
	{
		return uiGrid.transform;
	}

	public override void Open()
	{
		// Open runs inside CreateAndOpen, before Unity calls Start, so this clearing happens
		// before Display fills the grid.
		RemoveChildAll();
		ResetPostion();
		base.Open();
		return;
	}
}
