/*
 * Confirmation dialog for raising a conquest hub level. CreateAndOpen only builds the window and
 * stores the click callback in a static field; the caller then fills it with SetInfomation and
 * opens it. SetInfomation reads the site level rows of the current conquest group. The
 * isAlreadyMaximum flag it sets both disables the upgrade button and stops upgradeClickButton from
 * invoking the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConquestUpgradeHubConfirmationWindow : WindowContentBase
{
	[SerializeField]
	private UILabel beforeHubLevel;

	[SerializeField]
	private UILabel afterHubLevel;

	[SerializeField]
	private UILabel skillExplanationText;

	[SerializeField]
	private UILabel upgradeCostExplanationGoldText;

	[SerializeField]
	private UILabel upgradeCostExplanationMaterialText;

	/// <summary>
	/// Static, so each CreateAndOpen replaces the callback for every instance of this window.
	/// </summary>
	private static Action onClickAction;

	[SerializeField]
	private UIEventListener upgradeClickListener;

	[SerializeField]
	private UIButton upgradeClickListenerButton;

	[SerializeField]
	private UILabel upgradeButtonLabel;

	[SerializeField]
	private GameObject requiredMaterialObject;

	/// <summary>
	/// Set by SetInfomation and read again on every click.
	/// </summary>
	private bool isAlreadyMaximum;

	private void Awake()
	{
		this.upgradeClickListener.onClick = new UIEventListener.VoidDelegate(this.upgradeClickButton);
	}

	public static ConquestUpgradeHubConfirmationWindow CreateAndOpen(Action clickAction)
	{
		ConquestUpgradeHubConfirmationWindow window = WindowBase.Create<ConquestUpgradeHubConfirmationWindow>("Assets/Resources/Prefabs/Interfaces/ConquestBattles/conquest_upgrade_hub_confirm_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		ConquestUpgradeHubConfirmationWindow.onClickAction = clickAction;
		return window;
	}

	/// <summary>
	/// Fills the labels from the site level rows of the current conquest group; max_level ends as the
	/// highest level in that group.
	/// </summary>
	public void SetInfomation(int currentHubLevel, string upgradeCostGold, string upgradeCostMaterial)
	{
		SvUserConquest conquest = UserDataManager.Conquest;
		int term_id = conquest.term_id;
		int conquest_base_id = GameWork.s_btl_start_data.conquest_base_id;
		int conquestGroupId = BaseDataManager.GetConquestGroupId(term_id, conquest_base_id);
		List<ConquestSiteLevelData> level_list = new List<ConquestSiteLevelData>();
		Dictionary<IPrimaryKey, object> datas = DataTableManager.GetDatas<ConquestSiteLevelData>();
		string before_text = string.Empty;
		string after_text = string.Empty;
		string explanation_text = string.Empty;
		int max_level = 0;
		// Each key is looked up again by its id to get the row, and rows from other groups are
		// skipped.
		foreach (IdKey idKey in datas.Keys)
		{
			int id = idKey.id;
			ConquestSiteLevelData data = DataTableManager.GetData<ConquestSiteLevelData>(id);
			if (data.group_id != conquestGroupId)
			{
				continue;
			}
			// With no matching rows max_level stays 0, and a current level of 0 then counts as maximum.
			if (max_level < data.lv)
			{
				max_level = data.lv;
			}
			level_list.Add(data);
		}
		// Example: with rows at lv 1 to 5 and a current level of 2, the lv 3 row is picked, the
		// labels show 2 and then 3 against max 5, and the lv 3 explanation is used.
		for (int i = 0; i < level_list.Count; i++)
		{
			if (level_list[i].lv == currentHubLevel + 1)
			{
				explanation_text = DataTableManager.GetText(level_list[i].explanation_id);
				before_text = string.Format(Localization.Get("CONQUEST_UPGRADE_BASE_NECESSARY_RESOURCES"), currentHubLevel, max_level);
				after_text = string.Format(Localization.Get("CONQUEST_UPGRADE_BASE_NECESSARY_RESOURCES"), currentHubLevel + 1, max_level);
				break;
			}
		}
		// At the top level no lv+1 row exists, so the texts are rebuilt from the current row with
		// the same level on both sides. If the current level is above every row and not equal to
		// the max, all three texts stay empty.
		this.isAlreadyMaximum = (currentHubLevel == max_level);
		if (this.isAlreadyMaximum)
		{
			for (int j = 0; j < level_list.Count; j++)
			{
				if (level_list[j].lv == currentHubLevel)
				{
					explanation_text = DataTableManager.GetText(level_list[j].explanation_id);
					before_text = string.Format(Localization.Get("CONQUEST_UPGRADE_BASE_NECESSARY_RESOURCES"), currentHubLevel, max_level);
					after_text = string.Format(Localization.Get("CONQUEST_UPGRADE_BASE_NECESSARY_RESOURCES"), currentHubLevel, max_level);
					break;
				}
			}
		}
		this.beforeHubLevel.text = before_text;
		this.afterHubLevel.text = after_text;
		this.skillExplanationText.text = explanation_text;
		// The cost strings are shown exactly as given, and this method does not format them.
		this.upgradeCostExplanationGoldText.text = upgradeCostGold;
		this.upgradeCostExplanationMaterialText.text = upgradeCostMaterial;
		this.m_window.TitleText = Localization.Get("CONQUEST_BATTLES_SETTING_BASE_TEXT");
		// At maximum the material row is hidden, the button is disabled and its label switches to
		// the unavailable text.
		this.requiredMaterialObject.SetActive(!this.isAlreadyMaximum);
		this.upgradeClickListenerButton.isEnabled = !this.isAlreadyMaximum;
		this.upgradeButtonLabel.text = ((!this.isAlreadyMaximum) ? Localization.Get("CONQUEST_UPGRADE_BASE_BUTTON_TEXT") : Localization.Get("CONQUEST_LEVEL_UP_BUTTON_UNAVAILABLE_TEXT"));
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// The window is destroyed whenever it closes, so each use needs a new CreateAndOpen.
		this.DestroyWindow();
	}

	public override void Open()
	{
		base.Open();
	}

	private void upgradeClickButton(GameObject go)
	{
		if (!this.isAlreadyMaximum)
		{
			ConquestUpgradeHubConfirmationWindow.onClickAction();
		}
	}
}
