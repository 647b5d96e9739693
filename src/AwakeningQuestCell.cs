/*
 * Shows one awakening entry for a hero and reacts to its button. SetSAwakeningQuestCellInformation
 * must run before any click or Update, because both read the stored cell data. It fills the title,
 * info text, button text and button sprite from the awakening type. A click on a drama-type entry
 * requests the drama, hides the hero's sim icon and raises isPlayingDrama, which Update then polls
 * every frame until the drama finishes. A click on a quest-type entry either jumps to the quest
 * map or shows a not-open dialog.
 */
using System;
using UnityEngine;

public class AwakeningQuestCell : MonoBehaviour
{
	private const string COMMON_BUTTON_04 = "common_button_04";
	private const string COMMON_BUTTON_03 = "common_button_03";
	[SerializeField] private UILabel title;
	[SerializeField] private UILabel info;
	[SerializeField] private UIEventListener cellClickListener;
	[SerializeField] private UILabel buttonText;
	[SerializeField] private UIButton uiButton;
	private AwakeningQuestWindow.AwakeningQuestCellData awakeningQuestCellData;
	private Action onAction;
	[SerializeField] private UIAtlas commonButtonAtlas;
	private bool isPlayingDrama = false;

	private void Awake()
	{
		// The listener is wired once at Awake, but the handler only works after the cell data has
		// been set.
		cellClickListener.onClick = OnClickCellButton;
	}

	private void Update()
	{
		// Polled every frame while a drama is pending. The flag is cleared first so the follow-up
		// runs only once per drama.
		if(isPlayingDrama && DramaDataManager.IsFinished)
		{
			isPlayingDrama = false;
			// onAction runs before the next screen opens. The list window passes its OnClosed
			// here, so the list closes first.
			if (onAction != null)
			{
				onAction();
			}
			// Unrecognize continues into the encounter screen and Normal into the awakening quest
			// screen. These are the only types that set isPlayingDrama.
			switch (awakeningQuestCellData.awakeningType)
			{
				case HeroAwakeningTypeDef.Unrecognize:
					SimMain.GetSimMain().m_sim_com.OpenDramaEncount(awakeningQuestCellData.heroId);
					break;
				case HeroAwakeningTypeDef.Normal:
					SimMain.GetSimMain().m_sim_com.OpenAwakeningQuest(awakeningQuestCellData.heroId);
					break;
			}
		}
	}

	private void OnClickCellButton(GameObject go)
	{
		switch (awakeningQuestCellData.awakeningType)
		{
			case HeroAwakeningTypeDef.Unrecognize:
			case HeroAwakeningTypeDef.Normal:
				// Both drama types send the same request. The window chose dramaName: the
				// encounter drama for Unrecognize and the awaken drama for Normal.
				SimMain.GetSimMain().RequestDrama(new UnitCommunicate { user_hero_id = awakeningQuestCellData.userHeroId, hero_id = awakeningQuestCellData.heroId, drama_name = awakeningQuestCellData.dramaName });
				isPlayingDrama = true;
				HideHeroIconInSim();
				break;
			case HeroAwakeningTypeDef.AwakeningQuest:
				// If quest_data is null here, the click does nothing;
				// SetSAwakeningQuestCellInformation returns early in that case without setting the
				// button text.
				if (awakeningQuestCellData.quest_data == null)
				{
					break;
				}
				if (QuestUtil.CanPlayQuest(awakeningQuestCellData.quest_data.id))
				{
					MapArea map_area_data = DataTableManager.GetData<MapArea>(awakeningQuestCellData.quest_data.area_id);
					string title = map_area_data.GetTitle();
					// The area title is passed to DialogBase as a format string before the jump,
					// which opens a confirmation dialog.
					DialogBase.SetContextFormatStrings(new[] { title });
					QuestUtil.JumpQuestMap(awakeningQuestCellData.quest_data.id, true, DIALOG_KIND.QUEST_JUMP_SKILL_CONFIRM);
				}
				else
				{
					UIDialogData data = new UIDialogData(string.Empty,
						Localization.Get("AWAKENING_QUEST_HASNOT_OPEN_DIALOG_TEXT"),
						DialogBase.Type.NoCancel,
						Localization.Get("DIALOG_BUTTON_YES"),
						Localization.Get("DIALOG_BUTTON_NO"));
					DialogMessage.Open(data,
						null,
						rep =>
						{
						});
				}
				break;
		}
	}

	private void HideHeroIconInSim()
	{
		SimUnitIcon[] unitIcons = SimMain.GetSimMain().GetIconManager.GetComponentsInChildren<SimUnitIcon>();
		for (int i = 0; i < unitIcons.Length; i++)
		{
			// Only the first icon whose user hero id matches is hidden, because the scan stops
			// there.
			if (unitIcons[i].GetUnitCommunicate.user_hero_id == awakeningQuestCellData.userHeroId)
			{
				unitIcons[i].HideIcon();
				break;
			}
		}
	}

	public void SetSAwakeningQuestCellInformation(AwakeningQuestWindow.AwakeningQuestCellData awakeningQuestCellData, Action onAction = null)
	{
		this.awakeningQuestCellData = awakeningQuestCellData;
		this.onAction = onAction;
		// The title is set for every type, even when the quest branch below returns early.
		this.title.text = string.Format(Localization.Get("AWAKENING_QUEST_WINDOW_CELL_TITLE_TEXT"), HeroUtil.GetNamePersonalID(this.awakeningQuestCellData.personalId));

		switch (this.awakeningQuestCellData.awakeningType)
		{
			case HeroAwakeningTypeDef.Unrecognize:
				this.info.text = Localization.Get("AWAKENING_QUEST_WINDOW_CELL_INFO_UNRECOGNIZE_TEXT");
				this.buttonText.text = Localization.Get("AWAKENING_QUEST_WINDOW_CELL_BUTTON_WATCH_DRAMA_TEXT");
				// Sprite 03 is used for both drama types and for a playable quest. Sprite 04 is
				// used only for a quest that cannot be played yet.
				uiButton.normalSprite = COMMON_BUTTON_03;
				break;
			case HeroAwakeningTypeDef.Normal:
				this.info.text = Localization.Get("AWAKENING_QUEST_WINDOW_CELL_INFO_NORMAL_TEXT");
				this.buttonText.text = Localization.Get("AWAKENING_QUEST_WINDOW_CELL_BUTTON_WATCH_DRAMA_TEXT");
				uiButton.normalSprite = COMMON_BUTTON_03;
				break;
			case HeroAwakeningTypeDef.AwakeningQuest:
				if (this.awakeningQuestCellData.quest_data == null)
				{
					return;
				}
				SvQuestData questBaseData = QuestUtil.GetBaseQuestByID(this.awakeningQuestCellData.quest_data.id);
				string quest_title = questBaseData.title_text;
				this.info.text = string.Format(Localization.Get("AWAKENING_QUEST_WINDOW_CELL_AWAKENINGQUEST_TEXT"), quest_title);
				// The click handler repeats this CanPlayQuest check, so the label and the click
				// agree as long as the quest state does not change in between.
				if (QuestUtil.CanPlayQuest(this.awakeningQuestCellData.quest_data.id) == false)
				{
					uiButton.normalSprite = COMMON_BUTTON_04;
					this.buttonText.text = Localization.Get("AWAKENING_QUEST_WINDOW_CELL_HASNOT_OPEN_TEXT");
				}
				else
				{
					this.buttonText.text = Localization.Get("AWAKENING_QUEST_WINDOW_CELL_GOTO_QUEST_TEXT");
					uiButton.normalSprite = COMMON_BUTTON_03;
				}
				break;
		}
	}
}
