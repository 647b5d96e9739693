/*
 * Shows a ship picture in a UITexture. SetTexture builds the asset path from ship id and level and
 * starts an asynchronous load. Update steps that loader once per frame, and when it finishes it
 * turns the texture object on and assigns the loaded image. On destroy, the last requested path is
 * unloaded.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * SimShipIconパーツ
 */
public class SimShipIcon : MonoBehaviour
{
    [SerializeField] private UITexture m_ship_texture;  // 船TEX

    IEnumerator<Texture2D> m_pict_loader;    // 船画像をロードするコルーチン
    string m_crnt_pict_path = string.Empty; // 現在の画像のパス

    private void Update()
    {
        // 画像ロード
        if (m_pict_loader != null)
        {
            // MoveNext returning false means loading has finished, and Current then holds the
            // loaded texture.
            if (!m_pict_loader.MoveNext())
            {
                m_ship_texture.gameObject.SetActive(true);
                m_ship_texture.mainTexture = m_pict_loader.Current;
            }
        }
    }

    private void OnDestroy()
    {
        // 船画像ｱﾝﾛｰﾄﾞ
        if (string.IsNullOrEmpty(m_crnt_pict_path) == false)
        {
            // Only the most recently set path is recorded, so only that one is released here.
            AssetBundleManager.UnloadFile(m_crnt_pict_path);
        }

        AssetBundleManager.UnloadExec();
    }

    /// <summary>
    /// 表示テクスチャの設定
    /// </summary>
    public void SetTexture(int ship_id, int ship_level)
    {
        string path = ShipBase.GetShipTexturePath(ship_id, ship_level);
        m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>(path, true);
        m_crnt_pict_path = path;
    }
}
