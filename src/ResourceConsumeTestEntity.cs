/*
 * Base class for resource consumption tests. Coroutines set the user's gems or one resource to a
 * target through a debug helper, then wait until the helper is done. setting_test_param records
 * the current holdings as the expected values. check_resource compares the current holdings with
 * those expected values. Subclasses must set consume_type first, because the debug type and
 * get_resource both read it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 資源消費テスト (Consume_*) の基底: ユーザーの資源をデバッグ要求で用意し, 消費の後の資源を期待値と比べる.
/// </summary>
public class ResourceConsumeTestEntity : MonoBehaviour
{
	protected ConsumeType consume_type;
	protected int use_amount;
	// DbgDbgConsumeResource の資源タイプ
	protected string dbg_param_type;
	protected int expected_gem;
	protected int expected_resource;

	private TestUserDataUpdateUtil m_userdata_util;

	private TestUserDataUpdateUtil userdata_util
	{
		get
		{
			if (m_userdata_util == null)
			{
				m_userdata_util = gameObject.AddComponent<TestUserDataUpdateUtil>();
			}
			return m_userdata_util;
		}
	}

	/// <summary>
	/// ジェムを resource_gem 個にする.
	/// </summary>
	protected IEnumerator init_resource_gem(int resource_gem)
	{
		// AddGem gets the difference, not the target: with 30 held and a target of 100 it gets 70,
		// and a holding above the target gives a negative amount.
		userdata_util.AddGem(resource_gem - UserDataManager.Cp.cp_total);
		// Polls once per frame, so callers must yield this coroutine before they read the new
		// holdings.
		while (!userdata_util.isDone)
		{
			yield return null;
		}
	}

	/// <summary>
	/// col_type の資源を resource_food にする.
	/// </summary>
	protected IEnumerator init_resource(TestDbgUserDataRequest.col_type col_type, int resource_food)
	{
		userdata_util.UpdateUserData(col_type, resource_food);
		while (!userdata_util.isDone)
		{
			yield return null;
		}
	}

	/// <summary>
	/// consume_type からデバッグ要求の資源タイプを決め, 期待値を今の所持数にする.
	/// </summary>
	protected void setting_test_param()
	{
		// The debug type is the enum member's name, so ConsumeType.Food gives "Food".
		dbg_param_type = consume_type.ToString();
		expected_gem = UserDataManager.Cp.cp_total;
		expected_resource = get_resource();
	}

	/// <summary>
	/// 渡した値 (0以上) を期待値にし, 今のジェムと資源が期待値どおりなら真.
	/// </summary>
	protected bool check_resource(int resource_gem = -1, int resource_food = -1)
	{
		// A negative argument, -1 by default, keeps the recorded expectation, while 0 is a real
		// expectation.
		if (resource_gem >= 0)
		{
			expected_gem = resource_gem;
		}
		if (resource_food >= 0)
		{
			expected_resource = resource_food;
		}
		return UserDataManager.Cp.cp_total == expected_gem && get_resource() == expected_resource;
	}

	/// <summary>
	/// consume_type の今の所持数.
	/// </summary>
	protected int get_resource()
	{
		switch (consume_type)
		{
			case ConsumeType.Gold: return UserDataManager.Param.gold;
			case ConsumeType.Food: return UserDataManager.Param.food;
			case ConsumeType.Stamina: return UserDataManager.Param.stamina;
			// For CP both sides of check_resource read cp_total, so a gem expectation and a
			// resource expectation that differ can never both hold.
			case ConsumeType.CP: return UserDataManager.Cp.cp_total;
			// Types not listed read as 0, so the check passes for them only when expected_resource
			// is 0.
			default: return 0;
		}
	}
}
