/*
 * Keeps a singleton pool of GameObjects for each prefab entry, and the dictionary key is the
 * entry's position in m_pool_data. A subclass passes itself as Type; Awake registers the first
 * instance, destroys later ones and then calls OnSingletonAwake. LoadPoolObject must run before
 * GetPooledObject, Relase, RelaseAll or the refresh pass use pool_obj, because they index it
 * directly. An object is checked out by activating it and given back by deactivating it, so
 * activeSelf is the only in-use flag. When m_reflesh_interval is positive, each enable starts one
 * coroutine per entry that periodically destroys inactive objects above that entry's
 * prepare_count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExtensionMethods;

/// <summary>
/// オブジェクトプールの基底クラス
/// Fireとかは、Typeが欲しい時があるので、MonoBehaviourのため
/// </summary>
public class ObjectPoolBase<Type> : MonoBehaviour where Type : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake whose component casts to Type; nothing in this class resets it, so it
    /// keeps pointing at that component.
    /// </summary>
    static private Type s_Instance = null;              //　インスタンスへのスタティック参照
    static public Type Instance { get { return s_Instance; } }

    //<---- Serialize メンバ ------------------------------------------
    [SerializeField]
    protected PoolData[] m_pool_data = null;            // プールデータ
    /// <summary>
    /// Any value of zero or below turns the refresh off, because OnEnable only starts it when the
    /// value is above zero; a positive value is also the wait, in seconds, between passes.
    /// </summary>
    [SerializeField]
    protected float m_reflesh_interval = -1f;           // 未使用のオブジェクトの削除間隔。-1f で、削除なし。

    //<---- プライベートメンバ ----------------------------------------
    protected Dictionary<int, List<GameObject>> pool_obj;    // ポリモーフィズムを意図して、GameObjectで管理

    /////
    /// @brief   シングルトンの生成. 既にインスタンスがある場合は自身を破棄する.
    /////
    private void Awake()
    {
        // A second pool of the same Type destroys its whole GameObject, not just this component,
        // so the first registered one stays the Instance.
        if (s_Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        // The cast through object lets the generic base store itself in the Type slot; if the
        // subclass did not pass itself as Type, the as-cast yields null and the object is
        // destroyed below.
        s_Instance = (object)this as Type;
        if (s_Instance == null)
        {
            Destroy(gameObject);
            return;
        }
        OnSingletonAwake();
    }

    //---------------------------------------------------------------------
	/*!
	 *  @brief  オブジェクトプールの作成.
     *  @note
     *  　for文でPoolをLoadしているので、Awakeする前に全体のMonoBehaviourが初期化されているので、参照できる
     *  　ObjectPoolを継承したクラスの処理前にこれを実行したいときは、LateでOK.
     */
    public virtual void LoadPoolObject()
    {
        // 存在するパターン分を作成する
        // サイズ否定が怖いので、Poolデータに対して、StreamObjectがどれだけあるか
        pool_obj = new Dictionary<int, List<GameObject>>(m_pool_data.Length);
        // Entry i becomes dictionary key i, so the index given to GetPooledObject and Relase is a
        // position in m_pool_data; each list reserves max_count slots but only prepare_count
        // objects are made now, e.g. prepare 2 and max 5 gives two inactive objects and room for
        // three more on demand.
        for (int i = 0; i < m_pool_data.Length; ++i)
        {
            GameObject pool_prefab = m_pool_data[i].prefab;
            int prepare_count = m_pool_data[i].prepare_count;
            int max_count = m_pool_data[i].max_count;
            // 使用する可能性がある分の領域を予め取っておく.
            List<GameObject> list = new List<GameObject>(max_count);

            // Prewarmed copies are parented under the pool, reset to its local origin, identity
            // rotation and unit scale, then deactivated so GetPooledObject sees them as free.
            for (int j = 0; j < prepare_count; ++j)
            {
                GameObject obj = Instantiate(pool_prefab);
                obj.transform.parent = this.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                obj.SetActive(false);
                list.Add(obj);
            }
            // The dictionary is rebuilt on every call, so objects from an earlier load stay as
            // children of the pool but are no longer tracked.
            pool_obj.Add(i, list);
        }
    }

    //---------------------------------------------------------------------
    /*!
     *   @brief  使われていないオブジェクトを一つ返し、さらに使われているフラグをオンにする
     *   使われていないオブジェクトがなく、最大数を超えない場合は、
     *   新しいオブジェクトを作成して返す。
     *   @return 非表示中のオブジェクト。ない場合はnullが帰る。
     */
    public virtual GameObject GetPooledObject()
    {
        // The parameterless overload always uses the first pool entry.
        return GetPooledObject(0);
    }
    public virtual GameObject GetPooledObject(int index)
    {
        // An index that is not a loaded entry throws KeyNotFoundException; otherwise the first
        // inactive object in list order is activated and returned.
        List<GameObject> list = pool_obj[index];
        foreach (var obj in list)
        {
            if (!obj.activeSelf)
            {
                obj.SetActive(true);
                return obj;
            }
        }

        GameObject pool_prefab = m_pool_data[index].prefab;
        int max_count = m_pool_data[index].max_count;
        // The pool grows only when no inactive object is left, one object per call, up to
        // max_count; e.g. with max_count 3 and three active objects the call returns null, which
        // callers must handle.
        if (list.Count < max_count)
        {
            GameObject obj = Instantiate(pool_prefab);
            obj.transform.parent = this.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            // Unlike prewarmed objects, a newly grown one is returned already active because it is
            // handed straight to the caller.
            obj.SetActive(true);
            list.Add(obj);
            return obj;
        }
        else
        {
            return null;
        }
    }
    //---------------------------------------------------------------------
    /*!
     *  @brief  オブジェクトを解放する（ 非表示にする ）
     *  @param index　指定したプールのオブジェクトをすべて非表示にする。
     */
    public virtual void Relase(int index)
    {
        // Deactivates every object of one entry, including ones callers still hold; nothing is
        // destroyed, so all of them become reusable at once.
        foreach (GameObject obj in pool_obj[index])
        {
            obj.SetActive(false);
        }
    }
    public virtual void RelaseAll()
    {
        // Same as Relase, but over every entry in the dictionary.
        foreach (List<GameObject> list in pool_obj.Values)
        {
            foreach (GameObject obj in list)
            {
                obj.SetActive(false);
            }
        }
    }
    /////
    /// @brief   シングルトン生成時に呼ばれる処理
    /////
    protected virtual void OnSingletonAwake() { }

    /////
    /// @brief   有効時に呼ばれる処理.
    /////
    protected virtual void OnEnable()
    {
        // Refresh coroutines run only while the component is enabled: OnDisable stops them, and
        // each later enable starts a new set.
        if (m_reflesh_interval > 0f)
        {
            RefleshAll();
        }
    }

    /////
    /// @brief   無効時に呼ばれる処理.
    /////
    protected virtual void OnDisable()
    {
        // This also stops any coroutine a subclass started on this component.
        StopAllCoroutines();
    }
    //---------------------------------------------------------------------
    /*!
     *  @brief  リフレッシュを行います.
     *  long runでオブジェクトをCreateしすぎて、端末に影響を与えるということを防ぐ
     *  ためのメゾッド
     */
    protected virtual void RefleshAll()
    {
        // One coroutine per entry, each using that entry's prepare_count as its floor, so
        // prewarmed capacity survives refreshes.
        for ( int i = 0; i < m_pool_data.Length; ++i )
        {
            int prepareCount = m_pool_data[i].prepare_count;
            StartCoroutine( Reflesh( i, prepareCount ) );
        }
    }

    /////
    /// @brief  コルーチンを使って、オブジェクトを消します（毎フレームやるのはしんどいので）.
    /////
    protected virtual IEnumerator Reflesh( int index, int prepareCount )
    {
        // Loops until stopped; the first removal happens at once, then again after each wait of
        // m_reflesh_interval seconds, which is read afresh on every pass.
        while ( true )
        {
            RemoveObject( index, prepareCount );
            yield return new WaitForSeconds( m_reflesh_interval );
        }
    }

    /////
    /// @brief  リフレッシュで判定に使う
    /////
    protected virtual void RemoveObject( int index, int threshold )
    {
        if ( pool_obj.IsAny() )
        {
            List<GameObject> list = pool_obj[index];
            // Removes at most Count minus threshold objects, and only inactive ones; e.g. 7
            // objects, threshold 2 and only 3 inactive removes those 3 and leaves 4.
            if ( list.IsAny() && list.Count > threshold )
            {
                int removeCount = list.Count - threshold;
                // Iterates over a copy, because calling list.Remove while enumerating list itself
                // would break the enumeration.
                foreach ( var obj in new List<GameObject>( list ) )
                {
                    if ( removeCount == 0 ) break;

                    if ( !obj.activeSelf )
                    {
                        list.Remove( obj );
                        Destroy( obj );
                        removeCount--;
                    }
                }
            }
        }
    }

    //---------------------------------------------------------------------
    /*!
     *  @brief  配列のインデックス取得
     *  @param  pl_idx  プレイヤーのインデックス
     *  @param  ship_idx  船のインデックス
     *  @note   自分の船の数、味方の船の数、敵の船の数等の情報から
     *          配列の番号を取得する
     */
    public static int GetPoolIndex(int pl_idx, int ship_idx)
    {
        // Turns a player and ship into a flat pool index: player 0 uses ship_idx as is, and any
        // other player adds the ship count of m_player[pl_idx - 1], e.g. pl_idx 1 with 4 ships
        // there and ship_idx 2 gives 6.
        int index = 0;

        if (pl_idx > 0) //敵や味方は子の船の数を数える　0何で味方
        {
            index = BtlMain.GetBtlMain().m_player[pl_idx - 1].m_start_data.ship_data.Length + ship_idx;
        }else
        {
            index = ship_idx; //味方の船の数を加算しない
        }
        return index;
    }
}
