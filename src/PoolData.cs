/*
 * Serializable settings for one pooled prefab: the prefab reference plus the max_count and
 * prepare_count values.
 */
using UnityEngine;

[System.Serializable]
public class PoolData
{
	public GameObject prefab;
	public int max_count;
	public int prepare_count;
}
