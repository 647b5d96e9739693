/*
 * Guild activity log line: a common flag and its action time.
 */
using System;

// ギルドのメンバー等の活動ログ
[Serializable]
public class SvGuildActiveLog
{
    public int is_common;
    public long action_time;
    // テキスト
    public string action_text;
}
