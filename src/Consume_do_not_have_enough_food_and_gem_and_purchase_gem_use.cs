/*
 * Drives the food-shortage scenario through to buying gems: 1000 food is requested with 200 on
 * hand and gems seeded at 0. After the consume request, a chain of coroutines, each waiting a
 * second, works through the prompts. It accepts the top-up dialog, accepts opening the shop,
 * clicks a hand-built ShopItem in ShopWindow and accepts the purchase confirmation. Start waits
 * only for the first link and then sets is_test. OnFinished ignores callbacks that arrive before
 * that point, and otherwise checks test_result and check_resource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 食料もジェムも不足している時にショップでジェムを購入して補填する場合のテスト
/// </summary>

public class Consume_do_not_have_enough_food_and_gem_and_purchase_gem_use : ResourceConsumeTestEntity
{
	/// <summary>
	/// Stays false until ConfirmUseGem has finished, so a consume callback arriving in the first
	/// second after Consume produces neither a pass nor a fail.
	/// </summary>
	private bool is_test = false;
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
		use_amount = 1000;

		//ジェムも消費量も減っていないことをまず確認する
		setting_test_param();
		check_resource(resource_gem: 10, resource_food:200 );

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

		// ConfirmUseGem returns right after starting ConfirmOpenShopDialog, so is_test becomes
		// true about one second after Consume while the shop and purchase steps are still running.
		yield return StartCoroutine(ConfirmUseGem());
		is_test = true;
	}

	// 自動で補填する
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
		var dialog = FindObjectOfType<ShopWindow>();
		if(dialog == null)
		{
			test_result = false;
			error_message = "ショップウインドウが開きませんでした";
		}
		else
		{
			yield return new WaitForSeconds(1);
			// The item is built locally and passed straight to the window's OnItemClicked handler,
			// so no entry from the shop's own list is used; price is a string here.
			Shop.ShopItem item = new Shop.ShopItem();
			item.price = "100";
			item.num_free = 0;
			item.name = "aa";
			dialog.gameObject.SendMessage("OnItemClicked", item);
			StartCoroutine(OnShopItemBuyConfirmDialogOpend());
		}

	}

	private IEnumerator OnShopItemBuyConfirmDialogOpend()
	{
		yield return new WaitForSeconds(1);

		var dialog = FindObjectOfType<DialogBase>();
		dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
	}

	/// <summary>
	/// 消費終了コールバック
	/// </summary>
	/// <param name="consumed">true:無くても消費できた</param>
    private void OnFinished(bool consumed)
    {
		if(is_test)
		{
			if(test_result)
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
}
