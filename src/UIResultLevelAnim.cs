/*
 * Builds the level-up popup text, which starts with the stamina-full line. It appends the stamina
 * line with {0} replaced when stamina_max is above 0, and the friend line with {1} replaced when
 * friend_max is above 0, so the caller's -1 omits a line.
 */
using UnityEngine;
using System;

// =============================================================
public class UIResultLevelAnim : MonoBehaviour {
	public UILabel m_levelup_label;

	public UIEventListener				m_levelup_listener;

	// -------------------------------------------------------
	public void SetLevelUpAnimText( int stamina_max, int friend_max ) {
		string text = Localization.Get( "DIALOG_CONTEXT_RESULT_LEVELUP_TEXT_STAMINA_FULL" );
		if( stamina_max > 0 ) {
			text += "\n" + Localization.Get( "DIALOG_CONTEXT_RESULT_LEVELUP_TEXT_STAMINA_UP" );
			text = text.Replace( "{0}", stamina_max.ToString() );
		}
		if( friend_max > 0 ) {
			text += "\n" + Localization.Get( "DIALOG_CONTEXT_RESULT_LEVELUP_TEXT_FRIEND" );
			text = text.Replace( "{1}", friend_max.ToString() );
		}
		m_levelup_label.text = text;
		return;
	}
}
