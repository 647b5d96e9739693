/*
 * Keeps one floating name label per landmark whose table entry enables name display, keyed by
 * landmark id. Add creates or replaces a label under this object, SetActive shows or hides it, and
 * LateUpdate places every label at its target's position, raised by the landmark's icon height.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シムの建物の名札 (ClLandmarkData.is_display_nameの建物の上に名前を出す).
/// </summary>
public class SimBuildingNameTagManager3D : SingletonBase<SimBuildingNameTagManager3D>
{
	class NameTag
	{
		public GameObject	target;
		public float		height;
		public UILabel		label;
	}

	/// <summary>
	/// Keyed by landmark id, so a second Add for the same id replaces the entry instead of adding
	/// another label.
	/// </summary>
	Dictionary<int, NameTag> m_tag_list = new Dictionary<int, NameTag>();

	/// <summary>
	/// 建物の名札を作る. 同じランドマークの名札は作りなおす.
	/// </summary>
	public void Add(int landmark_id, GameObject target)
	{
		ClLandmarkData landmark_data = DataTableManager.GetData<ClLandmarkData>(landmark_id);
		if (landmark_data == null || landmark_data.is_display_name == 0)
		{
			return;
		}

		NameTag tag;
		if (m_tag_list.TryGetValue(landmark_id, out tag))
		{
			// The dictionary entry is overwritten below, so without this the old label object
			// would stay in the scene with no reference to it.
			Destroy(tag.label.gameObject);
		}

		GameObject go = new GameObject("name_tag_" + landmark_id);
		go.layer = (int)GameDef.Layer.Read;
		go.transform.parent = transform;

		tag = new NameTag();
		tag.target = target;
		tag.height = landmark_data.icon_height;
		tag.label = go.AddComponent<UILabel>();
		tag.label.text = DataTableManager.GetText(landmark_data.name);
		m_tag_list[landmark_id] = tag;
	}

	/// <summary>
	/// 名札の表示切りかえ.
	/// </summary>
	public void SetActive(int landmark_id, bool active)
	{
		NameTag tag;
		if (m_tag_list.TryGetValue(landmark_id, out tag))
		{
			tag.label.gameObject.SetActive(active);
		}
	}

	void LateUpdate()
	{
		foreach (NameTag tag in m_tag_list.Values)
		{
			if (tag.target != null)
			{
				// A label whose target is gone keeps its last position. LateUpdate runs after all
				// Update calls, so labels follow targets that moved this frame.
				tag.label.transform.position = tag.target.transform.position + Vector3.up * tag.height;
			}
		}
	}
}
