/// <summary>
/// 宝箱付きの船チュートリアル.
/// </summary>
public class TutorialTreasureShip : TutorialPhaseSequenceBase
{
    /// <summary>
    /// ドラマファイルのパス.
    /// </summary>
    protected override string DramaFilePath
    {
        get
        {
            // This phase has no scripted steps. The drama file is simply played through.
            return "Tutorial/ingame/rts_07";
        }
    }

    /// <summary>
    /// フェイズ番号.
    /// </summary>
    public override int PhaseNumber
    {
        get
        {
            return 21;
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
        // No commands are expected here, so every command only produces a warning.
        TutorialCommandWarning(param);
    }

    /// <summary>
    /// チュートリアルコマンドが完了しているかどうかの判定.
    /// </summary>
    /// <returns>trueで完了しているとみなし、異なればfalse.</returns>
    protected override bool IsTutorialCommandDone()
    {
        // Always done, so no drama command ever waits.
        return true;
    }

}
