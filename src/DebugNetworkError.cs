/*
 * Singleton holding a message and a completion callback, with no behaviour of its own.
 */
using System;
using UnityEngine;

public class DebugNetworkError : SingletonBase<DebugNetworkError>
{
	public string message;

	public Action endDelegate;
}
