using UnityEngine;

/// <summary>
/// シミュレーション上の操作可能なオブジェクトの総称的クラス
/// 操作オブジェクトはこれを基底クラスとする
/// </summary>
public abstract class SimTapObject : MonoBehaviour
{
    /// <summary>
    /// オブジェクトの種類
    /// </summary>
    public TAP_OBJ_TYPE        m_obj_type;


    /// <summary>
    /// 複数配置された操作オブジェクトのインデックス
    /// </summary>
    public int       m_index;
    
    /// <summary>
    /// タップ
    /// </summary>
    public abstract void OnTapEvent();

    /// <summary>
    /// キャンセルされたとき
    /// </summary>
    public abstract void Cancel();

    /// <summary>
    /// SimTapObjectを作成しているか
    /// </summary>
    public abstract bool IsSetOK();

    /// <summary>
    /// アイコンをタップしたとき
    /// </summary>
    public virtual void OnIconTapEvent()
    {
    }

    /// <summary>
    /// ロード
    /// </summary>
    public virtual void Load(TAP_OBJ_TYPE obj_type, int idx)
    {
        // Base load for tappable objects. Subclasses that override it must still set the type and
        // the index, since other code reads these fields.
        m_obj_type = obj_type;
        m_index = idx;
    }
}
