/*
 * Resizes the UIWidget on this object to one of several per-map camera limit rectangles. Load
 * looks up the serialized entry for a Type and copies its center, width and height onto the
 * widget.
 */
using UnityEngine;

public class BtlCameraMoveRange : MonoBehaviour {
	/// <summary>
	/// マップごとのカメラ制限範囲
	/// </summary>
	public enum Type {
		Normal = 0,		// 通常
		Fort,			// 撃沈フィールド
	};

	[SerializeField]
	DefineData[]			datas;

	public void Load( Type type ) {
		// The enum value is used directly as an array index, so datas needs one entry per Type in
		// declaration order (Normal at 0, Fort at 1). A shorter array throws here.
		DefineData data = datas[(int)type];
		UIWidget widget = gameObject.GetComponent<UIWidget>();
		widget.transform.position = data.Center;
		widget.width = data.Width;
		widget.height = data.Height;
	}


	[System.Serializable]
	private class DefineData {
		[SerializeField]
		string		name;		// アセットの名前
		[SerializeField]
		Vector3		m_center_pos;
		[SerializeField]
		int			m_width;
		[SerializeField]
		int			m_height;

		// アセットの名前
		public string Name {
			get { return this.name; }
		}

		// 矩形の中心位置
		public Vector3 Center {
			get { return this.m_center_pos; }
		}

		// 矩形の横幅
		public int Width {
			get { return this.m_width; }
		}

		// 矩形の縦幅
		public int Height {
			get { return this.m_height; }
		}

	} // end of 'DefineData'
}
