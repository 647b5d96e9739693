/*
 * Shows a tappable icon over a sim character that offers one of several pending unit
 * communications. SetSimChara stores the target and the candidate list, picks one entry by
 * priority and sets the matching sprite and animation, while Update keeps the icon on the target
 * each frame. A click either requests a drama or starts a speech balloon, then removes the chosen
 * entry from the candidate list. A coroutine then waits for the drama or balloon, saves
 * completion, shows any item reward dialog and deactivates the icon. A static flag makes every
 * icon ignore clicks while a drama runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class SimUnitIcon : MonoBehaviour {

	[System.Serializable]
	public class IconDef
	{
		public UNIT_COMMU_TYPE type;
		public string sprite_name;
		public string animation_name;
	}
	[SerializeField] IconDef[] m_settings;
	[SerializeField] private UnityEngine.Vector3 offset = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

	[SerializeField] Animation	m_animation;
	[SerializeField] UIWidget	m_depth_widget;
	[SerializeField] UISprite	m_icon;
	[SerializeField] Transform	m_root;

	/// <summary>
	/// Earlier entries win: GetCommuByPriority checks these types in this order before falling back
	/// to item-bearing or random candidates.
	/// </summary>
	static UNIT_COMMU_TYPE[] s_priority = new UNIT_COMMU_TYPE[] {
		UNIT_COMMU_TYPE.RENTAL,
		UNIT_COMMU_TYPE.ENCOUNTER,
		UNIT_COMMU_TYPE.AWAKENING,
		UNIT_COMMU_TYPE.QUEST
	};
	
	SimChara m_target;
	List<UnitCommunicate> m_candidate;

	UnitCommunicate m_current;

	public UnitCommunicate GetUnitCommunicate { get { return m_current; } }
	SimSerifBalloon m_balloon;

	/// <summary>
	/// Shared by all icons; set when a drama is requested and cleared once the waiting coroutine
	/// sees that drama finish.
	/// </summary>
	static bool s_is_drama_playing = false;
	
	void Awake()
	{
		// ゲームオブジェクトみたいに使いたいなぁ
		m_balloon = SimSerifBalloon.Create();
		m_balloon.gameObject.SetActive(false);
		this.gameObject.AddComponent<BillboardScript>();
	}
	/// <summary>
	/// Must run after Awake, because it reparents the balloon created there, and candidate must be
	/// non-empty, since the chosen entry's type is read right away.
	/// </summary>
	public void SetSimChara(SimChara target, List<UnitCommunicate> candidate)
	{
		m_target = target;
		m_candidate = candidate;
		m_balloon.transform.parent = transform.parent;
		m_balloon.transform.localScale = Vector3.one;
		gameObject.layer = LayersDefine.UI_3D;
		m_current = GetCommuByPriority();
		
		SetIconPicture(m_current.type);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_target != null)
		{
			this.transform.position = m_target.transform.position;
			m_balloon.transform.position = this.transform.position;
			
			// Depth is set from camera distance only while it is still zero: an icon 12.6 units
			// away gets depth -12, so nearer icons get larger depth values.
			if(m_depth_widget.depth == 0)
			{
				float dist = Vector3.Distance(Camera.main.transform.position, transform.position);
				m_depth_widget.depth = -(int)dist;
			}
		}
		else
		{
			// Desstroy代わりに消去
			this.gameObject.SetActive(false);
		}
	}
	
	// アイコンを消す (触れない)
	public void HideIcon()
	{
		m_root.gameObject.SetActive(false);
	}

	void OnClick()
	{
		// 劇中の時は触れない
		if(s_is_drama_playing)
		{
			return;
		}
		// ライセンサ未取得等の理由でターゲットが生成されていない時は無反応
		if(m_target == null)
			return;
		// アイコン本体の見かけが消えてる時は反応しない。
		if(!m_root.gameObject.activeSelf)
			return;
		
		// A drama name of "NONE" is treated the same as no drama, so the speech balloon is used
		// instead.
		if(!string.IsNullOrEmpty(m_current.drama_name) && (m_current.drama_name != "NONE"))
		{
			SimMain.GetSimMain().RequestDrama(m_current);

			// アイコン消去
			m_root.gameObject.SetActive(false);		// アイコンが触れない
			
			s_is_drama_playing = true;
		}
		else
		{
			// The balloon only speaks if the crew id is in the user's crews, but the icon is
			// hidden either way.
			if(UserDataManager.Crews.ContainsKey(m_current.user_crew_id))
			{
				m_balloon.Begin(DataTableManager.GetText(m_current.serif.text_id), new CrewWork(m_current.user_crew_id));
			}
			m_root.gameObject.SetActive(false);		// アイコンが触れない
		}
		// Removing the entry from the caller's list means a later GetCommuByPriority on that list
		// cannot pick it again.
		m_candidate.Remove(m_current);

		StartCoroutine(WaitForTalkDone());
	}
	
	/// <summary>
	/// An item reward counts as present when the serif exists and its item_category is nonzero.
	/// </summary>
	bool IsItemAvailable(UnitCommunicate uc)
	{
		if(uc == null)
			return false;
		if(uc.serif == null)
			return false;
		
		if(uc.serif.item_category == 0)
			return false;
		return true;
	}
	
	IEnumerator WaitForTalkDone() 
	{
		// ドラマの終了待ち
		if(!string.IsNullOrEmpty(m_current.drama_name))
		{
			while (!DramaDataManager.IsFinished) 
			{
				yield return null;
			}
			s_is_drama_playing = false;
		}
		else
		{
			while(!m_balloon.IsFinished)
			{
				yield return null;
			}
		}
		
		// Completion is saved only after the drama or balloon has finished, and any item dialog is
		// awaited before the icon deactivates.
		SimMain.GetSimMain().SaveUnitCommunicateDone(m_current);
		
		// アイテムゲットダイアログ
		if(IsItemAvailable(m_current))
		{
			yield return StartCoroutine(ShowItemGetDialog());
		}
		
		gameObject.SetActive(false);
		yield break;
	}

	/// <summary>
	/// アイテムゲットダイアログ表示.
	/// </summary>
	IEnumerator ShowItemGetDialog()
	{
		bool dialog_closed = false;
		
		var sv = m_current.serif;
		// The callback sets a local captured by the lambda, which the loop below polls once per
		// frame.
		ItemUtil.ShowItemGetDialog(sv.item_category, sv.item_id, sv.item_num, (WindowResponse.Reply rep) => {
			dialog_closed = true;
		});
		
		while(!dialog_closed)
		  yield return null;
	}
	
	void SetIconPicture(UNIT_COMMU_TYPE type)
	{
		// When several entries share a type, FindLast makes the last one in m_settings win; with
		// no match, the sprite and animation stay as they were.
		IconDef def = System.Array.FindLast<IconDef>(m_settings, i => i.type == type);
		if(def != null)
		{
			m_icon.spriteName = def.sprite_name;
			m_animation.Play(def.animation_name);
		}
		
	}
	
	UnitCommunicate GetCommuByPriority()
	{
		if(m_candidate.Count == 0)
			return null;
		
		foreach(UNIT_COMMU_TYPE type in s_priority)
		{
			foreach(UnitCommunicate comu in m_candidate)
			{
				if(comu.type == type)
				{
					return comu;
				}
			}
		}
		//アイテムがあるコミュニケーションがあればそっちを優先
		foreach(UnitCommunicate comu in m_candidate)
		{
			if(IsItemAvailable(comu))
			{
				return comu;
			}
		}
		// ランダム抽選
		int idx = UnityEngine.Random.Range(0, m_candidate.Count);
		return m_candidate[idx];
	}
	
	public static SimUnitIcon Instantiate()
	{
		string ASSET_NAME = "Assets/Resources/Prefabs/Interfaces/Sim/sim_unit_icon.prefab";
		var loadobj = ResourceLoader.Load(ASSET_NAME);

		GameObject new_object = (GameObject)Object.Instantiate(loadobj);
		
		// The component is searched for in the children of the new prefab instance, not only on
		// its root.
		return new_object.GetComponentInChildren<SimUnitIcon>();
	}
}
