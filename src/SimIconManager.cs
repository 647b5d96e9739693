/*
 * Keeps a fixed pool of 14 icons built from one prefab, parented under this object, scaled to 0.2
 * and left inactive until assigned. An inactive icon counts as free. SetIcon takes the first free
 * one, activates it and gives it a sprite and target. ResetIcon deactivates icons to return them
 * to the pool. Exec updates only the active icons. Load must run first, because it creates the
 * array every other method iterates.
 */
using UnityEngine;

//アイコンを動的生成するのに必要
//アイコンにクリックイベント、プレスイベント、ドラッグイベント、コライダーをつける

public class SimIconManager : MonoBehaviour
{
	GameObject m_obj_icon_prefab;

	public SimIcon[] m_sim_icon_;

	//-----------------------------------------------------------------
	/** @brief	Awake処理
	*/
	//-----------------------------------------------------------------
	void Awake()
	{
		// アイコンマネージャー自体のLayerは18 (＝HomePortBig>SimObject>Icon)
		gameObject.layer = 18;
	}

	//------------------------------------------------------------------
	/** @brief	アイコンの初期化
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	public void Load()
	{
		LoadPrefab();
		InstantiateObj();
	}

	//------------------------------------------------------------------
	/** @brief	アイコンの元になるデータ読み込み
	*/
	//------------------------------------------------------------------
	void LoadPrefab()
	{
		// The prefab is loaded once and reused for every pool slot.
		m_obj_icon_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/sim_icon.prefab") as GameObject;
	}

	//------------------------------------------------------------------
	/** @brief	アイコンのインスタンス化
	*/
	//------------------------------------------------------------------
	void InstantiateObj()
	{
		// Fixed pool size. Once all 14 icons are active, SetIcon returns null.
		int num = 14;

		m_sim_icon_ = new SimIcon[ num ];
		for( int i=0; i<num; i++ ){
			// アイコンの動的読み込み
			GameObject obj = (GameObject)SceneManager.Instantiate(m_obj_icon_prefab); 
			//サイズ調整
			float scale_rate = 0.2f;
			//sim_icon スプライトコンポーネント持ってるやつ
			SimIcon temp = obj.GetComponent<SimIcon>();

			m_sim_icon_[ i ] = temp;
			InitObj(obj, scale_rate);
		}
	}

	//------------------------------------------------------------------
	/** @brief	アイコンの初期設定
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	void InitObj(GameObject obj, float scale_rate = 1)
	{
		// ビルボードスクリプト付与
		obj.AddComponent<BillboardScript>();
		
		// Pivotでスクリプト実行
		obj.transform.parent = this.transform;
		// This multiplies the prefab's own scale, so a prefab scale of 1 becomes 0.2. Because the
		// icon is deactivated right away, SimIcon.Start later captures this reduced scale as its
		// base.
		obj.transform.localScale *= scale_rate;


		// ターゲットが見つかってから切り替わる状態
		obj.SetActive( false );
	}
	
	//------------------------------------------------------------------
	/** @brief	アイコンをセットする
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	public SimIcon SetIcon( SIM_ICON_TYPE type, GameObject target, float height_offset, float left_offset )
	{
		// The icon is activated before the sprite and target are set, which also removes it from
		// the free pool.
		SimIcon icon = GetEmptyIcon();

		// 空きがあればスプライトをセット
		if( icon != null )
		{
			icon.gameObject.SetActive( true );
			icon.SetSprite( type );
			icon.SetTarget( target, height_offset, left_offset );
			return icon;
		}

		return null;
	}

	//------------------------------------------------------------------
	/** @brief	リソースのアイコンをセットする
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	public SimIcon SetIcon( SIM_RESOURCE_ICON_TYPE type, GameObject target, float height_offset, float left_offset )
	{
		// Same flow as the other SetIcon, but resource icons build their sprite name from the enum
		// name.
		SimIcon icon = GetEmptyIcon();
		
		// 空きがあればスプライトをセット
		if( icon != null )
		{
			icon.gameObject.SetActive( true );
			icon.SetSprite( type );
			icon.SetTarget( target, height_offset, left_offset );
			return icon;
		}
		
		return null;
	}

	//------------------------------------------------------------------
	/** @brief	対象となるアイコンの取得
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	public SimIcon GetIcon( SIM_ICON_TYPE type )
	{
		// Inactive icons are searched too, and m_icon_type is not cleared on reset, so this can
		// return a pooled, inactive icon.
		foreach( var icon in m_sim_icon_ )
		{
			if( icon.m_icon_type == type )
			{
				return icon;
			}
		}

		return null;
	}

	//------------------------------------------------------------------
	/** @brief	対象となるアイコンの取得
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	public SimIcon GetIcon( GameObject target )
	{
		// Returns the first match. ResetIcon keeps the target reference, so an inactive icon can
		// still match.
		foreach( var icon in m_sim_icon_ )
		{
			if( icon.m_target_obj == target )
			{
				return icon;
			}
		}
		
		return null;
	}

	//------------------------------------------------------------------
	/** @brief	対象となるアイコンのリセット
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	public void ResetIcon( GameObject target )
	{
		// Every icon on this target is deactivated, not only the first. The target reference
		// itself is left set.
		foreach( var icon in m_sim_icon_ )
		{
			if( icon.m_target_obj == target )
			{
				icon.gameObject.SetActive( false );
			}
		}
	}

	//------------------------------------------------------------------
	/** @brief	空きのアイコンの取得
	 *  @date	2016/4/14
	*/
	//------------------------------------------------------------------
	private SimIcon GetEmptyIcon()
	{
		foreach( var icon in m_sim_icon_ )
		{
			// activeInHierarchy is false for every icon when the manager itself is inactive, so
			// every slot then looks free.
			if( !icon.gameObject.activeInHierarchy )
			{
				return icon;
			}
		}
		
		return null;
	}

	//------------------------------------------------------------------
	/** @brief	アイコンの更新処理
	*/
	//------------------------------------------------------------------
	public void Exec()
	{
		foreach( var icon in m_sim_icon_ )
		{
			// Only active icons are updated each call.
			if( icon.gameObject.activeInHierarchy )
			{
				icon.Exec();
			}
		}
	}
}
