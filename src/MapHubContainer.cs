/*
 * Holds inspector references to the parts of one hub prefab. MapHub instantiates the prefab twice:
 * the 3D copy supplies the point sprites and animation, and the 2D copy supplies the icon, badge,
 * treasure and balloon parts. UpdatePosition projects m_trans_3d into screen space through the map
 * camera, or through a GameCamera given by SetGameCamera when there is no MapMain. It then moves
 * m_trans_2d to the matching UI position and hides icons that are off screen.
 */
using UnityEngine;

public class MapHubContainer : MonoBehaviour
{
    [SerializeField]
    private GameObject conquest_no_defense_setting_icon;

    public int m_index;
    public UIButton m_icon_button;
    public GameObject m_icon_button_object;
    public UILabel m_icon_label;
    public UILabel m_icon_second_line_label;

    // point timg
    public UISprite m_map_point;
    public UISprite m_map_point_eff;
    public Animation m_map_point_animation;

    public GameObject m_badge_base;
    public UILabel m_badge_text;

    public GameObject m_map_treasure;
    public Animation m_map_treasure_animation;
    public UIButton m_map_tresure_button;
    public GameObject m_map_treasure_enable;
    public GameObject m_map_treasure_disable;
    public GameObject m_map_tresure_arrow;

    public GameObject m_icon_next;
    public GameObject m_badge_friend_share;

    public GameObject m_clear_direction;

    public GameObject m_clear_icon_object;
    public UILabel m_clear_icon_label;

    public GameObject m_title_only_icon;
    public UILabel m_title_only_label;

    public Transform m_trans_3d;
    public Transform m_trans_2d;


    public GameObject m_feature_icon1;
    public Transform m_feature_icon1_parent;
    public UILabel m_feature_icon1_text;
    public UISprite m_feature_icon1_sprite;

    public GameObject m_feature_icon2;
    public Transform m_feature_icon2_parent1;  // アイテムアイコン格納親
    public Transform m_feature_icon2_parent2;
    public UISprite m_feature_icon2_sprite1;
    public UISprite m_feature_icon2_sprite2;
    public UILabel m_feature_icon2_text;

    public Transform m_event_2d_root;   // ドロップ宝箱イベント用画面表示親

    /// <summary>
    /// When true, UpdatePosition neither repositions nor reactivates this object.
    /// </summary>
    public bool m_invisible;

    [SerializeField]
    AsyncTexture conquest_base_background;  // 制圧海域
    GameCamera gameCamera;


    public void UpdatePosition()
    {
        // Does nothing when m_invisible is set or there is no 2D transform. It also does nothing
        // when neither MapMain nor a GameCamera is available.
        if (m_trans_2d != null && m_invisible == false)
        {
            if (SingletonBase<MapMain>.Instance != null)
            {
                // The bounds accept a 64-pixel margin, so on a 1920-wide screen x from -64 to 1984
                // counts as visible. pos keeps its z, the depth from the map camera, which
                // ScreenToWorldPoint on the UI camera uses as distance.
                Vector3 pos = SingletonBase<MapMain>.Instance.m_map_camera.m_camera.WorldToScreenPoint(m_trans_3d.position);

                // 画面内にあるときだけ表示する
                if (pos.x >= -64 && pos.y >= -64 && pos.x <= Screen.width + 64 && pos.y <= Screen.height + 64)
                {
                    if (gameObject.activeSelf == false)
                    {
                        gameObject.SetActive(true);
                    }

                    m_trans_2d.position = UIManager.MainCamera.ScreenToWorldPoint(pos);
                }
                else
                {
                    // Unlike m_invisible, this hiding is undone by the next call that finds the
                    // point back in range.
                    gameObject.SetActive(false);
                }
            }
            else if (gameCamera != null)
            {
                // Same projection and margin as above, using the fallback camera.
                Vector3 pos = gameCamera.m_camera.WorldToScreenPoint(m_trans_3d.position);

                // 画面内にあるときだけ表示する
                if (pos.x >= -64 && pos.y >= -64 && pos.x <= Screen.width + 64 && pos.y <= Screen.height + 64)
                {
                    if (gameObject.activeSelf == false)
                    {
                        gameObject.SetActive(true);
                    }

                    m_trans_2d.position = UIManager.MainCamera.ScreenToWorldPoint(pos);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
    
    public void SetGameCamera(GameCamera gameCamera)
    {
        this.gameCamera = gameCamera;
    }

    public void SetActiveNonDefenseSettingIcon(bool b)
    {
        conquest_no_defense_setting_icon.SetActive(b);
    }

    public void SetConquestBaseBackgroundIcon(bool isDestroyed)
    {
        // Chooses the broken-landmark texture when destroyed and the normal one otherwise, then
        // shows the background object.
        string path = isDestroyed ?
            "Assets/Download/Textures/GvG/Map/_map_gvg_landmark_broken_.png" :
            "Assets/Download/Textures/GvG/Map/_map_gvg_landmark_08_.png";
        conquest_base_background.SetTexture(path);
        conquest_base_background.gameObject.SetActive(true);
    }
}
