/*
 * Top-level dojo UI that swaps tab contents one at a time. A tab button calls OnClickButton, which
 * is ignored while a swap runs. _CreateContent closes the current content, waits until it is
 * destroyed and any guild refresh ends, and closes leftover dialogs. It then opens the new content
 * and waits for its tween and any texture loads. The back button is deferred to Update through
 * m_proc, and OnDestroy unloads the loaded textures and pops the object pushed in Awake.
 */
using UnityEngine;
using System.Collections;

public class DojoUI : MonoBehaviour
{
    [SerializeField]
    private UITexture m_bg;
    [SerializeField]
    private DojoUIButtonList m_button_list;
    [SerializeField]
    private UITexture m_chara_tex;

    private FullWindow bar_top;

    private DojoUIContentBase m_current;
    /// <summary>
    /// True while _CreateContent runs. Tab clicks made in that time are dropped and reconciled at
    /// its end.
    /// </summary>
    private bool m_is_changing = false;
    public DojoContentType m_current_content_type;

    private string m_chara_tex_path;
    private string m_bg_tex_path;

    /// <summary>
    /// Set by the texture loaders so _CreateContent waits for them before finishing a swap.
    /// </summary>
    private bool m_loading_chara_tex = false;
    private bool m_loading_bg_tex = false;

    /// <summary>
    /// Keeps the back button from queuing WaitClose more than once.
    /// </summary>
    private bool m_is_back = false;

    public enum DojoContentType
    {
        Top,
        Search,
        Relief,
    }

    /// <summary>
    /// Its Func runs every frame from Update and is used to defer leaving the scene.
    /// </summary>
    private Procedure m_proc = new Procedure();

    private void Awake()
    {
        StaticManager.Push(this.gameObject);
    }
    
    private void Update()
    {
        m_proc.Execute();
    }

    private void OnDestroy()
    {
        if (!string.IsNullOrEmpty(m_chara_tex_path))
        {
            AssetBundleManager.UnloadFile(m_chara_tex_path);
        }
        if (!string.IsNullOrEmpty(m_bg_tex_path))
        {
            AssetBundleManager.UnloadFile(m_bg_tex_path);
        }

        AssetBundleManager.UnloadExec();

        StaticManager.Pop(this.gameObject);
    }

    public void Setup()
    {
        GameObject bar = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", transform, "bar_top");
        bar_top = bar.GetComponent<FullWindow>();
        bar_top.BgVisible = false;
        bar_top.CloseButtonDelegate = this.OnClicked_BackScene;
        m_button_list.Setup(OnClickButton);
    }

    private void OnClickButton(DojoContentType type)
    {
        if (this.m_is_changing)
        {
            return;
        }

        this.CreateContent(type);
    }

    private void CreateContent(DojoContentType type)
    {
        m_current_content_type = type;
        StartCoroutine(_CreateContent(type));
    }

    private IEnumerator _CreateContent(DojoContentType type)
    {
        m_is_changing = true;

        if (m_current != null) 
        {
            m_current.Close();
            // Colliders under the closing content are disabled so it takes no more input during
            // its close tween.
            BoxCollider[] cols = m_current.gameObject.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider c in cols)
            {
                if (c != null) c.enabled = false;
            }
           
            while (m_current.IsTweenPlaying)
            {
                yield return null;
            }
            // A destroyed Unity object compares equal to null, so this loop waits until the old
            // content has actually been destroyed.
            while (m_current != null)
            {
                yield return null;
            }
            while (Guild.IsRefreshing)
            {
                yield return null;
            }
            // Dialogs left on the dialog layer are closed before the new content opens.
            CheckRemainDialog();
        }

        DojoUIContentBase content = GetContent(type);
        if (content != null)
        {
            m_current = content;
            // The new content is parented to this UI with its scale and position reset to
            // identity.
            m_current.gameObject.transform.parent = transform;
            m_current.gameObject.transform.localScale = Vector3.one;
            m_current.gameObject.transform.localPosition = Vector3.zero;

            m_current.Open();
        }

        // If GetContent returned null, m_current is still null here and there is no tween to wait for.
        while (m_current != null && m_current.IsTweenPlaying)
        {
            yield return null;
        }

        //キャラ画像とBG
        while (m_loading_chara_tex)
        {
            yield return null;
        }
        while (m_loading_bg_tex)
        {
            yield return null;
        }

        // Clicks made during the swap were dropped but still flipped a toggle, so the first
        // toggled button decides whether the finished content matches. For example, if Top is
        // opening and the player taps Search, Search is on here. Search is then created, and this
        // run ends with m_is_changing still true for the new run.
        foreach (DojoUIButtonCell button in this.m_button_list.Buttons)
        {
            if (button.m_toggle.value)
            {
                if (button.ContentType != this.m_current_content_type)
                {
                    // 呼ばれた時に設定されている状態と、生成要求された段階でのタイプが違っていたらやり直し。
                    // 結果、他の状態を生成する要求があれば、このメソッドが抜けられる。
                    CreateContent(button.ContentType);
                    yield break;
                }

                break;
            }
        }

        m_is_changing = false;
        yield break;
    }

    private void CheckRemainDialog()
    {
        Transform tf = UIManager.GetLayerTransform(PANEL_TYPE.UI_DIALOG);
        WindowContentBase[] content_list = tf.GetComponentsInChildren<WindowContentBase>();
        if (content_list != null)
        {
            for (int i = 0; i < content_list.Length; i++)
            {
                content_list[i].Close();

                StartCoroutine(CloseRemainDialog(content_list[i]));
            }
        }
    }

    /// <summary>
    /// Waits for the window's close animation and one more frame, then destroys the window if it
    /// still exists.
    /// </summary>
    private IEnumerator CloseRemainDialog(WindowContentBase dialog)
    {
        while (dialog.m_window.IsClosing)
        {
            yield return null;
        }
        yield return null;

        if (dialog != null)
        {
            dialog.DestroyWindow();
        }
    }

    private DojoUIContentBase GetContent(DojoContentType type)
    {
        DojoUIContentBase content = DojoUIContentBase.Create<DojoUIContentBase>(type);
        return content;
    }

    public void SetCharaTex(string path)
    {
    }

    public void SetBG(string bg_name, bool animation = true)
    {
        //背景切り替え
        StartCoroutine(LoadAndSetBG(bg_name, animation));
    }

    /// <summary>
    /// Loads only when the path differs from the current one. The path is stored before loading so
    /// OnDestroy unloads it. m_loading_bg_tex is cleared in either case, which releases
    /// _CreateContent.
    /// </summary>
    private IEnumerator LoadAndSetBG(string bg_name, bool animation)
    {
        string bg_path = "Assets/Download/Textures/Drama/Bg/" + bg_name;
        if (bg_path != m_bg_tex_path)
        {
            m_loading_bg_tex = true;
            m_bg_tex_path = bg_path;

            IEnumerator itr = AssetBundleManager.WaitForLoad(m_bg_tex_path);
            while (itr.MoveNext())
            {
                yield return null;
            }

            while (DataTableManager.IsLoading())
            {
                yield return null;
            }

            Texture2D tex = ResourceLoader.Load(m_bg_tex_path) as Texture2D;
            m_bg.mainTexture = tex;
        }

        m_loading_bg_tex = false;
        yield break;
    }

    /// <summary>
    /// Only the first press counts. The actual exit runs on the next Update through WaitClose.
    /// </summary>
    private void OnClicked_BackScene(GameObject btn)
    {
        if (!m_is_back)
        {
            m_is_back = true;
            if (m_proc.Func == null)
            {
                m_proc.Func = WaitClose;
            }
        }
    }

    /// <summary>
    /// Clears itself first so it runs once, then leaves through Guild.BackScene.
    /// </summary>
    private void WaitClose()
    {
        m_proc.Func = null;
        Guild.BackScene(false);
    }
}
