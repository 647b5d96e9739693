/*
 * Shows one battle side's resource amounts. Init picks the player, subscribes to resource-change
 * events, sets starting counts and fills the labels. Each event changes the counts and refreshes
 * every label. OnDestroy removes the subscription.
 */
using UnityEngine;

public class UIResourceAmount : BtlUIComponent
{
	[System.Serializable]
	public class LabelDef
	{
		public RESOURCE_TYPE type;

		public UILabel label;
	}

	public PLAYER_TYPE playerType;

	public LabelDef[] labels;

	private BtlPlayer player;

	private int[] crntNums;

	public override void Init()
	{
		player = BtlMain.GetBtlMain().GetBtlPlayer(playerType);
		BtlMain.GetBtlMain().m_game_param.eventResGet += OnResouceNumChanged;
		if (playerType == PLAYER_TYPE.PLAYER)
		{
			// Only gold and food are tracked, indexed by RESOURCE_TYPE as in the casts used below.
			crntNums = new int[2];
			crntNums[(int)RESOURCE_TYPE.GOLD] = UserDataManager.Param.gold;
			crntNums[(int)RESOURCE_TYPE.FOOD] = UserDataManager.Param.food;
		}
		else
		{
			crntNums = player.CalcMaxReource();
		}
		ApplyLabels();
	}

	private void OnDestroy()
	{
		BtlMain btlMain = BtlMain.GetBtlMain();
		// BtlMain may already be gone when this component is destroyed.
		if (!(btlMain == null))
		{
			btlMain.m_game_param.eventResGet -= OnResouceNumChanged;
		}
	}

	public override void Exec()
	{
	}

	private void ApplyLabels()
	{
		foreach (LabelDef labelDef in labels)
		{
			// Skips any label whose resource type falls outside the tracked array.
			if (crntNums.Length > (int)labelDef.type)
			{
				labelDef.label.text = SimFunc.GetResourcesStr(crntNums[(int)labelDef.type]);
			}
		}
	}

	private void OnResouceNumChanged(int playerIdx, RESOURCE_TYPE type, int addValue)
	{
		if (playerType == PLAYER_TYPE.PLAYER)
		{
			// Player totals rise by each gain, while enemy totals fall from the value
			// CalcMaxReource returned: an enemy with 100 food and addValue 20 shows 80.
			crntNums[(int)type] += addValue;
		}
		else if (playerType == PLAYER_TYPE.ENEMY)
		{
			crntNums[(int)type] -= addValue;
		}
		ApplyLabels();
	}
}
