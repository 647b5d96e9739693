/*
 * One row of the ship dock list, showing a ship's name, level, equipment skills and picture. Setup
 * fills the row from the ship data and binds the click handler. A ship at level 0 is shown as not
 * registered and its button is disabled. SetTexture starts an asset load, Update polls it each
 * frame until it ends, and OnDestroy unloads the last path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 船ドックリスト内セル
/// </summary>
public class ShipyardListCell : MonoBehaviour
{
    [SerializeField] private UILabel m_name = null;
    [SerializeField] private UILabel m_skill_label = null;
    [SerializeField] private UITexture m_icon_texture = null;
    [SerializeField] private UILabel m_lv_text = null;

    [SerializeField] private GameObject m_select_icon;
    [SerializeField] private UIButton m_select_button;
    

    [SerializeField] private GameObject m_not_building_view;
    
    /// <summary>
    /// Pending asset load; while it is set, Update advances it once per frame.
    /// </summary>
    private IEnumerator<Texture2D> m_pict_loader = null;
    /// <summary>
    /// Path of the picture in use, used to skip reloading the same path and to know what to unload.
    /// </summary>
    private string m_crnt_pict_path = string.Empty;

    [SerializeField] private bool m_is_building;

    /// <summary>
    /// True only for a registered ship, meaning one above level 0.
    /// </summary>
    public bool IsBuildeing => m_is_building;
    
    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // 画像待ち.
        if (m_pict_loader != null)
        {
            // When MoveNext returns false, the load is over and Current holds the result.
            if (m_pict_loader.MoveNext() == false)
            {
                Texture2D tex = m_pict_loader.Current;
                if (tex == null)
                {
                    m_icon_texture.mainTexture = null;
                    // A failed load hides the picture with alpha 0 instead of leaving the old one
                    // shown.
                    m_icon_texture.alpha = 0;
                }
                else
                {
                    m_icon_texture.mainTexture = tex;
                    m_icon_texture.alpha = 1;
                }

                // Clearing the loader stops the polling until SetTexture starts another load.
                m_pict_loader = null;
            }
        }
    }

    private void OnDestroy()
    {
        if( !string.IsNullOrEmpty(m_crnt_pict_path) )
        {
            AssetBundleData.Unload(m_crnt_pict_path, true);
        }
    }

    public void Setup(SvShipAllData ship_all_data, EventDelegate onclick)
    {
        SetShipData(ship_all_data);
        
        EventDelegate.Set(m_select_button.onClick, onclick);
    }

    public void SetSelect(bool on)
    {
        m_select_icon.SetActive(on);
    }
    
    private void SetShipData(SvShipAllData ship_all_data)
    {
        var ship_data = BaseDataManager.GetSvShipData(ship_all_data.ship_id);
        
        SetName(ship_data.ship_name);
        SetSkillLabel(ship_all_data);
        SetTexture(ship_all_data.ship_id, ship_all_data.level);
        
        // Level 0 marks a ship that is not registered: no level text, the overlay is shown and the
        // row cannot be clicked.
        if (ship_all_data.level == 0)
        {
            m_lv_text.text = string.Empty;

            // 船籍未登録
            m_is_building = false;
            m_not_building_view.SetActive(true);
            m_select_button.isEnabled = false;
        }
        else
        {
            SetLevel(ship_all_data.level);
            
            // 船籍登録済み
            m_is_building = true;
            
            m_not_building_view.SetActive(false);
			
            m_select_button.isEnabled = true;
        }
    }

    private void SetName(string ship_name)
    {
        m_name.text = ship_name;
    }
    
    /// <summary>
    /// レベル設定
    /// </summary>
    public void SetLevel(int level)
    {
        var format = Localization.Get("COMMON_ICON_LEVEL");

        // Levels below 1 are shown as 1.
        if (level <= 0) level = 1;
        m_lv_text.text = string.Format(format, level);
    }
    
    private void SetSkillLabel(SvShipAllData ship_all_data)
    {
        var text = string.Empty;
                
        //装備スキル名を表示
        for (var equip_index = 0; equip_index < BtlDef.SHIP_EQUIP_MAX; equip_index++)
        {
            //配列外参照防止
            if (ship_all_data.skill_id == null || 
                ship_all_data.skill_id.Length <= equip_index) continue;
                    
            // Empty slots and unknown ids give null and add nothing to the text.
            var cl_equip_data = ShipUtil.GetEquipData(ship_all_data.skill_id[equip_index]);
            if (cl_equip_data != null)
            {
                // The label format depends on whether the equipment is active on this ship.
                if (ShipUtil.IsActiveEquip(cl_equip_data, ship_all_data))
                {
                    //アクティブ化されているスキル表示
                    text += string.Format(Localization.Get("SHIPYARD_EQUIP_LABEL_ACTIVE_BLACK"), 
                        BaseDataManager.GetBaseData().heroSkillList[cl_equip_data.skill_id].name);
                }
                else
                {
                    //アクティブ化されていないスキル表示
                    text += string.Format(Localization.Get("SHIPYARD_EQUIP_LABEL_NONACTIVE"), 
                        BaseDataManager.GetBaseData().heroSkillList[cl_equip_data.skill_id].name);
                }

                // A line break follows every filled slot except the last index, so filled slots 0
                // and 1 out of 3 give two lines each ending in a break.
                if (equip_index < BtlDef.SHIP_EQUIP_MAX - 1)
                    text += "\n";
            }
        }
                
        m_skill_label.text = text;
    }
    
    /// <summary>
    /// 船画像設定
    /// </summary>
    public void SetTexture(int ship_id, int level)
    {
        string path = ShipBase.GetShipTexturePath(ship_id, level);
        // An empty path keeps whatever picture is shown.
        if( string.IsNullOrEmpty(path) )
        {
            return;
        }
        
        // 指定の画像と違うなら。
        if( path.Equals(m_crnt_pict_path) == false )
        {
            // The previous bundle is unloaded only if a picture is actually shown from it.
            if (m_icon_texture.mainTexture != null && 
                !string.IsNullOrEmpty(m_crnt_pict_path))
            {
                m_icon_texture.mainTexture = null;
                //今の画像をUnloadしておく
                AssetBundleData.Unload(m_crnt_pict_path, true);
            }
            //次の画像を設定
            m_crnt_pict_path = path;
            // The path is recorded before loading, so OnDestroy can unload it even if the load
            // does not finish.
            m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>(path, true);
        }
    }
}
