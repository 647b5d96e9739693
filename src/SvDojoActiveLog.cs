/*
 * One dojo activity log line: common flag, time and text.
 */
using System;

[Serializable]
public class SvDojoActiveLog
{
    public int is_common;
    public long action_time;
    public string action_text;
}
