/*
 * Wraps a content object in a shared window frame and holds the window's open and close phases
 * until its animations finish. Create loads the frame once into a static cache and instantiates
 * it; SetContent moves the content under the window sprite, and UIManager then takes over the
 * frame. Awake picks a child Animation or, when there is none, a UIPlayTween on this object, and
 * always wires the wall sprite's TweenAlpha; OnOpen and OnClose replay the chosen path forward or
 * backward. Opening, Closing and OnClickClose call the base class only after the clip, the tween
 * flag and the wall flag all report finished, and the finish callbacks clear those flags. Scene
 * MeshRenderers are hidden once the window has opened and shown again on close.
 */
using UnityEngine;

public class SortieSelectWindowBase : WindowSystem
{
    /// <summary>
    /// Used when the inspector leaves m_AnimationName null or empty.
    /// </summary>
    private const string DEFAULT_ANIMATION_NAME = "SortieWindowOpen";
    private const string WALL_SPRITE_NAME = "common_part_bg";
    [SerializeField]
    protected string m_AnimationName = null;
    [SerializeField]
    protected UISprite m_WindowSprite = null;
    [SerializeField]
    protected UISprite m_WallSprite = null;
    [SerializeField]
    protected Collider m_ColliderButton = null;
    [SerializeField]
    protected GameObject m_Contents;

    /// <summary>
    /// Found among the children in Awake; when it is null the UIPlayTween in m_Tween is used
    /// instead, and every later method branches on which of the two is set.
    /// </summary>
    protected Animation m_Anim = null;
    protected AnimationState m_AnimState = null;

    protected UIPlayTween m_Tween = null;
    /// <summary>
    /// Set true when the tween starts and set false only by OnTweenFinished; while it is true,
    /// Opening, Closing and OnClickClose return early.
    /// </summary>
    protected bool m_TweenPlaying = false;

    protected UITweener m_WallAnim = null;
    /// <summary>
    /// Cleared only by OnWallTweenFinished, so the wall fade must finish before the window can move
    /// past its opening or closing phase.
    /// </summary>
    protected bool m_WallAnimPlaying = false;

    /// <summary>
    /// Renderers hidden by OnOpened, kept so that OnClose re-enables exactly those objects.
    /// </summary>
    private MeshRenderer[] models;

    /// <summary>
    /// Frame prefab shared by all windows, loaded on the first Create call and reused afterwards.
    /// </summary>
    private static Object s_prefab = null;

    public UISprite WindowSprite { get { return m_WindowSprite; } }
    public bool EnableCloseButton
    {
        get { return m_ColliderButton.gameObject.activeSelf; }
        set { m_ColliderButton.gameObject.SetActive(value); }
    }

    protected override void Awake()
    {
        if (string.IsNullOrEmpty(m_AnimationName))
        {
            m_AnimationName = DEFAULT_ANIMATION_NAME;
        }

        // The wall sprite must carry a TweenAlpha; its finish callback is what clears
        // m_WallAnimPlaying.
        m_WallAnim = m_WallSprite.gameObject.GetComponent<TweenAlpha>();
        m_WallAnim.onFinished.Add(new EventDelegate(OnWallTweenFinished));
        m_TweenPlaying = false;
        m_WallAnimPlaying = false;

        m_Anim = GetComponentInChildren<Animation>();

        if (m_Anim != null)
        {
            m_AnimState = m_Anim[m_AnimationName];
            // An auto-playing Animation starts on its own, so only the wall fade is started here
            // to run alongside it.
            if (m_Anim.playAutomatically == true)
            {
                m_WallAnim.enabled = true;
                m_WallAnimPlaying = true;
                m_WallAnim.Play(true);
            }
            else
            {
                m_WallAnim.enabled = false;
            }
        }
        else
        {
            m_Tween = GetComponent<UIPlayTween>();
            // The trigger is set to OnActivate just before the check below, so the tween and the
            // wall fade are started right away.
            m_Tween.trigger = AnimationOrTween.Trigger.OnActivate;
            m_Tween.playDirection = AnimationOrTween.Direction.Forward;
            m_Tween.includeChildren = true;
            m_Tween.onFinished.Add(new EventDelegate(OnTweenFinished));
            if(m_Tween.trigger == AnimationOrTween.Trigger.OnActivate)
            {
                m_TweenPlaying = true;
                m_Tween.Play(true);
                m_WallAnim.enabled = true;
                m_WallAnimPlaying = true;
            }
            else
            {
                m_WallAnim.enabled = false;
            }
        }
        // The base Awake runs after the animation fields and flags have been set up.
        base.Awake();
    }

    protected override void OnDestroy()
    {
        m_Contents = null;
        m_AnimationName = null;
        m_Anim = null;
        m_AnimState = null;
        base.OnDestroy();
    }

    /// <summary>
    /// Loads the content prefab by name, instantiates it and places it with its window under the
    /// center anchor of the given layer.
    /// </summary>
    public static T Create<T>(string content_prefab_name, PANEL_TYPE layer, string go_name = null)
	where T : MonoBehaviour
	{
		Object prefab_t = ResourceLoader.Load(content_prefab_name);
		GameObject content_go = Object.Instantiate (prefab_t) as GameObject;
		Transform layer_transform = UIManager.GetAnchorTransform (layer, UIAnchor.Side.Center);
        T content_com = Create<T>(content_go, layer_transform);

        return content_com;
	}

    /// <summary>
    /// Returns the T component of the content, not of the window, or null when the content has no
    /// such component.
    /// </summary>
    public static T Create<T>(GameObject content, Transform parent)
	where T : MonoBehaviour
	{
        if(s_prefab == null)
        {
            string path =
                "Assets/Resources/Prefabs/Interfaces/Common/sortie_select_window_base.prefab";
            s_prefab = ResourceLoader.Load(path);
        }
		GameObject window_obj = Object.Instantiate(s_prefab) as GameObject;
        window_obj.name = ("window_" + content.name);
        // The scale is saved before reparenting and restored afterwards, because assigning
        // transform.parent keeps the world scale and so changes localScale.
        Vector3 scale = content.transform.localScale;
        content.transform.parent = parent;
        if(parent != null)
        {
            Utility.SetLayerRecursively(content, parent.gameObject.layer);
        }
        content.transform.localScale = scale;
      
		SortieSelectWindowBase comp = window_obj.GetComponent<SortieSelectWindowBase> ();
		// SetContent copies the content's parent, position and scale onto the window before moving
		// the content, so the content must be placed under parent first.
		comp.SetContent (content);
		UIManager.Manage (window_obj);
		// Set after UIManager.Manage, which places the window at the origin of its parent.
		window_obj.transform.localPosition = Vector3.zero;

		return content.GetComponent(typeof(T))as T;
	}

	public static void Destroy(GameObject window)
	{
		UIManager.DestroyUIObject(window.gameObject);
	}

	public void SetContent(GameObject content)
	{
		// A null content only clears the field, and the window keeps its current parent and
		// transform.
		m_Contents = content;
		if (content != null)
		{
			Utility.SetLayerRecursively (this.gameObject, content.layer);
			this.transform.parent = content.transform.parent;
			this.transform.localPosition = content.transform.localPosition;
			this.transform.localScale = content.transform.localScale;

			// The content is recentred at unit scale inside the window sprite; a content scale of
			// 0.8 thus ends up on the window, and the content goes to 1.
			content.transform.parent = m_WindowSprite.transform;
			content.transform.localPosition = Vector3.zero;
			content.transform.localScale = Vector3.one;

            SortieSelectWindow window = content.GetComponent<SortieSelectWindow>();
            if(window != null)
            {
                // Gives a SortieSelectWindow on the content a reference to this frame.
                window.SetWindow(this);
            }
		}
	}

    protected override void OnOpen()
    {
        base.OnOpen();
        if (m_Anim != null)
        {
            // The opening clip plays from its start at half speed; OnClose plays the same clip
            // backward at full speed.
            m_AnimState.speed = 0.5f;
            m_AnimState.time = 0f;
            m_Anim.Play(m_AnimationName);
        }
        else if (m_Tween != null)
        {
            m_TweenPlaying = true;
            m_Tween.Play(true);
        }

        if (m_WallAnim != null)
        {
            m_WallAnimPlaying = true;
            m_WallAnim.Play(true);
        }

        // OnOpened runs when the base reports the window as opened.
        OpenedDelegate += OnOpened;
    }

    private void OnOpened()
    {
        // モデル非表示
        if (SceneObject.Instance != null)
        {
            SceneObject.Instance.SetEnableWhenWindowActive(false);
        }
        if (SceneManager.Instance != null)
        {
            // Every MeshRenderer under the scene manager is collected and its object hidden; the
            // array is stored for OnClose.
            models = SceneManager.Instance.gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer model in models)
            {
                model.gameObject.SetActive(false);
            }
        }
    }

    protected override void OnClose()
    {
        // モデル表示
        if (SceneObject.Instance != null)
        {
            SceneObject.Instance.SetEnableWhenWindowActive(true);
        }
        // Null until OnOpened has run; renderers destroyed in the meantime test as null and are
        // skipped.
        if (models != null)
        {
            SimChara[] box_motion;
            foreach (MeshRenderer model in models)
            {
                if (model != null)
                {
                    model.gameObject.SetActive(true);
                    box_motion = model.transform.GetComponentsInChildren<SimChara>();
                    foreach (SimChara sim in box_motion)
                    {
                        // Each SimChara under a model that is shown again restarts its idle
                        // motion.
                        sim.PlayIdleMotion();
                    }
                }
            }
        }

        base.OnClose();
        if (m_Anim != null)
        {
            // A negative speed with time set to the clip length plays the opening clip in reverse
            // from its last frame.
            m_AnimState.speed = -1;
            m_AnimState.time = m_AnimState.length;
            m_Anim.Play(m_AnimationName);
        }
        else if(m_Tween != null)
        {
            m_TweenPlaying = true;
            m_Tween.Play(false);
        }
        if (m_WallAnim != null)
        {
            m_WallAnimPlaying = true;
            m_WallAnim.Play(false);
        }
    }

    protected override void Opening()
    {
        m_WindowSprite.panel.Invalidate(true); // 描画制限を解除
        // Returning early keeps the window in its opening phase until the clip, the tween and the
        // wall fade are all done; only then does base.Opening advance it.
        if (m_Anim != null && m_Anim.IsPlaying(m_AnimationName))
        {
            return;
        }
        if (m_TweenPlaying == true)
        {
            return;
        }
        if (m_WallAnimPlaying == true)
        {
            return;
        }
        base.Opening();
    }

    protected override void Closing()
    {
        m_WindowSprite.panel.Invalidate(true); // 描画制限を解除
        // Uses the same three checks as Opening and holds the close phase until all of them pass.
        if (m_Anim != null && m_Anim.IsPlaying(m_AnimationName))
        {
            return;
        }
        if (m_TweenPlaying == true)
        {
            return;
        }
        if (m_WallAnimPlaying == true)
        {
            return;
        }
        base.Closing();
    }

    private void OnTweenFinished()
    {
        // Invoked by the UIPlayTween when it finishes in either direction.
        m_TweenPlaying = false;
    }

    private void OnWallTweenFinished()
    {
        m_WallAnimPlaying = false;
    }

    protected override void OnClickClose(GameObject go)
    {
        // A close click is ignored while any opening or closing animation is still running.
        if (m_Anim != null && m_Anim.IsPlaying(m_AnimationName))
        {
            return;
        }
        if (m_TweenPlaying == true)
        {
            return;
        }
        if (m_WallAnimPlaying == true)
        {
            return;
        }
        base.OnClickClose(go);
    }
}
