/*
 * Shows a level-up text effect in the main UI layer that tracks a world object on screen and
 * destroys itself when its animation stops. Create instantiates the prefab and calls Setup, which
 * sets both labels and places the effect. Update then repositions it on each frame.
 */
using UnityEngine;

/// <summary>
/// 拠点レベルアップ演出.
/// </summary>
public class SimLevelUpAnimation : MonoBehaviour
{
    #region SerializeField

    [SerializeField]
    private UILabel m_text;

    [SerializeField]
    private UILabel m_text_shadow;

    #endregion

    #region Private Variables

    private GameObject m_target_obj = null;
    private Vector3 m_offset = Vector3.zero;

    #endregion

    #region Mono Functions

    private void Update()
    {
        // Repositioned before the check, so the last frame still follows the target.
        MovePos();

        // The object is destroyed on the first frame in which its Animation is no longer playing.
        if (GetComponent<Animation>().isPlaying == true)
        {
            return;
        }
        Destroy(gameObject);
    }

    #endregion

    /// <summary>
    /// 生成.
    /// </summary>
    /// <param name="target">対象ゲームオブジェクト.</param>
    /// <param name="offset">位置オフセット.</param>
    public static void Create(GameObject target, Vector3 offset)
    {
        var prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/landmark_levelup_anim.prefab") as GameObject;
        var instance = Object.Instantiate(prefab);

        var parent_transform = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);

        instance.transform.parent = parent_transform;
        instance.transform.localScale = Vector3.one;

        var script = instance.GetComponent<SimLevelUpAnimation>();
        // Uses the localized text for the SIM_UPGRADE_COMPLETE key; the other overload takes the
        // text directly.
        script.Setup(target, offset, Localization.Get("SIM_UPGRADE_COMPLETE"));
    }

    public static void Create(GameObject target, Vector3 offset, string text)
    {
        var prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/landmark_levelup_anim.prefab") as GameObject;
        var instance = Object.Instantiate(prefab);
        
        var parent_transform = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
        
        instance.transform.parent = parent_transform;
        instance.transform.localScale = Vector3.one;
        
        var script = instance.GetComponent<SimLevelUpAnimation>();
        script.Setup(target, offset, text);
    }

    /// <summary>
    /// 設定.
    /// </summary>
    /// <param name="target">対象ゲームオブジェクト.</param>
    /// <param name="offset">位置オフセット.</param>
    public void Setup(GameObject target, Vector3 offset, string text)
    {
        m_target_obj = target;
        m_offset = offset;

        m_text.text = text;
        m_text_shadow.text = text;

        MovePos();
    }

    /// <summary>
    /// ターゲットの位置に合わせる.
    /// </summary>
    private void MovePos()
    {
        // Without a main camera the target cannot be projected, so the effect removes itself.
        if (Camera.main == null)
        {
            Destroy(gameObject);
            return;
        }

		// If the target is gone, the effect keeps its last position.
		if (m_target_obj != null)
		{
			// The world position goes to screen space through the main camera and then back to
			// world space through the UI camera at depth 1; z is flattened to 0 and the offset
			// added.
			Vector3 screen_pos = Camera.main.WorldToScreenPoint(m_target_obj.transform.position);
			screen_pos.z = 1.0f;
			Vector3 v = UIManager.MainCamera.ScreenToWorldPoint(screen_pos);
			v.z = 0.0f;
			transform.position = v + m_offset;
		}
    }
}
