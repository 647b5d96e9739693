/*
 * Message ids of the merge tool, numbered by position: Title is 0, Err_SameFile is 5.
 */
namespace MergeFormationTool
{
    /// <summary>
    /// マージツールのメッセージID (MergeFormation_Message のデータに並ぶ)
    /// </summary>
    public enum MsgID
    {
        Title,
        Confirm,
        Complete,
        /// <summary>
        /// Inserting or reordering members shifts the value of every later one.
        /// </summary>
        Err_NotInput,
        Err_FileNotFound,
        Err_SameFile,
    }
}
