using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// グランドアリーナ用Trophyマーク
/// </summary>
public class UIGrandArenaTrophy : MonoBehaviour {
    /// <summary>
    /// These values are indices into m_states, so the inspector array must be ordered NONE, WIN,
    /// LOSE.
    /// </summary>
    private class State {
        /// <summary>
        /// 何も無い状態
        /// </summary>
        public const int NONE = 0;
        /// <summary>
        /// 勝利状態
        /// </summary>
        public const int WIN = 1;
        /// <summary>
        /// 敗北状態
        /// </summary>
        public const int LOSE = 2;
    }

    [SerializeField]
    private GameObject[] m_states;

    /// <summary>
    /// Unity calls Awake only when the name is spelled exactly that way. As written, this method is
    /// a Unity message.
    /// </summary>
    void Awake() {
        for(int i = 0;i < m_states.Length;i++) {
            m_states[i].gameObject.SetActive(i == State.NONE);
            Animation anim = m_states[i].gameObject.GetComponent<Animation>();
            if(anim) { anim.enabled = false; }
        }
    }

    /// <summary>
    /// 数値指定で戦闘結果表示をセットする。
    /// </summary>
    /// <param name="is_win">-1:未設定 0：敗北 1：勝利</param>
    public void Set(int is_win,bool play_anim = false,float wait_sec = 0){
        if(wait_sec > 0) {
            StartCoroutine(_Set(is_win,play_anim,wait_sec));
        }else {
            _Set(is_win,play_anim);
        }
    }

    /// <summary>
    /// 数値指定で戦闘結果表示をセットする
    /// </summary>
    private void _Set(int is_win,bool play_anim){
        int state = 0;
        if(is_win == 1) {
            state = State.WIN;
        } else if(is_win == 0) {
            state = State.LOSE;
        } else {
            state = State.NONE;
        }

        Animation anim = m_states[state].GetComponent<Animation>();
        if(anim) { anim.enabled = play_anim; }
        // Only the chosen state is turned on. All other states are turned off.
        for(int i = 0;i < m_states.Length;i++) { m_states[i].gameObject.SetActive(i == state); }
    }

    /// <summary>   
    /// 数値指定で戦闘結果表示をセットする。（ウェイト付き）
    /// </summary>
    private System.Collections.IEnumerator _Set(int is_win,bool play_anim,float wait_sec){
        yield return new WaitForSeconds(wait_sec);
        // After the wait, this calls the public Set without a delay, so it takes the direct path.
        Set(is_win,play_anim);
    }


}
