/*
 * Shows one clickable hero icon above a skill target, paired with an arrow object. The group calls
 * Create once per target. Create stops early if the target is gone or has no CharaHero. Otherwise
 * it places the icon and arrow at the target point, builds a HeroIcon child wired to OnClicked,
 * raises widget depths and registers the icon in ManagedData. A click deselects every registered
 * icon, selects this one and stores its target on the skill manager.
 */
using UnityEngine;

public class BtlSkillTargetIcon : MonoBehaviour
{
	[SerializeField]
	Transform m_icon_root;
	[SerializeField]
	GameObject m_dead_mark;
	[SerializeField]
	GameObject m_target_mark;
	[SerializeField]
	TweenScale[] m_tweens;

	BtlSkillTargetIconManager.GroupData m_group;
	BtlSkillTargetIconArrow m_arrow;
	BtlObject m_skil_target;

	private void Awake()
	{
	}

	public void Create(BtlSkillTargetIconManager.GroupData group, BtlSkillTargetIconArrow arrow, UIGrid grid)
	{
		// ※スキル演出でアイコン表示時にキャラがフィールドから外れるケースがあるので、Nullチェックしている
		m_skil_target = group.SkillTarget;
		// Returning here or at the next check leaves the icon unregistered, so UnSelectAll never
		// reaches it.
		if( m_skil_target == null )	return;

		CharaHero chara = m_skil_target.GetComponent< CharaHero >();
		if( chara == null )	return;

		//スキル範囲指定時に複数キャラが重なってもタッチしたキャラのアイコンを選択状態にしたいので
		//スキルアイコンマネージャーで１つに合体させたグループの情報を保存しておく
		m_group = group;
		m_arrow = arrow;
		// HPが0ならアイコンは別位置に表示する
		bool is_live = chara.IsLive();
		Vector3 grid_position = grid.transform.localPosition;
		// Every icon of the group shares this grid, so the icon created last decides its height:
		// 37.25 if that target is alive, 0 if not.
		if( is_live )	grid_position.y = 37.25f + 0.0f;
		else			grid_position.y = 0.0f + 0.0f;
		grid.transform.localPosition = grid_position;
		Vector3 target_point = group.Postion + group.OffsetPosition;
		m_arrow.transform.position = target_point;
		transform.position = target_point;
		Vector3 localPosition = transform.localPosition;
		// Local z is zeroed so the icon sits on its parent's plane while keeping the x and y taken
		// from the target point.
		localPosition.z = 0;
		transform.localPosition = localPosition;
		ResetTweens();
		m_arrow.UnSelect();
		m_target_mark.SetActive(false);
		m_dead_mark.SetActive(false);
		HeroIcon hero_icon = HeroIcon.Create();
		hero_icon.eventClicked += OnClicked;
		hero_icon.transform.SetParent(m_icon_root);
		hero_icon.gameObject.transform.localPosition = Vector3.zero;
		hero_icon.gameObject.transform.localRotation = Quaternion.identity;
		hero_icon.gameObject.transform.localScale = Vector3.one;
		// The UI_3D layer is hard coded and is not taken from the prefab.
		hero_icon.gameObject.layer = LayersDefine.UI_3D;
		bool is_selectable_icon_mode = BtlMain.GetBtlMain().m_skill_manager.IsSelectableIconMode;
		hero_icon.SetHero(chara.m_user_hero_data, chara.m_awaken, 0, 0f, 0f, is_selectable_icon_mode);
		m_dead_mark.SetActive(!is_live);
		// SetDepth adds to the current widget depths, inactive children included. A widget at
		// depth 5 in a group with Depth 300 ends at 305.
		SetDepth(m_group.Depth);
		m_arrow.SetDepth(m_group.TargetIconArrowDepth);
		BtlSkillTargetIconManager.ManagedData.Add(this);
	}

	public void DestoryIcon()
	{
		Destroy(m_arrow.gameObject);
		Destroy(this.gameObject);
	}

	public void UnSelect()
	{
		m_arrow.UnSelect();
		ResetTweens();
		m_target_mark.SetActive(false);
	}

	public void OnClicked(IconBase icon)
	{
		// UnSelectAll also clears this icon, so the select steps must follow it.
		BtlSkillTargetIconManager.ManagedData.UnSelectAll();
		m_arrow.Select();
		m_target_mark.SetActive(true);
		PlayTweens();

		/// スキル発動時のチェック
		BtlMain.GetBtlMain().m_skill_manager.m_icon_select_skill_tgt = m_skil_target;
	}

	private void ResetTweens()
	{
		for (int i = 0; i < m_tweens.Length; i++)
		{
			m_tweens[i].ResetToBeginning();
			m_tweens[i].enabled = false;
		}
	}

	private void PlayTweens()
	{
		for (int i = 0; i < m_tweens.Length; i++)
		{
			m_tweens[i].ResetToBeginning();
			m_tweens[i].PlayForward();
		}
	}

	private void SetDepth(int depth)
	{
		UIWidget[] widgets = this.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; i++)
		{
			widgets[i].depth += depth;
		}
	}
}
