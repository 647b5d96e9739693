using UnityEngine;

public class DramaLogViewer : MonoBehaviour
{
	[SerializeField]
	private UIScrollView m_scroll;

	[SerializeField]
	private UILabel m_label;

	// Use this for initialization
	private void Awake()
	{
		// Needs a UIEventListener on the same object; a tap anywhere on it closes the viewer.
		var listener = gameObject.GetComponent<UIEventListener>();
		listener.onClick = this.OnTapped;
	}

	public void Set(Drama.LogRecord log)
	{
		// Each entry is followed by a blank line.
		var spiltter = string.Empty;
		foreach (var text in log.m_log)
		{
			spiltter += text + "\n" + "\n";
		}

		m_label.text = spiltter;

		// ラベルがスクロールビューのパネルより大きかったら、
		// スクロールビューの表示エリアピボットを下部に移動して、
		// 台詞ログを上から順に読んでもらって、会話が途切れないように見せる。
		// ただし、パネルがラベルより大きい場合は、
		// デフォルトの位置のままでいるのが可読性が高い。
		if (m_scroll.panel.height < m_label.height)
		{
			// Nothing in this class resets the pivot, so it stays Bottom for later Set calls even
			// when the log is short.
			m_scroll.contentPivot = UIWidget.Pivot.Bottom;
		}

		m_scroll.ResetPosition();
	}

	/// <summary>
	/// Keeps the StaticManager push and pop paired with visibility.
	/// </summary>
	public void SetActive(bool is_active)
	{
		if (is_active)
		{
			StaticManager.Push(gameObject);
		}
		else
		{
			StaticManager.Pop(gameObject);
		}
		gameObject.SetActive(is_active);
	}

	private void OnTapped(GameObject go)
	{
		SeManager.PlaySelect();
		SetActive(false);
	}

	// ReSharper disable once UnusedMember.Local
	private void SendMessageBack()
	{
		// Takes the same close path as a tap.
		OnTapped(null);
	}
}
