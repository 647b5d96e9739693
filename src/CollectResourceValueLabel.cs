/*
 * Shows a floating label with a resource icon tag and amount, keeps it over a world object, and
 * destroys it once every child tween has finished. Create loads the prefab, parents it under the
 * main UI layer and calls Setup, which fills the text and places the label; after that, Update
 * keeps it following the target each frame.
 */
using UnityEngine;

/// <summary>
/// リソース獲得量ラベル
/// </summary>
public class CollectResourceValueLabel : MonoBehaviour
{
	[SerializeField]
	private UICustomLabel m_value_label;
	/// <summary>
	/// 認識しているtween全て
	/// </summary>
	UITweener[] m_tweens;

	// 追従させるターゲット(ゲームオブジェクト)
	GameObject m_target_obj;

	/// <summary>
	/// 生成
	/// </summary>
	public static void Create( RESOURCE_TYPE type, int value, GameObject target, Vector3 offset, bool is_campaign )
	{
		var go = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Sim/resource_get.prefab" ) as GameObject;
		var obj = Instantiate( go );
		Transform parent = UIManager.GetLayerTransform( PANEL_TYPE.UI_MAIN );
		obj.transform.parent = parent;
		obj.transform.localScale = Vector3.one;
		var script = obj.GetComponent<CollectResourceValueLabel>();
		script.Setup( type, value, target, offset, is_campaign );
	}

	void Awake()
	{
		// Collected once here, so tweens added to the hierarchy later are not checked by Update.
		m_tweens = transform.GetComponentsInChildren<UITweener>();
	}

	public void Setup( RESOURCE_TYPE type, int value, GameObject target, Vector3 offest, bool is_campaign )
	{
		string tagration = IconTagDef.Get_24( type );
		string render = SimFunc.GetResourcesStr( value );
		if( is_campaign )
		{
			ColorCode.ApplyColor_String( ref render, ColorType.CampaignNo );
		}
		m_value_label.SetTagText( tagration + render );
		m_target_obj = target;

		MovePos();
	}

	void Update()
	{
		MovePos();

		// すべてのtweenが完了しているか調べる
		foreach( var tween in m_tweens )
		{
			// Any tween still below factor 1 keeps the label alive; with no tweens at all, the
			// label is destroyed on its first Update.
			if( tween.tweenFactor < 1.0f )
				return;
		}

		// tweenが完了してればプレハブ削除
		Destroy( gameObject );
	}

	void MovePos()
	{
		var camera = Camera.main;
		if( camera == null )
		{
			Destroy( gameObject );
			return;
		}

		// 追従先設定
		if( m_target_obj != null )
		{
			var screen_pos = camera.WorldToScreenPoint( m_target_obj.transform.position );
			// Depth 1 is used for the conversion into the UI camera's space, then z is flattened
			// to 0 so the label sits on the UI plane.
			screen_pos.z = 1.0f;
			var vec = UIManager.MainCamera.ScreenToWorldPoint( screen_pos );
			vec.z = 0.0f;
			transform.position = vec;
		}
	}
}
