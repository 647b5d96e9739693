/*
 * A data text loader whose FileNames holds one file, default_user_name_data.txt. Awake marks the
 * object to survive scene loads before the base load runs.
 */
using UnityEngine;

public class TutorialTextLoad : DataTextLoader
{
    private string[] loadData = new string[]
    {
        "default_user_name_data.txt",
    };

    public TutorialTextLoad()
    {

    }

    /// <summary>
    /// ファイルパス
    /// </summary>
    public override string[] FileNames
    {
        get
        {
            return loadData;
        }
    }

    protected override void Awake()
    {
        //ロード画面より先に生き残らせる
        DontDestroyOnLoad(this);

        //処理を実行
        base.Awake();
    }

}
