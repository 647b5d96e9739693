/*
 * A speech balloon driven by m_proc, whose Func runs every Update. Begin plays the open clip
 * forward and, once it stops, types the cached text. A click after typing plays the same clip
 * backward, then clears the text, hides the balloon and sets IsFinished. The static s_prev_balloon
 * lets each newly begun balloon raise its widget depths above the previous one.
 */
using System;
using UnityEngine;


public class SimSerifBalloon : TalkBox
{
    public Animation m_anim = null;
    public UITexture m_texture = null;

    public bool IsFinished { get; private set; }

    private string m_cach_text = null;

    private Procedure m_proc = new Procedure();

    static GameObject s_prev_balloon = null;

    /// <summary>
    /// The widget collider lets NGUI deliver OnClick. IsFinished starts true so that an unused
    /// balloon counts as done.
    /// </summary>
    protected override void Awake()
    {
        gameObject.layer = (int)GameDef.Layer.Read;

        NGUITools.AddWidgetCollider(this.gameObject);

        IsFinished = true;

        if (m_anim == null)
        {
            m_anim = this.GetComponent<Animation>();
        }

        base.Awake();
    }

    /// <summary>
    /// Adds the previous balloon's next free depth to every child widget. If that depth is 10, a
    /// widget at depth 2 becomes 12. This balloon then becomes the reference for the next one.
    /// </summary>
    void CalcDepth()
    {
        if (s_prev_balloon != null)
        {
            var depth = NGUITools.CalculateNextDepth(s_prev_balloon);

            foreach (var widget in gameObject.GetComponentsInChildren<UIWidget>())
            {
                widget.depth += depth;
            }
            
        }

        s_prev_balloon = this.gameObject;
    }

    public void Begin(string text, CrewWork work)
    {
        Begin(text);

        CrewTexture.AttachTo(m_texture, work.Visual, CrewTexture.Size.S, true);
    }

    public void Begin(string text)
    {
        // Matches the camera's forward direction so the balloon faces the viewer.
        this.transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward);

        SetEnable(true);

        m_label.text = string.Empty;

        this.gameObject.SetActive(true);

        IsFinished = false;

        m_cach_text = text;

        // Speed 1 with normalizedTime 0 plays the clip forward from the start, even after a
        // reverse close.
        var clip = m_anim.clip.name;

        m_anim[clip].speed = 1f;

        m_anim[clip].normalizedTime = 0f;

        m_anim.Play();

        m_proc.Func = this.WaitForAnimEnd_Begin;

        CalcDepth();
    }

    void WaitForAnimEnd_Begin()
    {
        if (m_anim.isPlaying)
        {
            return;
        }

        SetText(m_cach_text, true);

        m_proc.Func = null;
    }

    /// <summary>
    /// Clicks are ignored while text is still typing or while an open or close step is pending, so
    /// a close can't start mid-animation.
    /// </summary>
    void OnClick()
    {
        if (IsTyping)
        {
            return;
        }

        if (m_proc.Func != null)
        {
            return;
        }

        this.CloseBalloon();
    }

    void CloseBalloon()
    {
        var clip = m_anim.clip.name;

        // Playing from normalizedTime 1 at speed -1 runs the open clip in reverse as the close
        // animation.
        m_anim[clip].speed = -1f;
        m_anim[clip].normalizedTime = 1f;

        m_anim.Play();

        m_proc.Func = this.WaitForAnimEnd_Finish;
    }

    /// <summary>
    /// Waits for the reverse clip to end before hiding the balloon, so that IsFinished turns true
    /// only after it is hidden.
    /// </summary>
    void WaitForAnimEnd_Finish()
    {
        if (m_anim.isPlaying)
        {
            return;
        }

        SetText(string.Empty, false);

        this.gameObject.SetActive(false);

        IsFinished = true;

        m_proc.Func = null;
    }

    protected override void Update()
    {
        base.Update();

        m_proc.Execute();
    }

    /// <summary>
    /// The prefab must carry a SimSerifBalloon component, or this returns null.
    /// </summary>
    public static SimSerifBalloon Create()
    {
        var prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/sim_serif_balloon.prefab");

        var obj = (GameObject)Instantiate(prefab);

        return obj.GetComponent<SimSerifBalloon>();
    }
}
