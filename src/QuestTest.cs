/*
 * Plays through the map's automatic quest run and reports its result. TestMethod waits for the
 * network shim, switches to the map scene and waits for the MapMain singleton. It then polls
 * MapMain until m_quest_auto_complete is set, stretching the runner's timeout as steps advance and
 * skipping any DramaPlayer it finds. The verdict comes from m_quest_auto_error.
 */
using UnityEngine;
using System.Collections;

public class QuestTest : MonoBehaviour 
{
    // test network accessor.
    GameObject go_test_network_accessor = null;	

    bool test_finish = false;

    void Start()
    {
        StartCoroutine ("TestMethod");
    }

    void Update()
    {
        //最終終了判定
        if (test_finish)
        {
            Debug.Log("TEST FINISH!");
        }
    }

    /// <summary>
    /// Adds time seconds to the timeout of the test the runner is currently executing, so a long
    /// run keeps going while progress is seen.
    /// </summary>
    void ExtendTime(float time = 1)
    {
        var runner = FindObjectOfType<UnityTest.TestRunner>();
        var now_test = runner.currentTest;
        now_test.timeout += time;
    }

    IEnumerator TestMethod()
    {
        //ネットワークアクセスシムの生成
        this.gameObject.AddComponent<TestNetWorkAccessor>();
        
        while (!TestNetWorkAccessor.ReadyToTest) {
            yield return new WaitForSeconds (0.2f);
        }

        yield return new WaitForSeconds(2.2f);

        SceneManager.ChangeScene("map", SceneManager.Type.Object, false, false, false, true, true);
        
        // 遷移待ち
        while(!SingletonBase<MapMain>.Instance)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);

        int test_step_back = 0;
        while (!SingletonBase<MapMain>.Instance.m_quest_auto_complete)
        {
            int test_step = SingletonBase<MapMain>.Instance.m_quest_auto_step;
            // test_step_back starts at 0, so a step value of 0 adds nothing, while changes from 0
            // to 1 and then 1 to 2 each add one second.
            if(test_step != test_step_back)
            {
                ExtendTime();
            }
            test_step_back = test_step;

            var drama = FindObjectOfType<DramaPlayer>();
            if(drama != null)
            {
                ExtendTime(5f);
                yield return new WaitForSeconds(2f);
                drama.gameObject.SendMessage("OnSkipClicked",drama.gameObject);
                yield return new WaitForSeconds(2f);
            }
            yield return null;
        }

        if (SingletonBase<MapMain>.Instance.m_quest_auto_error)
            IntegrationTest.Fail(this.gameObject);
        else
            IntegrationTest.Pass(this.gameObject);

    }
}
