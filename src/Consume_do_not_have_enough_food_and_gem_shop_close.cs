/*
 * Runs the food-shortage consume (500 wanted, 200 held, gems seeded at 0) and follows the prompts
 * as far as the shop, then closes it without buying. ConfirmUseGem accepts the top-up dialog and
 * ConfirmOpenShopDialog accepts opening the shop. OpenShopWindow then waits for a ShopWindow and
 * calls Close on it; each step waits a second and starts the next. A missing dialog or window sets
 * test_result false with a message that OnFinished reports. Otherwise OnFinished passes only if
 * check_resource agrees.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 食料もジェムも不足している時にショップを開いて閉じる場合のテスト
/// </summary>

public class Consume_do_not_have_enough_food_and_gem_shop_close : ResourceConsumeTestEntity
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

		StartCoroutine(ConfirmOpenShopDialog());
	}
	
	// 自動でショップを開く
	public IEnumerator ConfirmOpenShopDialog()
	{
		yield return new WaitForSeconds(1);
		var dialog = FindObjectOfType<DialogBase>();
		if(dialog == null)
		{
			test_result = false;
			error_message = "ショップを開きますかダイアログが開きませんでした";
		}
		else
		{
			dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
		}

		StartCoroutine(OpenShopWindow());
	}
	
	public IEnumerator OpenShopWindow()
	{
		yield return new WaitForSeconds(1);
		// ShopWindow is searched for separately from DialogBase; if it is absent the chain ends
		// here, since nothing later is started.
		var dialog = FindObjectOfType<ShopWindow>();
		if(dialog == null)
		{
			test_result = false;
			error_message = "ショップウインドウが開きませんでした";
		}
		else
		{
			//ジェムはチャージ以外で増やせないので、ショップはしまうだけ
			yield return new WaitForSeconds(1);
			// Closing is the only action taken on the shop, so gems stay at the seeded value when
			// OnFinished checks resources.
			dialog.Close();
		}
	}

	/// <summary>
	/// Consume callback; the consumed flag is not read, and the verdict rests on test_result and
	/// check_resource alone.
	/// </summary>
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
