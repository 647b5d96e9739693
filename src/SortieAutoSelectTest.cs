/*
 * Checks that sortie auto-selection runs. The TestMethod coroutine waits for the network accessor,
 * adds five ships of the same type through addition_util and waits for isDone. It then builds PvP
 * opponent data and clicks auto select. After that it sets test_finish, and Update asserts
 * test_result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SortieAutoSelectTest : MonoBehaviour 
{
    public TestUserDataAddtionUtil addition_util;

    bool test_finish = false;
    bool test_result = true;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine("TestMethod");
	}

    void Update()
    {
        if (test_finish)
        {
            Debug.Log("TEST FINISH!");
            // The coroutine is stopped by name because it was started by name, since Unity only
            // stops string-started coroutines this way. The Assert then repeats on every frame.
            StopCoroutine("TestMethod");
            IntegrationTest.Assert(this.gameObject, test_result, "Test is fails. check debug log. ");
        }
    }

    IEnumerator TestMethod()
    {
        // ネットワークアクセサのセットアップ対応
        this.gameObject.AddComponent<TestNetWorkAccessor>();
        while (!TestNetWorkAccessor.ReadyToTest)
        {
            yield return new WaitForSeconds(0.2f);
        }

        // assetBundleの読み込みのためウィンドウを閉じる
        ButtonClickUtil.OnClickInfoWindowBackButton();

        // 5個の船を作ってオートで選ぶ
        int[] ships1 = { 
            20010000,
            20010000,
            20010000,
            20010000,
            20010000,
        };

        addition_util.AddUserDataShip(ships1);
        while (!addition_util.isDone)
        {
            yield return null;
        }

        // PVPの編成データを作る
        BtlStart.GetPvPOpponent(false);
        yield return new WaitForSeconds(2);
        
        // オートで選ぶ
        SortieSelectWindow.Instance.OnClickAutoSelect(null);
        yield return new WaitForSeconds(2);

        test_finish = true;

    }
}
