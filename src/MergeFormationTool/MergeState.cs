namespace MergeFormationTool
{
    /// <summary>
    /// trunkとプロジェクトの編成データ1件の比較結果
    /// </summary>
    public enum MergeState
    {
        /// <summary>trunkにだけある</summary>
        None,
        /// <summary>両方にあって同じ</summary>
        Equal,
        /// <summary>両方にあって違う</summary>
        Diff,
        /// <summary>trunkにない</summary>
        Delete,
    }
}
