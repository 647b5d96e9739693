/*
 * Lays out one merged GroupData as a grid of target icons with their arrows. Create cancels any
 * pending layout, destroys the previous icons and arrows, and sets the grid's column count. It
 * then turns to face the camera, moves to the group centre plus its offset, and builds one icon
 * and arrow per member. The grid stays disabled until a coroutine waits out GridRepostionWaitFrame
 * and then repositions it.
 */
using UnityEngine;
using System.Collections;

public class BtlSkillTargetIconGroup : MonoBehaviour 
{
	[SerializeField]
	private UIGrid m_grid;

	[SerializeField]
	private GameObject m_prefab_icon;

	[SerializeField]
	private GameObject m_prefab_arrow;

	private BtlSkillTargetIconManager.GroupData m_group;

	private void Awake()
	{

	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}
	
	public void Create(BtlSkillTargetIconManager.GroupData group)
	{
		StopAllCoroutines();
		Reset();
		m_group = group;
		m_grid.maxPerLine = group.GridColumn;
		CalcBillboard();
		transform.position = m_group.GroupCenter + m_group.OffsetGroupCenter;
		gameObject.SetActive(true);
		for (int i = 0; i < m_group.GroupCount; i++)
		{
			CreateOne(m_group.Groups[i]);
		}
		StartCoroutine(WaitReposition(group.Define.GridRepostionWaitFrame));
	}

	public void Reset()
	{
		StopAllCoroutines();
		BtlSkillTargetIcon[] icons = this.GetComponentsInChildren<BtlSkillTargetIcon>(true);
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i].DestoryIcon();
		}
		m_grid.GetChildList().Clear();
		// The grid stays off until Reposition enables it, so it does not arrange icons early.
		m_grid.enabled = false;
	}

	private void CreateOne(BtlSkillTargetIconManager.GroupData group)
	{
		GameObject icon_instance = GameObject.Instantiate(m_prefab_icon);
		// Icons go under the grid so that it arranges them. Arrows go under the group itself and
		// keep the world position that icon Create gives them.
		icon_instance.transform.SetParent(m_grid.transform);
		icon_instance.transform.localPosition = Vector3.zero;
		icon_instance.transform.localRotation = Quaternion.identity;
		icon_instance.transform.localScale = Vector3.one;
		
		GameObject arrow_instance = GameObject.Instantiate(m_prefab_arrow);
		arrow_instance.transform.SetParent(this.transform);
		arrow_instance.transform.localPosition = Vector3.zero;
		arrow_instance.transform.localRotation = Quaternion.identity;
		arrow_instance.transform.localScale = Vector3.one;
		BtlSkillTargetIconArrow arrow = arrow_instance.GetComponent<BtlSkillTargetIconArrow>();
		BtlSkillTargetIcon icon = icon_instance.GetComponent<BtlSkillTargetIcon>();
		icon.Create(group, arrow, m_grid);
	}

	IEnumerator WaitReposition(int wait_frame)
	{
		var frame = 0;
		// The loop yields wait_frame + 1 times, so the default of 15 gives 16 frames before
		// Reposition.
		while (frame <= wait_frame)
		{
			yield return null;
			frame += 1;
		}
		Reposition();
	}

	private void Reposition()
	{
		m_grid.enabled = true;
		m_grid.Reposition();

		// ※UIScreenBgColliderのTweenPositionに影響を及ぼしていたので
		// TimeScaleを無視するように修正
		BtlSkillTargetIcon[] icons = this.GetComponentsInChildren<BtlSkillTargetIcon>(true);
		for( int i=0; i<icons.Length; i++ )
		{
			SpringPosition spring_position = icons[ i ].GetComponent< SpringPosition >();
			if( spring_position )
			{
				spring_position.ignoreTimeScale = true;
			}
		}	
	}

	private void CalcBillboard()
	{
		// Copying the camera's rotation keeps the whole group facing the camera.
		this.transform.rotation = Camera.main.transform.rotation;
	}
}
