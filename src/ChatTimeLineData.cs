/*
 * Read-only record of one timeline entry (category name, channel number, message text), set once
 * by its constructor.
 */
using UnityEngine;

/// <summary>
/// Time line data define
/// </summary>
public class ChatTimeLineData
{
	public ChatTimeLineData(string category, int channel, string message)
	{
		Category = category;
		Channel = channel;
		Message = message;
	}
	
	public string Category { get; private set; }
	public int Channel { get; private set; }
	public string Message { get; private set; }
}
