/*
 * Base class for a guild panel. Open loads the panel's background and portrait through GuildUI and
 * plays its tweens forward. Close plays them back, then destroys the panel once every active tween
 * has stopped.
 */
using UnityEngine;
using System;

public abstract class GuildUIContentBase : MonoBehaviour
{
  [SerializeField]
  private TweenPosition[] m_tween;

  private Procedure m_proc = new Procedure();

  protected abstract string BGName { get; }
  protected abstract string CharaTexName { get; }

  /// <summary>
  /// True while any assigned tween on an active object is still enabled, which means it is still
  /// running.
  /// </summary>
  public virtual bool IsTweenPlaying
  {
    get
    {
      foreach (var t in m_tween)
      {
        if (t != null && t.gameObject.activeSelf && t.enabled)
        {
          return true;
        }
      }
      return false;
    }
  }

  protected GuildUI m_ui
  {
    get { return GuildUI.Instance; }
  }

  private void Update()
  {
    m_proc.Execute();
    Exec();
  }

  public virtual void Exec()
  {
  }

  public virtual void Open()
  {
    m_ui.SetBG(BGName);
    m_ui.SetCharaTex(CharaTexName);
    foreach (var t in m_tween)
    {
      t.PlayForward();
    }
  }

  public virtual void Close()
  { 
    foreach (var t in m_tween)
    {
      t.PlayReverse();
    }
    // WaitClose runs each frame from Update until the tweens stop; the Destroy is what GuildUI
    // waits on.
    m_proc.Func = WaitClose;
  }

  private void WaitClose()
  {
    if (IsTweenPlaying)
    {
      return;
    }
    m_proc.Func = null;
    Destroy(gameObject);
  }
}
