/*
 * Drives a resource-consume scenario in which food is short and the top-up confirmation is
 * declined. Start waits for the network shim to report ready and seeds gems and food through the
 * base class. It then asks ResourceConsumeManager to consume 500 food with 200 on hand, and
 * launches ConfirmUseGem. ConfirmUseGem cancels the first DialogBase it finds a second later, or
 * records a failure if there is none. OnFinished, the consume callback, reads that record and the
 * base class's check_resource to pass or fail the integration test.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 食料不足時に補填確認ダイアログをキャンセルした場合のテスト
/// </summary>

public class Consume_do_not_have_enough_food_and_dialog_close : ResourceConsumeTestEntity
{
	/// <summary>
	/// Set false by ConfirmUseGem when no dialog appears; only OnFinished reads it, so that failure
	/// is reported only when the consume callback fires.
	/// </summary>
	private bool test_result = true;
	private string error_message = string.Empty;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(0.2f);
		//ネットワークアクセスシムの生成
		this.gameObject.AddComponent<TestNetWorkAccessor>();
		while (!TestNetWorkAccessor.ReadyToTest)
		{
			yield return null;
		}

		yield return new WaitForSeconds(2);

		yield return StartCoroutine(init_resource_gem( resource_gem : 0));
		yield return StartCoroutine(init_resource( col_type : TestDbgUserDataRequest.col_type.food, resource_food : 200));

		consume_type = global::ConsumeType.Food;
		use_amount = 500;

		//ジェムも消費量も減っていないことをまず確認する
		setting_test_param();
		check_resource(resource_food:200 );

		// リソース消費
		ResourceConsumeManager.Consume(
			consume_type,
			use_amount,
			OnFinished,
			true,
			DbgDbgConsumeResourceRequest.Create(use_amount, dbg_param_type),
			null,
			null,
			null);

		StartCoroutine(ConfirmUseGem());
	}

	// 自動で補填をキャンセルさせる
	public IEnumerator ConfirmUseGem()
	{
		yield return new WaitForSeconds(1);
		var dialog = FindObjectOfType<DialogBase>();
		if(dialog == null)
		{
			test_result = false;
			error_message = "ジェムを消費して補填しますかダイアログが開きませんでした";
		}
		else
		{
			dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Cancel);
		}
	}

	/// <summary>
	/// 消費終了コールバック
	/// </summary>
	/// <param name="consumed">true:無くても消費できた</param>
	private void OnFinished(bool consumed)
	{
		if (test_result)
		{
			if (check_resource())
			{
				IntegrationTest.Pass(this.gameObject);
			}
			else
			{
				error_message =
string.Format("消費量が想定外:ジェム想定値{0} ジェム結果値{1}\nリソースタイプ:{2} 想定値{3} 結果値:{4}",
expected_gem, UserDataManager.Cp.cp_total, consume_type, expected_resource, get_resource());
				IntegrationTest.Fail(this.gameObject, error_message);
			}
		}
		else
		{
			IntegrationTest.Fail(this.gameObject, error_message);
		}
	}
}
