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

	private static Action onClickAction;

	[SerializeField]
	private UIEventListener upgradeClickListener;

	[SerializeField]
	private UIButton upgradeClickListenerButton;

	[SerializeField]
	private UILabel upgradeButtonLabel;

	[SerializeField]
	private GameObject requiredMaterialObject;

	private bool isAlreadyMaximum;

	private void Awake()
	{
		this.upgradeClickListener.onClick = new UIEventListener.VoidDelegate(this.upgradeClickButton);
	}

	/// <summary>
	/// The click action is static, so opening a second window replaces the action of the first.
	/// </summary>
	public static ConquestUpgradeHubConfirmationWindow CreateAndOpen(Action clickAction)
	{
		ConquestUpgradeHubConfirmationWindow conquestUpgradeHubConfirmationWindow = WindowBase.Create<ConquestUpgradeHubConfirmationWindow>("Assets/Resources/Prefabs/Interfaces/ConquestBattles/conquest_upgrade_hub_confirm_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		ConquestUpgradeHubConfirmationWindow.onClickAction = clickAction;
		return conquestUpgradeHubConfirmationWindow;
	}

	/// <summary>
	/// Fills the labels from the site level rows of the current conquest group; num ends as the
	/// highest level in that group.
	/// </summary>
	public void SetInfomation(int currentHubLevel, string upgradeCostGold, string upgradeCostMaterial)
	{
		SvUserConquest conquest = UserDataManager.Conquest;
		int term_id = conquest.term_id;
		int conquest_base_id = GameWork.s_btl_start_data.conquest_base_id;
		int conquestGroupId = BaseDataManager.GetConquestGroupId(term_id, conquest_base_id);
		List<ConquestSiteLevelData> list = new List<ConquestSiteLevelData>();
		Dictionary<IPrimaryKey, object> datas = DataTableManager.GetDatas<ConquestSiteLevelData>();
		string text = string.Empty;
		string text2 = string.Empty;
		string text3 = string.Empty;
		string text4 = string.Empty;
		int num = 0;
		foreach (IdKey idKey in datas.Keys)
		{
			int id = idKey.id;
			ConquestSiteLevelData data = DataTableManager.GetData<ConquestSiteLevelData>(id);
			// Rows from other groups are skipped, so a level and its maximum are only compared
			// within one group.
			if (data.group_id != conquestGroupId)
			{
				continue;
			}
			// With no matching rows num stays 0, and a current level of 0 then counts as maximum.
			if (num < data.lv)
			{
				num = data.lv;
			}
			list.Add(data);
		}
		for (int i = 0; i < list.Count; i++)
		{
			// Shows the next level's explanation, e.g. current 2 of max 5 gives "2/5" before and
			// "3/5" after.
			if (list[i].lv == currentHubLevel + 1)
			{
				text4 = DataTableManager.GetText(list[i].explanation_id);
				text = string.Format(Localization.Get("CONQUEST_UPGRADE_BASE_NECESSARY_RESOURCES"), currentHubLevel, num);
				text2 = string.Format(Localization.Get("CONQUEST_UPGRADE_BASE_NECESSARY_RESOURCES"), currentHubLevel + 1, num);
				break;
			}
		}
		// At maximum there is no next-level row, so the current level's explanation is shown and
		// before and after are the same.
		this.isAlreadyMaximum = (currentHubLevel == num);
		if (this.isAlreadyMaximum)
		{
			for (int j = 0; j < list.Count; j++)
			{
				if (list[j].lv == currentHubLevel)
				{
					text4 = DataTableManager.GetText(list[j].explanation_id);
					text = string.Format(Localization.Get("CONQUEST_UPGRADE_BASE_NECESSARY_RESOURCES"), currentHubLevel, num);
					text2 = string.Format(Localization.Get("CONQUEST_UPGRADE_BASE_NECESSARY_RESOURCES"), currentHubLevel, num);
					break;
				}
			}
		}
		this.beforeHubLevel.text = text;
		this.afterHubLevel.text = text2;
		this.skillExplanationText.text = text4;
		this.upgradeCostExplanationGoldText.text = upgradeCostGold;
		this.upgradeCostExplanationMaterialText.text = upgradeCostMaterial;
		this.m_window.TitleText = Localization.Get("CONQUEST_BATTLES_SETTING_BASE_TEXT");
		// At maximum the cost is hidden and the button disabled; upgradeClickButton also checks
		// the flag.
		this.requiredMaterialObject.SetActive(!this.isAlreadyMaximum);
		this.upgradeClickListenerButton.isEnabled = !this.isAlreadyMaximum;
		this.upgradeButtonLabel.text = ((!this.isAlreadyMaximum) ? Localization.Get("CONQUEST_UPGRADE_BASE_BUTTON_TEXT") : Localization.Get("CONQUEST_LEVEL_UP_BUTTON_UNAVAILABLE_TEXT"));
	}

	protected override void OnClosed()
	{
		base.OnClosed();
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
