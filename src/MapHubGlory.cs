/*
 * Shows a crew animation on a map hub in one of three states: exploring, available, or reward
 * received. SetPositionId, SetLocationName and SetRewardStateAnim only store values. The prefab
 * and name must be set before the first ApplyRewardAvailable or ApplyRewardExplore call, because
 * that call creates the animation. Creating it hides the hub's icon and next marker, places the
 * instance at the hub's origin, and routes its button's click to the hub icon's handler and its
 * drag and press to the map camera. PlayRewardGetAnimation does nothing until one of the Apply
 * methods has created the instance.
 */
using UnityEngine;

/// -------------------------------------------------
/// 関門関連処理
public class MapHubGlory : MonoBehaviour {
    readonly string ANIM_NAME_EXOLORE = "GloryCrewSearch";  // 探索中
    readonly string ANIM_NAME_AVAILABLE = "GloryCrewGet";   // 探索可
    readonly string ANIM_NAME_GET_REWARD = "GloryCrewGet2"; // 報酬ゲット

    // 変更参照対象 //
    private MapHubContainer m_modify_target = null;
    private int position_id;
    private string titile;
    private Object prefab_crew_anim;
    private MapHubGloryCrewAnim crew_anim;

    // Use this for initialization
    void Awake () {
        // The container is cached here, and InstantiateAnim fetches it again if it is still null
        // when an Apply method runs before Awake.
        m_modify_target = gameObject.GetComponent<MapHubContainer>();
    }

    public void SetPositionId(int position_id) {
        this.position_id = position_id;
    }

    public void SetLocationName(string name) {
        titile = name;
    }

    public void SetRewardStateAnim(Object prefab) {
        this.prefab_crew_anim = prefab;
    }

    public void ApplyRewardAvailable() {
        if (crew_anim == null) {
            InstantiateAnim();
        }
        // The clip name is stored on the crew animation so it can restart the same clip when it is
        // re-enabled; the clip is then made the default clip and played.
        crew_anim.SetAnimationClipName(ANIM_NAME_AVAILABLE);
        crew_anim.anim.clip = crew_anim.anim.GetClip(ANIM_NAME_AVAILABLE);
        crew_anim.anim.Play(ANIM_NAME_AVAILABLE);
    }

    public void PlayRewardGetAnimation() {
        // If no Apply method has created the instance yet, this call does nothing.
        if (crew_anim != null) {
            crew_anim.SetAnimationClipName(ANIM_NAME_GET_REWARD);
            crew_anim.anim.clip = crew_anim.anim.GetClip(ANIM_NAME_GET_REWARD);
            crew_anim.anim.Play(ANIM_NAME_GET_REWARD);
        }
    }

    public void ApplyRewardExplore() {
        if (crew_anim == null) {
            InstantiateAnim();
        }
        crew_anim.SetAnimationClipName(ANIM_NAME_EXOLORE);
        crew_anim.anim.clip = crew_anim.anim.GetClip(ANIM_NAME_EXOLORE);
        crew_anim.anim.Play(ANIM_NAME_EXOLORE);
    }

    private void InstantiateAnim() {
        if (m_modify_target == null) {
            m_modify_target = gameObject.GetComponent<MapHubContainer>();
        }
        // The hub's own icon and next marker are hidden, and the crew animation is placed at the
        // hub's origin instead.
        m_modify_target.m_icon_button_object.SetActive(false);
        m_modify_target.m_icon_next.SetActive(false);

        // The prefab passed to SetRewardStateAnim must be a GameObject that carries
        // MapHubGloryCrewAnim, because both the cast and the GetComponent lookup depend on it.
        GameObject anim = (GameObject)Instantiate(prefab_crew_anim);
        crew_anim = anim.GetComponent<MapHubGloryCrewAnim>();
        crew_anim.transform.parent = m_modify_target.transform;
        // Setting the position and scale after parenting places the instance exactly on the hub,
        // whatever the prefab's own transform values were.
        crew_anim.transform.localPosition = Vector3.zero;
        crew_anim.transform.localScale = Vector3.one;
        crew_anim.location_name.text = titile;
        MapHubContainer hub = gameObject.GetComponent<MapHubContainer>();
        if (hub != null) {
            UIEventListener td = UIEventListener.Get(crew_anim.symbol_button);
            // The click is forwarded to whatever onClick the hub's icon button has when the click
            // happens, so the hidden icon keeps its behaviour; drags and presses go to the map
            // camera so the map can still be scrolled from the symbol.
            td.onClick = (go) => { UIEventListener.Get(hub.m_icon_button_object).onClick(go); };
            td.onDrag = OnDrag;
            td.onPress = OnPress;
        }
    }

    private void OnDrag(GameObject go, Vector2 delta) {
        MapCamera cur_camera = SingletonBase<MapMain>.Instance.m_map_camera;
        cur_camera.OnDrag(delta);
    }

    private void OnPress(GameObject go, bool pressed) {
        MapCamera cur_camera = SingletonBase<MapMain>.Instance.m_map_camera;
        cur_camera.OnPress(pressed);
    }
}
