/*
 * Writes the one-based round number into the round banner label, using the grand arena or
 * chained-battle localized text.
 */
using UnityEngine;

public class UIRoundStart : MonoBehaviour {

    public UILabel m_round_text;

    /// <summary>
    /// GrandArena用の回数を表示
    /// </summary>
    public void SetRoundGA(int round)
    {

        // The incoming round is zero-based; round 0 displays as 1, inserted by replacing the
        // literal {0}.
        round++;
        string text = Localization.Get("BTL_LBL_ROUND");
        text = text.Replace("{0}", round.ToString());
        m_round_text.text = text;
    }

	/// <summary>
	/// 連戦
	/// </summary>
	public void SetRoundChain(int round)
	{

		round++;
		string text = Localization.Get("BTL_LBL_ROUND_CHAIN");
		text = text.Replace("{0}", round.ToString());
		m_round_text.text = text;
	}
}
