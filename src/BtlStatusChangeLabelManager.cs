/*
 * Queues stat-change label requests and spawns BtlStatusChangeLabel instances from them. It spawns
 * a new label for an owner only while none of that owner's listed labels still has m_flag set.
 * Callers use either Set overload, which runs IsDrawStatus and queues a StatusLabelSet unless a
 * request with the same owner and label category is already waiting. Each Update, once m_start_ok
 * is true, eligible requests are instantiated and every listed label gets its Exec call. Labels
 * remove themselves through Destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtlStatusChangeLabelManager : MonoBehaviour
{
    public GameObject m_label_prefab;               // ラベルのプレハブ

    public class StatusLabelSet
    {
        public BtlObject owner = null;              // 持ち主
        public PASSIVE_TYPE passive_type;           // パッシブタイプ
        public STATUS_CHANGE_TYPE st_type;          // 行動タイプ
        public float val;                           // 上昇/ダウン率
        public bool up;                             // 上昇かどうか
        public string str;                          // ローカライズ後の文字列
        public ST_CHANGE_LABEL_TYPE type;           // 能力値変動ラベルタイプ
    }

    /// <summary>
    /// These are the labels that Update drives each frame. Entries are added in SetRequestLabel and
    /// removed only through Destroy.
    /// </summary>
    public List<BtlStatusChangeLabel> m_label_list = new List<BtlStatusChangeLabel>( ); 
    /// <summary>
    /// These are pending requests waiting for their owner's current label to clear its flag. They
    /// are keyed by owner plus label category.
    /// </summary>
    public List<StatusLabelSet> m_req_list = new List<StatusLabelSet>(); 

    public bool m_start_ok;                         // 準備OKフラグ

    /// <summary>
    /// 初期化
    /// </summary>
	void Start()
	{
        // Update does nothing until something else sets this to true; requests made before then
        // stay queued.
        m_start_ok = false;
	}

    /// <summary>
    /// ライフサイクル
    /// </summary>
	void Update()
	{
        if( !m_start_ok ){ return; }

        // 開始リクエストがあったらラベルを出す
        SetRequestLabel( );

        // ラベルのオブジェクトのライフサイクル
        for( int i=0; i<m_label_list.Count; i++ ){
            m_label_list[i].Exec();
        }
	}

    /// <summary>
    /// ステータス変更ラベルセットへのリクエスト（スキルとかで使われる）
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="passive_type"></param>
    /// <param name="val"></param>
    public void Set( BtlObject obj, PASSIVE_TYPE passive_type, float val )
    {
        bool up;
        string name;
        ST_CHANGE_LABEL_TYPE type;

        // 能力値表示判定
        bool check = BtlStatusChangeLabel.IsDrawStatus( out up, out name, out type, obj, passive_type, val );
        if( check )
        {
            StatusLabelSet set = new StatusLabelSet();

            set.owner = obj;
            set.passive_type = passive_type;
            // NONE marks this as a request from a passive; the spawned label itself only uses
            // owner, up and str.
            set.st_type = STATUS_CHANGE_TYPE.NONE;
            set.val = val;
            set.up = up;
            set.str = name;
            set.type = type;

            // If the same owner already has a queued request of the same category, the newer
            // request is dropped, along with its direction and value.
            if( !CheckSameTypeRequest( set ) )
            {
                m_req_list.Add( set );
            }
        }
    }

    /// <summary>
    /// ステータス変更ラベルセットへのリクエスト（ナイトメア系で使われる）
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="st_id"></param>
    /// <param name="val"></param>
    /// <param name="coef"></param>
    public void Set( BtlObject obj, int st_id, float val, float coef )
    {
        // The status-change type comes from the data table row for st_id; coef does not affect the
        // result.
        StatusChangeData sc_data = DataTableManager.GetData<StatusChangeData>( st_id );

        bool up;
        string name;
        ST_CHANGE_LABEL_TYPE type;

        // 能力値表示判定
        bool check = BtlStatusChangeLabel.IsDrawStatus( out up, out name, out type, obj, sc_data.st_type, val );
        if( check )
        {
            StatusLabelSet set = new StatusLabelSet();

            set.owner = obj;
            set.passive_type = PASSIVE_TYPE.NONE;
            set.st_type = sc_data.st_type;
            set.val = val;
            set.up = up;
            set.str = name;
            set.type = type;

            if( !CheckSameTypeRequest( set ) )
            {
                m_req_list.Add( set );
            }
        }
    }

    /// <summary>
    /// リクエストされたラベルセットを検索（終わり次第、ラベルをスポーン）
    /// </summary>
    void SetRequestLabel()
    {
        for( int i=0; i<m_req_list.Count; i++ )
        {
            // A request waits in the queue while its owner still has a flagged label, and is
            // checked again on later frames.
            if( !CheckPlayingLabel( m_req_list[i] ) )
            {
                SetRequestLabel( m_req_list[i] );
                m_req_list.Remove( m_req_list[i] );
            }
        }
    }

    /// <summary>
    /// 能力値表示を登録
    /// </summary>
    /// <param name="set"></param>
    void SetRequestLabel( StatusLabelSet set )
    {
        GameObject obj = SceneManager.Instantiate( m_label_prefab ) as GameObject;
        // Labels are parented under this manager so they share its transform hierarchy; Exec then
        // sets their world position each frame.
        obj.transform.parent = this.transform;
        BtlStatusChangeLabel label = obj.GetComponent<BtlStatusChangeLabel>();

        // Only instances that carry the label component are initialized and added to the list that
        // Update iterates.
        if( label != null )
        {
            label.Set( set.owner, set.up, set.str );
            m_label_list.Add( label );
        }
    }

    /// <summary>
    /// 再生中かチェック
    /// </summary>
    /// <returns></returns>
    public bool CheckPlayingLabel( StatusLabelSet set )
    {
        for( int i=0; i<m_label_list.Count; i++ )
        {
            // A label with m_flag set counts as playing. Null entries are skipped, and labels for
            // other owners are ignored.
            if( m_label_list[i] != null && m_label_list[i].m_owner == set.owner && m_label_list[i].m_flag ) return true;
        }

        return false;
    }

    /// <summary>
    /// ラベルの掃除
    /// </summary>
    /// <param name="label"></param>
    public void Destroy( BtlStatusChangeLabel label )
    {
        // The label is taken out of the list before its GameObject is destroyed, so Update no
        // longer calls Exec on it.
        m_label_list.Remove( label );
        GameObject.Destroy( label.gameObject );
    }

    /// <summary>
    /// 同じ種類のリクエストがないかチェック
    /// </summary>
    /// <param name="set"></param>
    /// <returns></returns>
    public bool CheckSameTypeRequest( StatusLabelSet set )
    {
        for( int i=0; i<m_req_list.Count; i++ )
        {
            // Matching uses owner and label category only, so ATK_UP and ATK_DOWN for one owner
            // count as the same request.
            if( m_req_list[i] != null && m_req_list[i].owner == set.owner && m_req_list[i].type == set.type ) return true;
        }

        return false;
    }
}
