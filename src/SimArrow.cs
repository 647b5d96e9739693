/*
 * Keeps one arrow marker that points at the selected ship. Load must run first: it loads the arrow
 * prefab, creates a copy under this object, scales it by SimDef.SIM_ARROW_SIZE and hides it.
 * Selecting a ship shows the arrow and moves it to the ship's position, and MovePosArrow moves it
 * only while the arrow is visible.
 */
using UnityEngine;

/// <summary>
/// 船位置矢印
/// </summary>
public class SimArrow : MonoBehaviour
{
    // 矢印関連
    private GameObject m_pos_select_arrow_prefab;
    private GameObject m_pos_select_arrow;

    /// <summary>
    /// 初回起動の設定を行う
    /// </summary>
    public void Load()
    {
        LoadPrefab();
        CreatePosArrow();
    }

    /// <summary>
    /// プレハブ読込
    /// </summary>
    private void LoadPrefab()
    {
        m_pos_select_arrow_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/eff_position_select_arrow.prefab") as GameObject;
    }

    /// <summary>
    /// 位置指示子作成
    /// </summary>
    private void CreatePosArrow()
    {
        // 指定座標に指示子作成
        if (m_pos_select_arrow_prefab != null)
        {
            // The copy is made only when the prefab loaded; it is parented here, scaled relative
            // to the prefab's own scale, and starts hidden.
            m_pos_select_arrow = SceneManager.Instantiate(m_pos_select_arrow_prefab) as GameObject;
            // 親子付け
            m_pos_select_arrow.transform.parent = transform;
            // 大きさを入れる
            m_pos_select_arrow.transform.localScale *= SimDef.SIM_ARROW_SIZE;
            // 初めは見えて無い状態
            m_pos_select_arrow.SetActive(false);
        }
    }

    /// <summary>
    /// 選択船変更　矢印移動
    /// </summary>
    /// <param name="ship"></param>
    public void OnSelectShip(SimShip ship)
    {
        // 矢印を見えるようにする
        SetActivePosArrow(true);
        // The arrow is shown first because MovePosArrow skips the move while the arrow is
        // inactive.
        MovePosArrow(ship);
    }

    /// <summary>
    /// 位置指示子表示切替
    /// </summary>
    /// <param name="isActive">true:表示する/false:表示しない</param>
    public void SetActivePosArrow(bool isActive)
    {
        m_pos_select_arrow.SetActive(isActive);
    }

    /// <summary>
    /// 位置指示子移動
    /// </summary>
    public void MovePosArrow(SimShip ship)
    {
        // 矢印が表示中の場合のみ移動する
        if (m_pos_select_arrow.activeSelf)
        {
            // The world position is copied once per call, so the arrow jumps to the ship and does
            // not follow it afterwards.
            m_pos_select_arrow.transform.position = ship.gameObject.transform.position;
        }
    }
}
