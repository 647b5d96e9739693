/*
 * Base class for icons with a "new" mark and a count. Subclasses compute the count in
 * UpdateNerMark, which is called once at Start, and report it through SetNum, which shows the mark
 * for counts of 1 or more and hides it for zero or negative.
 */
using UnityEngine;

public abstract class UIIconNewMarkBase : MonoBehaviour {
	[SerializeField] private GameObject m_new_mark;
	[SerializeField] private UILabel m_num_label;

	void Start () 
	{
		UpdateNerMark();
	}

	protected abstract void UpdateNerMark();
	protected void SetNum( int num )
	{
		if( m_num_label != null ) {
			m_num_label.text = num.ToString();
		}
		// 数値が0でなければアクティブ制御する、実験棟も同じ
		SetActive( (1 <= num) );
	}

	private void SetActive(bool is_active)
	{
		m_new_mark.SetActive( is_active );
	}
}
