/*
 * Draws one slot cell in the shipyard info UI. Setup picks one of two states: if the slot has
 * object data, the active icon with its texture and build gauge is shown; if not, the inactive
 * view with the level at which the slot opens is shown. Exec is called repeatedly to refresh the
 * build countdown. When the remaining time reaches zero, CompleteUpgrade raises the object's
 * level, copies the new atk and hp from master data, saves the result to UserDataManager and
 * redraws the cell. Clicks go to ClickObjDelegate only while a SimMain exists.
 */
using UnityEngine;
using System;

/// <summary>
/// 造船所情報UIのサブオブジェクトセル
/// </summary>
public class SimShipInfoSubObjCell : MonoBehaviour
{
	//========================================
    // 変数（SerializeField）
    //========================================
    [SerializeField] GameObject m_icon_active;			// アイコン有効親
    [SerializeField] SimShipObjectIcon m_ship_obj_icon;	// 船オブジェIcon

    [SerializeField] GameObject m_gauge_root;		// ゲージのRoot
    [SerializeField] UISprite m_build_gauge;		// 建造時間のゲージ
    [SerializeField] UILabel m_build_time_label;	// 建造時間ラベル

    [SerializeField] GameObject m_icon_inactive;	// アイコン無効親
    [SerializeField] UILabel m_open_level;			// 表示レベル
    /// <summary>
    /// Click handling is connected in Awake only when a simulation is running; otherwise the button
    /// is disabled.
    /// </summary>
    [SerializeField] UIEventListener m_obj_button;	// 船オブジェクト選択ボタン

    //========================================
    // 変数（public）
    //========================================
    public int m_index;

    //========================================
	// プロパティ
    //========================================
    public Action<SimShipInfoSubObjCell> ClickObjDelegate
    {
        get { return m_clickObjDelegate; }
        set { m_clickObjDelegate = value; }
    }


    //========================================
    // 変数（public）
    //========================================
    public bool m_upgrade_completed = false;


    //========================================
    // 変数（private）
    //========================================
    Action<SimShipInfoSubObjCell> m_clickObjDelegate = null;


    /// <summary>
    /// 起動時
    /// </summary>
    private void Awake()
    {
        // コールバックの設定
        if(SimMain.GetSimMain() != null)
        {            
            // OnClickObjButton is subscribed only here, so outside the simulation this cell never
            // calls ClickObjDelegate.
            m_obj_button.onClick += OnClickObjButton;
        }
        else
        {
            // シミュレーションじゃないなら無効
            m_obj_button.gameObject.GetComponent<UIButton>().isEnabled = false;
        }
    }

	/// <summary>
    /// 実行
    /// </summary>
	public void Exec(SvShipObjectOne obj_data)
    {
		if (obj_data != null)
        {	// 船オブジェ情報がある(設定済)
			SetBuildTimeGauge(obj_data);
        }
	}

	/// <summary>
    /// セットアップ
    /// </summary>
    public void Setup(int slot, SvShipObjectOne obj_data, SvShipAllData ship_data, Action<SimShipInfoSubObjCell> clickObj)
    {
		// Stores the slot number so the click callback can tell which cell was pressed.
		m_index = slot;
        if (clickObj != null)
        {
		    this.ClickObjDelegate = clickObj;
        }

        // Non-null object data means the slot is already filled, and this flag chooses which of
        // the two parents is visible.
        bool is_int = (obj_data != null);

        // 設定済みなら船オブジェ情報をセットする
        m_icon_active.SetActive(is_int);
        m_icon_inactive.SetActive(!is_int);

        if (is_int)
        {	// 船オブジェ情報がある(設定済)
			SetTexture(obj_data.obj_id, obj_data.level);
			SetBuildTimeGauge(obj_data);
		}
		else
        {	// 船オブジェ情報がない(未設定)
			// ship_data is used only in this branch, so it must be non-null when obj_data is null.
			SetOpenLevel(slot, ship_data.ship_id, ship_data.level);
			SetBuildTimeGauge(null);	// 建造ゲージ表示を外す
		}			
	}


    //========================================
    // 表示テクスチャの設定
    //========================================
    void SetTexture( int obj_id, int level )
    {
        if( m_ship_obj_icon != null )
        {
    	    m_ship_obj_icon.SetTexture( obj_id, level );
        }
    }

    /// <summary>
    /// 建造ゲージの設定
	/// </summary>
	void SetBuildTimeGauge(SvShipObjectOne obj_data)
    {
		if (obj_data == null)
        {	// データがない
			m_gauge_root.SetActive(false);
			m_build_time_label.gameObject.SetActive(false);
		}
		else
        {	// データがある
			// The gauge and the time label are visible only while is_building equals 1.
			m_gauge_root.SetActive(obj_data.is_building == 1);	// 作成中か
			m_build_time_label.gameObject.SetActive(obj_data.is_building == 1);	// 作成中か

			if (obj_data.is_building == 1)
            {	// 作成中の場合は時間とゲージをセットする
				SetTime(obj_data);
			}
		}
	}

	/// <summary>
	/// 指定船オブジェクトの、建造時間をセットする
	/// </summary>
	/// <param name="obj_data"></param>
	void SetTime(SvShipObjectOne obj_data)
    {
		// The remaining time is the build end time minus now, truncated to whole seconds. For
		// example, an end 90.7 seconds ahead gives 90.
		TimeSpan t = TimeUtil.GetDateTime(obj_data.last_build_end_time, true) - TimeUtil.Now;

		int remain = (int)t.TotalSeconds; 

		if (remain > 0)
        {
			m_build_time_label.text = SimFunc.GetTimeString(remain);
			SetGauge(obj_data, remain);
		}
		else
        {
            // Once the end time has passed, the upgrade is applied on the client the next time the
            // cell refreshes.
            CompleteUpgrade(obj_data);
        }
	}

    public void CompleteUpgrade(SvShipObjectOne obj_data)
	{
        // Callers can check this flag after Exec or Setup to see whether an upgrade finished
        // during the refresh.
        m_upgrade_completed = true;

		// 建造済みにする
		obj_data.level += 1;
		obj_data.is_building = 0;

		// This is looked up after the level has been raised, so atk and hp come from the new
		// level's master row.
		SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level);

		obj_data.atk = obj_level_data.atk;
		obj_data.hp = obj_level_data.hp;

		// UserDataManagerを更新する
        UserDataManager.UpdateShipobj(obj_data, obj_data.user_ship_id);

		// 再表示
		SetTexture(obj_data.obj_id, obj_data.level);
		// is_building is now 0, so this call hides the gauge and the label.
		SetBuildTimeGauge(obj_data);
	}


    /// <summary>
    /// 船オブジェの進行状態ゲージのセット
    /// </summary>
    void SetGauge(SvShipObjectOne obj_data, int remain_time)
    {
		// 経過ゲージのセット
		SvShipObjectLevelData svdata_next = BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level + 1);
		float max_time = svdata_next.time;
		// The remaining time is divided by the next level's total build time as a float. For
		// example, 150 seconds left of 600 gives a fill of 1 − 0.25 = 0.75.
		m_build_gauge.fillAmount = 1f - (remain_time / max_time);
    }

    /// <summary>
    /// 開放レベルの表示
    /// </summary>
    void SetOpenLevel(int slot, int ship_id, int level)
    {
        int open_level = GetOpenLevel(slot, ship_id, level);
        // A result of 0 means no later level opens this slot, so the inactive view is hidden
        // instead of showing a level.
        if (open_level > 0)
        {
			string fmt = Localization.Get("SHIP_OBJ_OPEN_LEVEL");
			m_open_level.text = string.Format(fmt, open_level);
        }
        else
        {
            // 開放レベルがないので「無効」を非表示にする
            m_icon_inactive.SetActive(false);
        }
    }

	/// <summary>
	/// 指定スロットの開放レベルを取得（既に表示開放している場合は０） 
	/// </summary>
	int GetOpenLevel(int slot, int ship_id, int level)
	{
		int rev = 0;

		int level_max = ShipUtil.GetShipLevelMax(ship_id);

		// Searches from the current level up to level_max − 1 for the first level whose obj_list
		// has a nonzero entry at this slot. For example, if the level is 3 and the slot first
		// appears at level 5, the result is 5. Levels with missing data, or whose obj_list is too
		// short for the slot, are skipped.
		for (int i = level ; i < level_max ; i++)
		{
			SvShipLevelData level_data = BaseDataManager.GetSvShipLevelData(ship_id, i);			
			if (!(level_data == null))
			{	// 船レベルのマスタデータが存在する
				if (level_data.obj_list.Length > slot)
				{	// 欲しいスロットのデータのが存在する
					if (level_data.obj_list[slot] != 0)
					{	// 欲しいレベルで指定スロットが開放メッセージ発行
						rev = i;

						break;
					}
				}
			}
		}

		return rev;
	}


    /// <summary>
    /// 船オブジェクトボタンをクリックしたとき
    /// </summary>
    private void OnClickObjButton(GameObject go)
    {
        // The select sound plays even when no delegate is set.
        SeManager.PlaySelect();

        // コールバック
        if (this.ClickObjDelegate != null)
        {
            this.ClickObjDelegate(this);
        }
    }
}
