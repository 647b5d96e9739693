/*
 * An icon for a ship modification slot, for a ship's main cannon, or for a slot that is not open
 * yet. SetBaseObj, SetCannon and the SetShipObj overloads set the public slot, object, level and
 * ship fields, the label, the build mark and the grey tint. The user-data SetShipObj looks the
 * slot up in the ship's objdata. If the slot is empty, it shows the level that opens it, or hides
 * the icon. Setting a texture by id arms a procedure that Update runs each frame. GetTitle,
 * GetFlavor and GetParam read the stored fields and switch to cannon data when IsCannon is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ShipObjIconExtend : MonoBehaviour {}

public class ShipObjIcon : IconBase
{
	// 改造レベル箇所.
	[SerializeField] private GameObject m_level_obj;
	[SerializeField] private UILabel m_level_label;
	[SerializeField] private UILabel m_common_label;
	[SerializeField] private UISprite m_build_icon;

	/// <summary>
	/// Init sets these to -1, meaning unset.
	/// </summary>
	public int m_slot;
	public int m_obj_id;
	public int m_level;
	public int m_ship_id;
	public int m_ship_level;
	private bool m_is_cannon;
	private Procedure m_proc = new Procedure();

	/// <summary>
	/// IIconの実装.
	/// </summary>
	public override IconType IconType
	{
		get { return IconType.Obj; }
	}

	/// <summary>
	/// 生成メソッド.
	/// </summary>
	/// <returns></returns>
	public static ShipObjIcon Create()
	{
		return IconBase.Create<ShipObjIcon>(IconType.Obj);
	}

	public bool IsCannon
	{
		get { return m_is_cannon; }
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Update()
	{
		base.Update();
		if(m_common_label != null) {
			// Keeps the common label white every frame, assigning only when it has changed.
			if(m_common_label.color != Color.white) {
				m_common_label.color = Color.white;
			}
		}
		// Runs the current m_proc.Func, which is WaitSetTexture after a texture set by id.
		m_proc.Execute();
	}


	/// <summary>
	/// アイコンのデータを初期化する.
	/// </summary>
	private void Init()
	{
		m_slot = -1;
		m_obj_id = -1;
		m_level = -1;
		m_ship_id = -1;
		m_ship_level = -1;
		m_is_cannon = false;
	}

	// ベース母艦、CVS母艦、潜母母艦改装用アイコン.
	public void SetBaseObj(int obj_id, int level, int slot, int ship_id, int ship_level, bool is_button=true)
	{
		Init();
		// An obj_id of 0 leaves every field at -1 and changes no visuals.
		if(obj_id != 0)
		{
			m_slot = slot;
			m_obj_id = obj_id;
			m_level = level;
			m_ship_id = ship_id;
			m_ship_level = ship_level;

			this.SetButtonStyle(is_button);
			this.m_level_obj.gameObject.SetActive(false);
			this.m_common_label.gameObject.SetActive(false);
			this.m_build_icon.gameObject.SetActive(false);

			this.SetTexture(obj_id, level);

			GreyedOut(false);
		}
	}
	/// <summary>
	/// オープン艦船改造レベルIcon.
	/// </summary>
	/// <param name="open_level">オープン改造レベル</param>
	public void SetOpenLevelBaseObj(int open_level, int open_obj_id)
	{
		// Init is not called here, so fields from an earlier setup remain.
		this.SetButtonStyle(false);
		this.m_level_obj.gameObject.SetActive(false);
		this.m_build_icon.gameObject.SetActive(false);
		this.m_common_label.gameObject.SetActive(true);
		this.m_common_label.text = string.Format(Localization.Get("SHIP_OBJ_OPEN_LEVEL"), open_level);

		this.SetTexture(open_obj_id, open_level);
		
		GreyedOut(true);
	}

	public void SetCannon(int ship_id, int level, bool is_button=true)
	{
		Init();
		m_level = level;
		m_ship_level = level;
		m_ship_id = ship_id;
		this.SetButtonStyle(is_button);
		this.m_level_obj.gameObject.SetActive(false);
		this.m_common_label.gameObject.SetActive(false);
		this.m_build_icon.gameObject.SetActive(false);
		// This uses the base path overload, so WaitSetTexture is not armed for cannons.
		this.SetTexture(ShipObjectUtil.GetMainCannonTexturePath(ship_id, level));
		// Only set here; Init and SetShipObj clear it when the icon is reused for equipment.
		m_is_cannon = true;
	}

	// 潜母以外の改装用アイコン
	public void SetShipObj(int obj_id, int level, int slot = 0, bool is_button=true)
	{
		this.gameObject.SetActive(true);
		m_is_cannon = false;
		m_slot = slot;
		m_obj_id = obj_id;
		m_level = level;

		this.SetButtonStyle(is_button);
		this.m_level_obj.gameObject.SetActive(true);
		SvShipObjectData svSod = BaseDataManager.GetSvShipObjectData(obj_id);
		// The build mark shows while the level is below the object's number of level entries. With
		// 3 entries, level 2 shows it and level 3 hides it.
		int maxLevel = svSod.level.Length;
		bool b = level < maxLevel;
		this.m_build_icon.gameObject.SetActive(b);

		this.m_common_label.gameObject.SetActive(false);

		this.SetTexture(obj_id, level);
		GreyedOut(false);

		this.SetLevel(obj_id, level);
	}

	// ユーザーの艦船情報から改造船種を探して改造画像を設定.
	public void SetShipObj(SvShipAllData user_ship_data, int slot, bool is_button=true)
	{
		this.gameObject.SetActive(true);
		m_is_cannon = false;
		// Slots are matched on each entry's index field, not on array position.
		SvShipObjectOne user_ship_object_one = GetShipObjDataSlot(user_ship_data, slot);
		if(user_ship_object_one != null)
		{
			SetShipObj(user_ship_object_one.obj_id, user_ship_object_one.level, slot, is_button);
		}
		else
		{
			SetOpenLevelShipObj(user_ship_data, slot);
		}
	}

	private SvShipObjectOne GetShipObjDataSlot(SvShipAllData user_ship_data, int slot)
	{
		if( user_ship_data.objdata != null )
		{
			foreach(SvShipObjectOne one in user_ship_data.objdata)
			{
				if(one.index == slot)
				{
					return one;
				}
			}
		}
		return null;
	}

	private void SetOpenLevelShipObj(SvShipAllData user_ship_data, int slot)
	{
		this.SetButtonStyle(false);
		this.m_level_obj.gameObject.SetActive(false);
		this.m_build_icon.gameObject.SetActive(false);
		this.m_common_label.gameObject.SetActive(true);

		int open_level;
		int obj_id;
		if(TryGetOpenLevel(user_ship_data.ship_id, user_ship_data.level, slot, out open_level, out obj_id))
		{
			string fmt = Localization.Get("SHIP_OBJ_OPEN_LEVEL");
			m_common_label.text = string.Format(fmt, open_level);
			// A locked slot shows its object at level 1.
			this.SetTexture(obj_id, 1);
			GreyedOut(true);
		}
		else
		{
			// When no later level opens this slot, the whole icon is hidden.
			this.gameObject.SetActive(false);
		}
	}

	private void GreyedOut(bool grey)
	{
		// Grey marks a locked slot, and white a usable one.
		m_button_sprite.color = grey ? Color.grey : Color.white;
	}

	// 現在の艦船レベルより先の改装で開放される装備を返す.
	private bool TryGetOpenLevel(int ship_id, int now_level, int slot, out int open_level, out int obj_id)
	{
		open_level = 0;
		obj_id = 0;
		SvShipData svSd = BaseDataManager.GetSvShipData(ship_id);
		int maxLevel = svSd.level.Length;
		// Scans from the current level up to, but not including, the level count, and returns the
		// first level whose obj_list has a non-zero entry at slot. With now_level 2 and 5 levels,
		// it checks levels 2, 3 and 4.
		for(int lv=now_level; lv<maxLevel; lv++)
		{
			SvShipLevelData svSld = BaseDataManager.GetSvShipLevelData(ship_id, lv);
			if(svSld != null)
			{
				if(svSld.obj_list.Length > slot)
				{
					if(svSld.obj_list[slot] != 0)
					{
						open_level = lv;
						obj_id = svSld.obj_list[slot];
						return true;
					}
				}
			}
		}
		return false;
	}

	private void SetTexture(int obj_id, int level)
	{
		string tex_path = ShipObject.GetShipObjctTexturePath(obj_id, level);
		this.SetTexture(tex_path);
		// The wait procedure is armed only when a texture path exists.
		if(tex_path != null) {
			m_proc.Func = WaitSetTexture;
		}
	}

	private void WaitSetTexture()
	{
		// Runs each frame until the main texture is fully opaque, then sets the button alpha and
		// clears Func so it stops.
		if(m_main_texture.alpha < 1.0f) { return;}
		m_button_sprite.alpha = 0.9f;
		m_button_sprite.alpha = 1.0f;
		m_proc.Func = null;
	}

	/// <summary>
	/// 艦船改装アイコン基本.
	/// </summary>
	/// <param name="obj_id">改装ID</param>
	private void SetLevel(int obj_id, int level)
	{
		SvShipObjectData svSod = BaseDataManager.GetSvShipObjectData(obj_id);
		int maxLevel = svSod.level.Length;
		string mes = Localization.Get("SHIP_OBJ_LEVEL_PER_MAX");
		// For example, level 2 of an object with 5 level entries formats the text with 2 and 5.
		m_level_label.text = string.Format(mes, level, maxLevel );
	}
	public string GetTitle()
	{
		if (IsCannon)
		{
			return ShipObjectUtil.GetMainCannonName(m_ship_id, m_ship_level);
		}
		return ShipObjectUtil.GetObjName(m_obj_id);
	}

	public string GetFlavor()
	{
		if (IsCannon)
		{
			var level_d = DataTableManager.GetLevelData<ClShipLevelData>(m_ship_id, m_ship_level);
			if (level_d != null)
			{
				// Cannon text comes from the first cannon of the ship level. If either table
				// lookup fails, it falls back to the object flavor for m_obj_id.
				var cannon_d = DataTableManager.GetData<ClShipCannonData>(level_d.cannon[0]);
				if (cannon_d != null)
				{
					return DataTableManager.GetText(cannon_d.text_uid);
				}
			}
		}
		return ShipObjectUtil.GetFlavor(m_obj_id);
	}

	public string GetParam()
	{
		// Parameters go two per line, in the dictionary's enumeration order. With three entries
		// the result is the level line, then "\nA:1 B:2\nC:3".
		string result = string.Format(Localization.Get("SHIP_OBJ_LEVEL"), m_level);
		Dictionary<string, string> dic = new Dictionary<string, string>();
		if (IsCannon)
		{
			dic.Add(ShipObjectUtil.GetParamTitle(SHIP_OBJ_INFO_TYPE.ATTACK),
				ShipObjectUtil.GetParamStr(SHIP_OBJ_INFO_TYPE.ATTACK, ShipObjectUtil.GetMainCannonAtk(m_ship_id, m_ship_level)));
		}
		else
		{
			dic = ShipObjectUtil.GetParamDic(m_obj_id, m_level, m_ship_id, m_ship_level);
		}
		// If GetParamDic returns null, only the level line is returned.
		if (dic != null)
		{
			int cnt = 0;
			foreach (string key in dic.Keys)
			{
				if (cnt % 2 == 0)
				{
					result += "\n";
				}
				else
				{
					result += " ";
				}
				result += key + ":" + dic[key];
				cnt++;
			}
		}
		
		return result;
	}
}
