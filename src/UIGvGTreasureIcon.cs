/*
 * Shows a row of GvG treasure icons in a grid and marks them as collected. SetList builds the row,
 * filling the first get_num icons. Each AddTreasure call fills the next empty icon and plays the
 * star animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGvGTreasureIcon : BtlUIComponent {
	const string IconName = "icon_gvg_treasure_box";

	/// <summary>
	/// Holds one icon's object and whether it has been collected. Its AddTreasure needs an
	/// Animation component with a "BattleGvgItemGet" clip.
	/// </summary>
	public class TreasureIcon{
		public int m_index;
		public GameObject m_obj;
		public bool m_got = false;

		public void AddTreasure(){
			m_got = true;
			m_obj.GetComponent<Animation>().Play("BattleGvgItemGet");
		}
	}

    [SerializeField]
    private UIGrid m_grid;
    [SerializeField]
    private GameObject m_prefab;
    [SerializeField]
    private Animation m_star_get_anim;
    [SerializeField]
    private UISprite m_anim_icon;
    [SerializeField]
    private UILabel m_label;

	List<TreasureIcon> m_icon_list;
		
	public override void Init() {
    }
    
    public override void Exec() {
    }

    /// <summary>
    /// Builds a new list every call. For example, max_num 5 and get_num 2 marks icons 0 and 1 as
    /// collected. repositionNow then asks the grid to lay the icons out again.
    /// </summary>
    public void SetList(int max_num, int get_num){
		m_icon_list = new List<TreasureIcon>();
		for(int i=0;i<max_num;i++){
			bool got = (i < get_num);
			TreasureIcon new_icon = CreateIcon(i, got);

            m_icon_list.Add(new_icon);
			if(got){
				new_icon.AddTreasure();
			}
		}
		m_grid.repositionNow = true;
	}

	/// <summary>
	/// Each icon is placed under the grid at the local origin with unit scale, leaving its final
	/// position to the grid.
	/// </summary>
	TreasureIcon CreateIcon(int index, bool got){
		GameObject new_icon_obj = GameObject.Instantiate(m_prefab);
		new_icon_obj.transform.parent = m_grid.transform;
        new_icon_obj.transform.localPosition = Vector3.zero;
		new_icon_obj.transform.localScale = Vector3.one;


		TreasureIcon icon = new TreasureIcon(){m_index = index,m_obj = new_icon_obj,m_got = got};

		return icon;
	}
	/// <summary>
	/// If SetList was never called, only the sprite and label change. When every icon is already
	/// collected, no animation plays.
	/// </summary>
	public void AddTreasure(){
		m_anim_icon.spriteName = IconName;
		m_label.text = Localization.Get("BTL_GVG_GET_TREASURE");

		if(m_icon_list != null){
			for(int i=0;i<m_icon_list.Count;i++){
				if(m_icon_list[i].m_got == false){
					m_icon_list[i].AddTreasure();
					m_star_get_anim.gameObject.SetActive(true);
					// Stop before Play restarts the star animation even if it is still running.
					m_star_get_anim.Stop();
					m_star_get_anim.Play();;
					break;
				}
			}
		}
		
	}

}
