/*
 * Serializable containers for debug-account records: a collection wraps an array of entries, and
 * the entry constructor leaves both timestamps at zero and memo null.
 */
using UnityEngine;

[System.Serializable]
public class DebugAccountDataCollection
{
	public DebugAccountData[] datas;
	public DebugAccountDataCollection(DebugAccountData[] datas)
	{
		this.datas = datas;
	}
}

[System.Serializable]
public class DebugAccountData
{
	public string server_name;
	public int index;
	public string account_id;
	public long create_time;
	public long update_time;
	public string memo;
	
	public DebugAccountData(string server, int index, string account)
	{
		this.server_name = server;
		this.index = index;
		this.account_id = account;
	}
}
