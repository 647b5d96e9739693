/*
 * Covers the case where gems cover a food shortage: 10 gems and 200 food are seeded, 500 food is
 * requested and the top-up dialog is accepted. Start pauses two seconds after each seeding
 * coroutine and logs the gem total before consuming. ConfirmUseGem then accepts the first
 * DialogBase it finds after a second. OnFinished fails with ConfirmUseGem's message if no dialog
 * appeared; otherwise it passes only if check_resource matches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 食料不足時にジェムを消費して補填する場合のテスト
/// </summary>

public class Consume_do_not_have_enough_food_and_use_gem : ResourceConsumeTestEntity
{
	protected GameObject go_test_network_accessor = null;	// test network accessor.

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

		yield return StartCoroutine(init_resource_gem( resource_gem : 10));
		yield return new WaitForSeconds(2);
		yield return StartCoroutine(init_resource( col_type : TestDbgUserDataRequest.col_type.food, resource_food : 200));
		yield return new WaitForSeconds(2);
		Debug.Log(UserDataManager.Cp.cp_total);

		consume_type = global::ConsumeType.Food;
		use_amount = 500;

		//ジェムを減らすが、消費量が足りているのでジェムだけが消費されることを確認する
		setting_test_param();
		// Only a gem value of 6 is passed here, a drop of 4 from the seeded 10; per the comment
		// above, only gems are meant to be consumed.
		check_resource(resource_gem: 6);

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


	// 自動で補填を承諾させる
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
			dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
		}
	}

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
