/*
 * A skip button dialog created from a prefab through UIManager. The callback passed to Create runs
 * on the first click only. Close plays the default animation once and then destroys the dialog.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スキップボタン.
/// </summary>
public class GvGSkipButton : MonoBehaviour
{
    [SerializeField]
    private GameObject m_button;
    [SerializeField]
    private UILabel m_label;
    [SerializeField]
    private Animation m_animation;

    private System.Action eventSkip;

    bool m_closing;
    bool m_clicked;

    private void Awake()
    {
        m_label.text = string.Empty;
    }

    public static GvGSkipButton Create(System.Action skip)
    {
        const string PATH = "Assets/Resources/Prefabs/Interfaces/GvG/gvg_history_skip.prefab";

        GameObject ui_go = UIManager.Create(
            PATH,
            PANEL_TYPE.UI_DIALOG,
            UIAnchor.Side.Center,
            null);

        var product = ui_go.GetComponent<GvGSkipButton>();
        product.Setup(skip);
        return product;
    }

    public void Setup(System.Action skip)
    {
        eventSkip = skip;
        UIEventListener.Get(m_button).onClick = OnClickButton;
        m_label.text = Localization.Get("GVG_PLAY_UPDATE_LIVE_SKIP");
    }

    private void OnClickButton(GameObject go)
    {
        // Later clicks are ignored, so the skip action runs at most once per button.
        if (m_clicked == false)
        {
            m_clicked = true;
            eventSkip();
        }
    }

    public void Close()
    {
        // Repeated Close calls start only one close coroutine.
        if (m_closing == false)
        {
            m_closing = true;
            StartCoroutine(_Close());
        }
    }

    private IEnumerator _Close()
    {
        // Plays the Animation component's default clip and waits for it to finish before
        // destroying the object.
        m_animation.Play();
        while (m_animation.isPlaying) { yield return null; }
        UIManager.DestroyUIObject(gameObject);
    }
}
