using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Animation Clip 内での任意のイベント
/// </summary>
[Serializable]
public class AnimationEventParameter
{
	public int intParameter;		// パラメータ
	public string stringParameter;	// パラメータ
	public float floatParameter;	// パラメータ
} 

/// <summary>
/// Animation Clip 内の任意のイベントを管理
/// Animation Clip が設定された Object にアタッチする
/// </summary>
public class AnimationEventContainer : MonoBehaviour
{
	public string functionName;		// Animation Clipから実行したいスクリプト内の関数名
	public List<AnimationEventParameter> m_tag; // タグ一覧
	public List<float> m_time;		// 時間一覧

    // 時間取得
	public float GetEventFrame_Int(int tag)
	{
		// The first match wins. No match returns 0, which looks the same as an event at time 0.
		for (int i = 0; i < m_tag.Count; ++i)
		{
			if (m_tag[i].intParameter == tag)
			{
				return m_time[i];
			}
		}
		return 0.0f;
	}
	// 時間取得
	public float GetEventFrame_String(string tag)
	{		
		for (int i = 0; i < m_tag.Count; ++i)
		{
			if (m_tag[i].stringParameter == tag)
			{
				return m_time[i];
			}
		}
		return 0.0f;
	}
	// 時間取得
	public float GetEventFrame_Float(float tag)
	{		
		for (int i = 0; i < m_tag.Count; ++i)
		{
			// Exact float comparison, so the tag must equal the stored value exactly.
			if (m_tag[i].floatParameter == tag)
			{
				return m_time[i];
			}
		}
		return 0.0f;
	}
}
