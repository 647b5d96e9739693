/*
 * Shows a ship object picture in a UITexture. A path, or an object id and level, starts an
 * asynchronous load; Update steps the loader each frame and shows the texture when it finishes.
 * SetTextureThin also sets the texture to partial transparency. On destroy, the last requested
 * path is unloaded.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * SimShipObjectIconパーツ
 */
public class SimShipObjectIcon : MonoBehaviour
{
    // 船オブジェTEX
    [SerializeField] UITexture m_obj_texture;

    IEnumerator<Texture2D> m_pict_loader = null;    // 船オブジェ画像をロードするコルーチン
    /// <summary>
    /// This is on a 0–255 scale; 190 / 255 is about 0.745 opacity.
    /// </summary>
    float m_alpha = 190f;                           // alpha
    string m_crnt_pict_path = string.Empty;         // 現在の画像のパス

    private void Update()
    {
        // 画像ロード
        if (m_pict_loader != null)
        {
            // MoveNext returning false means loading has finished, and Current then holds the
            // loaded texture.
            if (!m_pict_loader.MoveNext())
            {
                m_obj_texture.gameObject.SetActive(true);
                m_obj_texture.mainTexture = m_pict_loader.Current;
            }
        }
    }

    private void OnDestroy()
    {
        // 船オブジェ画像ｱﾝﾛｰﾄﾞ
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
    public void SetTexture(string path)
    {
        m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>(path, true);
        m_crnt_pict_path = path;
    }

    /// <summary>
    /// 表示テクスチャの設定
    /// </summary>
    public void SetTexture(int obj_id, int obj_level)
    {
        string path = ShipObject.GetShipObjctTexturePath(obj_id, obj_level);
        SetTexture(path);
    }

    /// <summary>
    /// 表示テクスチャの設定(半透明)
    /// </summary>
    public void SetTextureThin(int obj_id, int obj_level)
    {
        SetTexture(obj_id, obj_level);
        // The alpha is set on the UITexture right away, even before the load finishes; plain
        // SetTexture leaves the alpha as it is.
        m_obj_texture.alpha = m_alpha/ 255;
    }
}
