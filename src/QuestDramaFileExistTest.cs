/*
 * Checks that every drama file named in the quest master data can be loaded. After the network
 * accessor is ready and a further 3 seconds pass, each quest's start and end drama names are
 * checked unless they are empty or NONE. Each name whose text file loads as null adds a line to a
 * single message. The test fails with that message if any file was missing, and passes otherwise.
 */
using System.Collections;
using UnityEngine;

public class QuestDramaFileExistTest : MonoBehaviour
{
    GameObject go_test_network_accessor;

    /// <summary>
    /// Empty, null and the literal NONE all mean no drama, so no file is expected for them.
    /// </summary>
    private bool IsValid(string name)
    {
        return name != "NONE" && !string.IsNullOrEmpty(name); 
    }

    /// <summary>
    /// For example, quest 5 with start name d01 gives QuestId:5  St: d01, followed by a newline.
    /// </summary>
    string GetErrorMessage(SvQuestData dat, bool is_start)
    {
        var s = "QuestId:" + dat.id + "  ";

        if (is_start) s += "St: " + dat.start_drama_name + System.Environment.NewLine;
        else s += "Ed: " + dat.end_drama_name + System.Environment.NewLine;
        return s;
    }

    IEnumerator Start () 
    {
        gameObject.AddComponent<TestNetWorkAccessor>();
        // 通信準備が完了するのを待つ
        while (!TestNetWorkAccessor.ReadyToTest) {
            yield return null;
        }
        
        yield return new WaitForSeconds(3.0f );

        // ファイル実体確認
        var error_message = "以下のファイルが存在しませんでした" + "\n";
        var error = false;
        foreach (var questData in BaseDataManager.GetBaseData().questList)
        {
            if (IsValid(questData.Value.start_drama_name))
            {
                // The path is the fixed Japanese drama folder, plus the name, plus .txt.
                var path = "Assets/Download/Data/Drama/Japanese/" + questData.Value.start_drama_name + ".txt";
                if (ResourceLoader.Load(path) == null)
                {
                    error_message += GetErrorMessage(questData.Value, true);
                    error = true;
                }
            }

            if (IsValid(questData.Value.end_drama_name))
            {
                var path = "Assets/Download/Data/Drama/Japanese/" + questData.Value.end_drama_name + ".txt";
                if (ResourceLoader.Load(path) == null)
                {
                    error_message += GetErrorMessage(questData.Value, false);
                    error = true;
                }
            }
        }

        // 判定して投下
        if (error) 
        {
            IntegrationTest.Fail(gameObject, error_message);
        }
        else
        {
            IntegrationTest.Pass(gameObject);        
        }
    }
}
