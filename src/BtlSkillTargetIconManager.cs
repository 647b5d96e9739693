/*
 * Builds the skill target icon display. Targets are queued with AddSkillTargetIcon.
 * CreateSkillTargetIcon then waits a frame, wraps each target in a GroupData and gives each a draw
 * order from its z. It merges targets whose screen areas overlap, sorts each group's members left
 * to right and hands every remaining group to a pooled BtlSkillTargetIconGroup. Load must run
 * first, since it creates the pool, the queue and the layout data. ResetSkillTargetIcon hides the
 * groups and empties the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;

public class BtlSkillTargetIconManager : MonoBehaviour
{
	private const string ASSET_PATH = "Assets/Download/Data/Battle/SkillTargetIconDefineData.asset";
	/// <summary>
	/// At most 20 groups are shown at once. Any group beyond that is dropped when SearchEmpty finds
	/// no free slot.
	/// </summary>
	private const int SKILL_ICON_MAX = 20;
	[SerializeField]
	private GameObject m_skill_icon_prefab;

	private BtlSkillTargetIconDefineData m_define_data;
	private BtlSkillTargetIconGroup[] m_skill_icon_group;
	private List<BtlObject> m_target_list;

	public static string GetAssetPath { get { return ASSET_PATH; } }

	private void Awake() 
	{

	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}

	public void Load()
	{
		m_skill_icon_group = new BtlSkillTargetIconGroup[SKILL_ICON_MAX];
		m_target_list = new List<BtlObject>();
		m_define_data = ResourceLoader.Load(ASSET_PATH) as BtlSkillTargetIconDefineData;
		if (m_define_data == null)
		{
			// Editor上の初期データ作成Windowで作成出来ていなければ（ファイルが無ければ）
			// Runtimeで作った値を適用する
			m_define_data = BtlSkillTargetIconDefineData.CreateDefault();
		}
	}

	public void AddSkillTargetIcon(BtlObject btl_obj)
	{
		m_target_list.Add(btl_obj);
	}

	public void CreateSkillTargetIcon()
	{
		// Stopping coroutines first cancels a build still waiting from an earlier call. Only
		// ResetSkillTargetIcon empties the queue itself.
		StopAllCoroutines();
		if (m_target_list.Count < 1)
			return;

		StartCoroutine(_CreateSkillTargetIcon());
	}

	private IEnumerator _CreateSkillTargetIcon()
	{
		yield return 0;
		List<GroupData> works = new List<GroupData>(m_target_list.Count);
		for (int i = 0; i < m_target_list.Count; i++)
		{
			works.Add(new GroupData(m_define_data, m_target_list[i]));
		}
		//Z座標の大きい順番に加算されるようにする
		List<GroupData> order_z = works.OrderByDescending(w => w.Postion.z).ToList();
		for (int i = 0; i < order_z.Count; i++)
		{
			order_z[i].SetZOrder(i);
			order_z[i].SetTargetIconArrowZOrder(order_z.Count);
		}
		// Merging is a single pass: each surviving work absorbs every other surviving work that
		// its bounds meet, and the absorbed work is marked deleted. Bounds grow and the centre
		// moves as members join, so later tests use the enlarged group.
		for (int i = 0; i < works.Count; i++)
		{
			GroupData current_work = works[i];
			if (current_work.IsDeleted) continue;
			for (int j = 0; j < works.Count; j++)
			{
				if (i == j) continue;
				GroupData target_work = works[j];
				if (target_work.IsDeleted) continue;
				if (current_work.Intersects(target_work))
				{
					current_work.Add(target_work);
					target_work.IsDeleted = true;
				}
			}
		}

		for (int i = 0; i < works.Count; i++)
		{
			GroupData work = works[i];
			if (work.IsDeleted) continue;
			work.Sort();
			CreateSkillTargetIconGroup(work);
		}
	}

	private void CreateSkillTargetIconGroup(GroupData group)
	{
		int idx = SearchEmpty(m_skill_icon_group);
		if (idx == -1)
			return;

		// A reused slot is filled at once. A newly made slot gets its Create a frame later through
		// a coroutine, and the StopAllCoroutines call in either reset or build cancels that
		// pending Create.
		if (m_skill_icon_group[idx] != null)
		{
			m_skill_icon_group[idx].Create(group);
		}
		else
		{
			CreateInstance(m_skill_icon_group, m_skill_icon_prefab, idx);
			StartCoroutine(_CreateSkillTargetIconGroup(m_skill_icon_group[idx], group));
		}
	}

	private IEnumerator _CreateSkillTargetIconGroup(BtlSkillTargetIconGroup skill_icon_group, GroupData group)
	{
		yield return null;
		skill_icon_group.Create(group);
	}

	public void ResetSkillTargetIcon()
	{
		StopAllCoroutines();
		for (int i = 0; i < m_skill_icon_group.Length; i++)
		{
			if (m_skill_icon_group[i] == null)
				continue;

			if (!m_skill_icon_group[i].gameObject.activeSelf)
				continue;

			ResetSkillTargetIcon(i);
		}
		m_target_list.Clear();
	}

	public void ResetSkillTargetIcon(int idx)
	{
		if (idx == -1)
			return;

		// idx must point at a slot that already holds a group; only -1 is screened out.
		if (!m_skill_icon_group[idx].gameObject.activeSelf)
			return;

		m_skill_icon_group[idx].Reset();
		m_skill_icon_group[idx].gameObject.SetActive(false);
	}

	private void CreateInstance(BtlSkillTargetIconGroup[] skill_icon_group_list, GameObject prefab, int idx)
	{
		GameObject ins_obj = Instantiate(prefab);
		skill_icon_group_list[idx] = ins_obj.GetComponent<BtlSkillTargetIconGroup>();
		// The scale is read before reparenting and written back after, so the prefab size survives
		// the parent's scale.
		Vector3 org_scale = skill_icon_group_list[idx].transform.localScale;
		skill_icon_group_list[idx].transform.parent = this.transform;
		skill_icon_group_list[idx].transform.localScale = org_scale;
		// The slot is made active at once, so SearchEmpty treats it as taken even before Create
		// runs.
		skill_icon_group_list[idx].gameObject.SetActive(true);
	}

	private int SearchEmpty(BtlSkillTargetIconGroup[] skill_icon_list)
	{
		for (int i = 0; i < skill_icon_list.Length; i++)
		{
			if (skill_icon_list[i] != null)
			{
				if (!skill_icon_list[i].gameObject.activeSelf)
				{
					return i;   // 空き発見!!
				}
			}
			else
			{
				return i;   // 空き発見!!
			}
		}
		return -1;       // 使用不可
	}

	//アイコンをまとめて管理するためのインナークラス
	public class ManagedData
	{
		/// <summary>
		/// Shared by all managers. Entries are removed only by Init, so every icon added since the
		/// last Init receives UnSelectAll.
		/// </summary>
		static List<BtlSkillTargetIcon> s_icons = new List<BtlSkillTargetIcon>();
		public static void Init()
		{
			s_icons.Clear();
		}

		public static void Add(BtlSkillTargetIcon icon)
		{
			s_icons.Add(icon);
		}

		public static void UnSelectAll()
		{
			for (int i = 0; i < s_icons.Count; i++)
			{
				s_icons[i].UnSelect();
			}
		}
	}

	public class GroupData
	{
		int m_z_order;
		int m_target_icon_arrow_z_order; //アイコンと矢印を重ねて表示するときに、アイコンは正しい表示順序になるがアイコン同士が重なる。矢印は他のアイコン色を透かせて表示するため、誰の矢印か分からなくなるのを回避するためのデプス

		public List<GroupData> Groups { get; private set; }
		public int GroupCount { get { return Groups.Count; } }
		public Vector3 GroupCenter { get; private set; }
		public Vector3 OffsetGroupCenter
		{
			get
			{
				Vector3 v = Vector3.zero;
				// With GridCellHeight 7, two rows lift the group by 7 and one row by 0.
				v.y += Define.GridCellHeight * (GridRow - 1); //アイコンがy=0を使って描画しているのでその分だけ上にオフセットする
				return v;
			}
		}
		public Vector3 Postion { get; private set; }
		public Vector3 OffsetPosition
		{
			get
			{
				Vector3 v = Vector3.zero;
				v.y += SkillTarget.IsLive() ? Define.OffsetPosY_Live : Define.OffsetPosY_Dead;
				return v;
			}
		}
		public int GridColumn
		{
			get
			{
				// Grid shape by member count, columns by rows: 1 gives 1x1, 2 gives 2x1, 3 and 4
				// give 2x2, 5 and 6 give 3x2, and 7 gives 4x2. Any other count falls back to a
				// single cell.
				switch (GroupCount)
				{
					case 1: return 1;
					case 2:
					case 3:
					case 4: return 2;
					case 5:
					case 6: return 3;
					case 7: return 4;
					default: return 1;
				}
			}
		}
		public int GridRow
		{
			get
			{
				switch (GroupCount)
				{
					case 1:
					case 2: return 1;
					case 3:
					case 4:
					case 5:
					case 6:
					case 7: return 2;
					default: return 1;
				}
			}
		}
		public BtlSkillTargetIconDefineData Define { get; private set; }
		public BtlObject SkillTarget { get; private set; }
		public int Depth { get { return m_z_order * 100; } } //z序を上げる時はボタンのクリック判定を優先させたいので、Groupの外の物からアイコン以外も移動させておく
		/// <summary>
		/// Arrow depth is the arrow order times 100 plus the group's own order times 10.
		/// </summary>
		public int TargetIconArrowDepth { get { return m_target_icon_arrow_z_order * 100 + m_z_order * 10; } }

		/// <summary>
		/// Set when this work has been absorbed into another. Deleted works are skipped by both
		/// merging and display.
		/// </summary>
		public bool IsDeleted;

		/// <summary>
		/// 指定した敵の座標情報を元に、初期化（アイコンはカメラ空間、VIewport空間に配置）
		/// </summary>
		public GroupData(BtlSkillTargetIconDefineData define, BtlObject btl_obj)
		{
			Define = define;
			SkillTarget = btl_obj;
			Postion = btl_obj.transform.position;
			GroupCenter = Postion;
			Groups = new List<GroupData>();
			Groups.Add(this);
		}

		/// <summary>
		///グループ中心のビューポート座標を返す
		/// </summary>
		public Vector2 GroupViewportPoint
		{
			// The viewport depth is dropped, so bounds compare only screen x and y.
			get { return (Vector2)Camera.main.WorldToViewportPoint(GroupCenter); }
		}

		/// <summary>
		///スキルカーソルを上にずらすため、Z成分外から設定可能。
		/// </summary>
		public void SetZOrder(int z_order)
		{
			m_z_order = z_order;
		}

		/// <summary>
		///スキルカーソルを上にずらすため、Z成分外から設定可能。
		/// </summary>
		public void SetTargetIconArrowZOrder(int z_order)
		{
			m_target_icon_arrow_z_order = z_order;
		}

		/// <summary>
		///アイコングループをまとめる領域(サイズ)
		/// </summary>
		public Bounds Bounds
		{
			get
			{
				Vector3 size = Vector3.zero;
				System.Int32 column = GridColumn, row = GridRow;
				// Example: 3 members give a 2x2 grid, which is 0.08 by 0.2 in viewport units with
				// the default sizes. An orthographic size of 150 halves that to 0.04 by 0.1.
				size.x = column * Define.IconX;
				size.y = row * Define.IconY;
				//カメラをズームしても画面いっぱいのアイコン数だと処理に無理が出てくるのでそれを回避するための処理
				var corrected_ortho_size = Define.IconBaseCameraSize / Camera.main.orthographicSize;
				size *= corrected_ortho_size;
				return new Bounds(GroupViewportPoint, size);
			}
		}

		/// <summary>
		/// 指定したグループの領域と重なるか
		/// </summary>
		public bool Intersects(GroupData group)
		{
			return Bounds.Intersects(group.Bounds);
		}

		/// <summary>
		/// 指定したグループを足す
		/// </summary>
		public void Add(GroupData group)
		{
			// Copies every member of the other group, including ones it had already absorbed, then
			// recomputes the centre.
			for (int i = 0; i < group.Groups.Count; i++)
			{
				Groups.Add(group.Groups[i]);
			}
			CalcGroupCenter();
		}

		/// <summary>
		/// アイコンを左から並ぶように戦場の左端からソートする
		/// </summary>
		public void Sort()
		{
			Groups = Groups.OrderBy(item => item.Postion.x).ToList();
		}

		private void CalcGroupCenter()
		{
			// The centre becomes the midpoint of the pair of members farthest apart. Members at x
			// 0, 4 and 10 give a centre at x 5. Because dis starts at 0 and the comparison is
			// strict, members that all share one position leave the centre unchanged.
			float dis = 0f;
			for (int i = 0; i < Groups.Count; i++)
			{
				Vector3 a = Groups[i].Postion;
				for (int g = 0; g < Groups.Count; g++)
				{
					if (i <= g) 
						continue;
					Vector3 b = Groups[g].Postion;
					Vector3 c = a - b;
					float range = c.sqrMagnitude;
					if (dis < range)
					{
						GroupCenter = Vector3.Lerp(a, b, 0.5f);
						dis = range;
					}
				}
			}
			//スキルカーソルの矢印が複数重なると見た目が汚い
			//スキルカーソルが重なる場合で、画面の上にあるグループの矢印を下にずらすことで見た目を改善
			//上にあるグループはGroupCenterをビューポート座標に変換(UGUに合わせるとこの含みがややこしい)し、上にずらす
			var ortho = this.GroupViewportPoint;
			// Each member whose viewport y lies above the current centre moves the centre to that
			// member's own centre, raised by OffsetPosY_OverlapArrow. Later members are then
			// compared against the moved centre.
			for (int i = 0; i < Groups.Count; i++)
			{
				if (ortho.y < Groups[i].GroupViewportPoint.y)
				{
					var grp = Groups[i].GroupCenter;
					grp.y += Define.OffsetPosY_OverlapArrow;
					GroupCenter = grp;
					ortho = this.GroupViewportPoint;
				}
			}
		}
	}
}
