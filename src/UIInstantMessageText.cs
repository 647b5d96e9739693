/*
 * Runs one message row. SetText enables the component so that Update can time its display. When
 * the time is up, StartVanishing plays the alpha tween and then the scale tween, raising
 * eventAlphaDone after the first and eventVanished after the second. Timing uses
 * realtimeSinceStartup, so it keeps running while Time.timeScale is zero.
 */
using UnityEngine;
using System;

public class UIInstantMessageText : MonoBehaviour
{
    public UILabel m_label;
    [SerializeField] TweenAlpha m_tw_alpha;
    [SerializeField] TweenScale m_tw_scale;

    float visible_sec = 0.0f;
    float visible_start_time;

    public Action<UIInstantMessageText> eventAlphaDone;
    public Action<UIInstantMessageText> eventVanished;

    void Awake()
    {
        m_tw_scale.updateTable = true;
        m_tw_alpha.enabled = false;
        m_tw_scale.enabled = false;
        // Starts disabled so Update does not time anything until SetText is called.
        this.enabled = false;
    }

    void Update()
    {
        float visible_time = Time.realtimeSinceStartup - visible_start_time;
        if(visible_sec <= visible_time)
        {
            StartVanishing();
        }
    }

    public void SetText(string message, float duration)
    {
        m_label.text = message;
        visible_sec = duration;
        visible_start_time = Time.realtimeSinceStartup;
        this.enabled = true;
    }

    public void StartVanishing()
    {
        // The enabled flag doubles as a guard, so repeated calls start the fade only once.
        if(this.enabled)
        {
            this.enabled = false;
            TweenAlpha.Begin(m_tw_alpha.gameObject, m_tw_alpha.duration, m_tw_alpha.to);
            m_tw_alpha.SetOnFinished(OnAlphaFinished);
        }
    }

    void OnAlphaFinished()
    {
        if(eventAlphaDone != null)
        {
            eventAlphaDone(this);
        }

        TweenScale.Begin(m_tw_scale.gameObject, m_tw_scale.duration, m_tw_scale.to);
        m_tw_scale.SetOnFinished(OnVanished);
    }

    void OnVanished()
    {
        if (eventVanished != null)
        {
            eventVanished(this);
        }
    }
}
