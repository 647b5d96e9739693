/*
 * Shows a ship equipment icon loaded from an asset bundle path and remembers the loaded path, so
 * the asset can be unloaded when the icon changes or the object is destroyed. SetTexture hides the
 * icon when the path is empty. It reloads only when the resolved full path differs from the
 * previous one; the same path twice does nothing.
 */
using UnityEngine;

public class ShipEquipIcon : MonoBehaviour
{
	[SerializeField]
	private UITexture m_icon_texture;
	
	private string m_crnt_pict_path = string.Empty;
	
	//-----------------------------------------------------------------
	/** 破壊時処理 */
	//-----------------------------------------------------------------
	private void OnDestroy()
	{
		// 展開中のアセットが残っていれば破棄する.
		if( !string.IsNullOrEmpty(m_crnt_pict_path) ){
			AssetBundleData.Unload(m_crnt_pict_path, true);
		}
	}
	
	public void SetTexture( string data_path )
	{
		if( string.IsNullOrEmpty( data_path ) ){
			m_icon_texture.gameObject.SetActive( false );
			return;
		}
		
		string asset_path = "Assets/Download/Textures/ShipEquipIcon/" + data_path;
		
		m_icon_texture.gameObject.SetActive( true );
		
		// 前回と変更がある場合読み込み
		if (!asset_path.Equals(m_crnt_pict_path)) {
			// 展開されたものがあればそれをunloadしておく
			if (m_icon_texture.mainTexture != null && !string.IsNullOrEmpty(m_crnt_pict_path)) {
				m_icon_texture.mainTexture = null;
				AssetBundleData.Unload(m_crnt_pict_path, true);
			}
			
			//項目画像差し替え
			m_crnt_pict_path = asset_path;
			AssetBundleManager.LoadFile( asset_path, true );
			Texture2D tex = (Texture2D)ResourceLoader.Load(m_crnt_pict_path);
			// When the load fails, the path stays recorded, but the icon is made invisible with
			// alpha 0 instead of being deactivated.
			if( tex == null ){
				m_icon_texture.mainTexture = null;
				m_icon_texture.alpha = 0.0f;
			}else{
				m_icon_texture.mainTexture = tex;
				m_icon_texture.alpha = 1.0f;
			}
		}
		return;
	}
}
