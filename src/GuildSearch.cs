/*
 * Drives guild search as a sequence of states whose enum values index m_states. Awake gives each
 * state a back reference to this object. States then call NextState or BackState, which swap
 * states by playing their in and out tweens. SearchGuild sends the search request, keeps the
 * results on success and reports the outcome to an optional callback; the input state uses that
 * callback to advance.
 */
using UnityEngine;
using System;

/// <summary>
/// ギルド検索総括
/// </summary>
public class GuildSearch : MonoBehaviour
{
    public enum State
    {
        /// <summary>
        /// Enum values double as indices into m_states, so the serialized array must be in this
        /// order.
        /// </summary>
        Input = 0,
        Result,
        JoinRequest,

        Max
    }

    [SerializeField] GameObject[] m_target_objs;
    [SerializeField] GuildSearchState[] m_states;
    [SerializeField] GuildJoinRequestList m_join_req_list;

    private ConnectBase m_Connector;

    /// <summary>
    /// 現在のステート
    /// </summary>
    public State CurrentState { get; private set; }

    public SvGuildSearchResult[] Results{ get; private set; }

    public int SelectResultIndex { get; set; }
    /// <summary>
    /// Reads Results at SelectResultIndex. Results stays null until a search succeeds.
    /// </summary>
    public SvGuildSearchResult SelectResult { get{ return Results[SelectResultIndex]; } }

    void Awake()
    {
        CurrentState = State.Input;

        for (int i = 0; i < m_states.Length; i++)
        {
            m_states[i].GuildSearch = this;

            // Every state except the current one has its in tweens reset to the beginning.
            if (i != (int)CurrentState)
            {
                m_states[i].ResetTween();
            }
        }

        m_Connector = new ConnectBase();
    }

    /// <summary>
    /// アクティブ設定
    /// </summary>
    /// <param name="is_active"></param>
    public void SetActive(bool is_active)
    {
        foreach (var target in m_target_objs)
        {
            target.SetActive(is_active);
        }
    }

    /// <summary>
    /// 次の状態に遷移する
    /// </summary>
    public void NextState()
    {
        int next_state = (int)CurrentState + 1;

        // The next state is set up before any tween starts. The current state plays its out tween
        // forward and the next state plays its in tween forward.
        m_states[next_state].Setup();
        m_states[(int)CurrentState].PlayTweenOut(true);
        m_states[next_state].PlayTweenIn(true);

        CurrentState = (State)next_state;
    }

    /// <summary>
    /// 前の状態に遷移する
    /// </summary>
    public void BackState(bool is_reflesh)
    {
        int back_state = (int)CurrentState - 1;

        if (is_reflesh)
        {
            // When requested, the previous state refreshes before it animates back.
            m_states[back_state].Reflesh();
        }

        // Reverses the forward transition. For example, going from Result (1) to Input (0) plays
        // Result's in tween backward and Input's out tween backward, then sets CurrentState to
        // Input.
        m_states[(int)CurrentState].PlayTweenIn(false);
        m_states[back_state].PlayTweenOut(false);

        CurrentState = (State)back_state;
    }

    /// <summary>
    /// 参加申請結果をクリアする
    /// </summary>
    public void ClearJoinRequestSearchResult()
    {
        m_join_req_list.ClearSearchResult();
    }

    /// <summary>
    /// ギルド検索
    /// </summary>
    /// <param name="guild_name"></param>
    /// <param name="attribute"></param>
    /// <param name="level_condition"></param>
    /// <param name="rookie_condition"></param>
    public void SearchGuild(string guild_name, int attribute, int level_condition, int rookie_condition, int approve_status, Action<bool> call_back = null)
    {
        m_Connector.Request(GameGuildSearchRequest.Create(guild_name, attribute, level_condition, rookie_condition, approve_status),
            (success, response) =>
            {
                // Unity's == treats a destroyed object as null, so the callback stops here if this
                // component was destroyed while the request was pending.
                if(this == null)
                {
                    return;
                }

                if (success)
                {
                    GameGuildSearchResponse get_datas = response as GameGuildSearchResponse;
                    // Results are replaced only on success. On failure the previous results stay,
                    // and the callback still receives false.
                    Results = get_datas.guild_data;
                }

                if (call_back != null)
                {
                    call_back(success);
                }
            },
            // 接続ウィンドウ表示
            false,
            // エラーダイアログを制御するハンドラ
            true,
            null,
            null);
    }

    /// <summary>
    /// 現在の状態が持つアニメーションを再生する
    /// CurrentStateがJoinRequestではアニメしないので自分で指定してください
    /// </summary>
    /// <param name="forward"></param>
    public void PlayTween(bool forward)
    {
        m_states[(int)CurrentState].PlayTweenIn(forward);
    }

    /// <summary>
    /// 現在の状態が持つアニメーションを再生しているかどうか取得する
    /// CurrentStateがJoinRequestではアニメしないので自分で指定してください
    /// </summary>
    /// <returns>再生中ならtrue、再生してないならfalse</returns>
    public bool IsPlayTween()
    {
        return m_states[(int)CurrentState].IsPlayTweenIn();
    }
}
