/*
 * Serves as the base for each search state. It holds the in and out tween groups and forwards
 * NextState and BackState to the owning GuildSearch, which must be assigned first. When
 * m_use_tween_in_reverse is set, the out animation is the in group played in the opposite
 * direction, both when playing and when checking. Subclasses supply Setup, run before the state is
 * entered going forward, and Reflesh, run when the flow returns to the state with refresh
 * requested.
 */
using UnityEngine;

public abstract class GuildSearchState : MonoBehaviour
{
    /// <summary>
    /// トゥイナー
    /// </summary>
    [System.Serializable]
    protected class Tweener
    {
        [SerializeField] UITweener[] m_tweens;

        /// <summary>
        /// アニメを再生する
        /// </summary>
        /// <param name="play_forward">順再生ならtrue、逆再生ならfalse</param>
        public void Play(bool play_forward)
        { 
            foreach(UITweener t in m_tweens)
            {
                t.Play(play_forward);
            }
        }

        /// <summary>
        /// アニメをリセットする
        /// </summary>
        public void Reset()
        {
            foreach(UITweener t in m_tweens)
            { 
                t.ResetToBeginning();
            }
        }

        /// <summary>
        /// Counts an enabled tween component as playing, and returns true on the first one found.
        /// An empty group returns false.
        /// </summary>
        public bool IsPlaying()
        { 
            foreach(UITweener t in m_tweens)
            {
                if(t.enabled)
                {
                    return true;
                }
            }

            return false;
        }
    }

    [SerializeField] Tweener m_tween_in;
    [SerializeField] Tweener m_tween_out;

    [SerializeField] bool m_use_tween_in_reverse;

    /// <summary>
    /// このステート管理クラス
    /// </summary>
    public GuildSearch GuildSearch { protected get; set; }

    /// <summary>
    /// ステートの遷移
    /// </summary>
    public void NextState()
    {
        GuildSearch.NextState();
    }

    /// <summary>
    /// 前の状態に戻る
    /// </summary>
    public void BackState(bool is_reflesh = false)
    {
        GuildSearch.BackState(is_reflesh);
    }

    /// <summary>
    /// アニメの初期化
    /// </summary>
    public void ResetTween()
    {
        // Resets only the in group; the out tweens are left as they are.
        m_tween_in.Reset();
    }

    /// <summary>
    /// イン時のアニメ再生
    /// </summary>
    /// <param name="play_forward">逆再生ならfalse</param>
    public void PlayTweenIn(bool play_forward)
    {
        m_tween_in.Play(play_forward);
    }

    /// <summary>
    /// アウト時のアニメ再生
    /// </summary>
    /// <param name="play_forward">逆再生ならfalse</param>
    public void PlayTweenOut(bool play_forward)
    {
        if (m_use_tween_in_reverse)
        {
            // For example, PlayTweenOut(true) plays the in tweens backward. BackState calls
            // PlayTweenOut(false), which plays them forward again.
            m_tween_in.Play(!play_forward);
        }
        else
        {
            m_tween_out.Play(play_forward);
        }
    }

    /// <summary>
    /// イン時のアニメを再生しているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsPlayTweenIn()
    {
        return m_tween_in.IsPlaying();
    }

    /// <summary>
    /// アウト時のアニメを再生しているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsPlayTweenOut()
    {
        if (m_use_tween_in_reverse)
        {
            // Uses the same substitution as PlayTweenOut, so the check follows whichever group
            // actually animates.
            return m_tween_in.IsPlaying();
        }
        else
        {
            return m_tween_out.IsPlaying();
        }
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    public abstract void Setup();

    /// <summary>
    /// ステートを最初に戻した時のリフレッシュ
    /// </summary>
    public abstract void Reflesh();
}
