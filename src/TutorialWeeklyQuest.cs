/// <summary>
/// ウィークリークエストに関するチュートリアル.
/// </summary>
public class TutorialWeeklyQuest : TutorialPhaseSequenceBase
{
    /// <summary>
    /// ドラマファイルのパス.
    /// </summary>
    protected override string DramaFilePath
    {
        get
        {
            // This drama plays without commands. Commands are ignored without a warning.
            return "Tutorial/ingame/map_24";
        }
    }

    /// <summary>
    /// フェイズ番号.
    /// </summary>
    public override int PhaseNumber
    {
        get
        {
            return 39;
        }
    }

    /// <summary>
    /// チュートリアルの種別.
    /// </summary>
    public override TutorialType TutorialType
    {
        get
        {
            return TutorialType.Ingame;
        }
    }

    /// <summary>
    /// ドラマデータが読み込み終わった時に呼ばれる処理.
    /// </summary>
    protected override void OnDramaLoadDone()
    {
        base.OnDramaLoadDone();
    }

    /// <summary>
    /// チュートリアルコマンドを受け取ったときの処理.
    /// </summary>
    /// <param name="param">パラメータ.</param>
    protected override void OnTutorialCommand(string param)
    {
    }

    /// <summary>
    /// チュートリアルコマンドが完了しているかどうかの判定.
    /// </summary>
    /// <returns>trueで完了しているとみなし、異なればfalse.</returns>
    protected override bool IsTutorialCommandDone()
    {
        // Always done, so the drama is never blocked.
        return true;
    }

}
