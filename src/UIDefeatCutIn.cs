/*
 * Shows a one-shot cut-in with a defeated hero's name, texture and a localized label. The label
 * key depends on whether the hero is on the player side. Once its animation stops, Update hides
 * the cut-in and clears it through Stop.
 */
using UnityEngine;

public class UIDefeatCutIn : MonoBehaviour
{
	[SerializeField]
	private Animation	m_anim;
	[SerializeField]
	private UILabel	m_name_text;
	[SerializeField]
	private UILabel	m_defeat_text;	
	[SerializeField]
	private UITexture	m_texture;

	public void SetCutIn( CharaHero hero )
	{
		gameObject.SetActive( true );
		m_anim.Play();
		m_name_text.text	  = hero.m_name;
		m_texture.mainTexture = hero.m_chara_tex;

		if( BtlFunc.GetPlayerType( hero.m_pl_idx ) == PLAYER_TYPE.PLAYER )
		{
			m_defeat_text.text = Localization.Get("BTL_DEFEAT_CUT_IN_DEAD");	// 「　死亡　」
		}
		else
		{
			m_defeat_text.text = Localization.Get("BTL_DEFEAT_CUT_IN_DEFEAT");	// 「　撃破　」
		}
	}

	public void Update()
	{
		if( gameObject.activeSelf == true )
		{
			if( m_anim.isPlaying == false )
			{
				Stop();
			}
		}
	}

	public void Stop()
	{
		// Clearing the texts and texture leaves no data from this hero for the next SetCutIn.
		gameObject.SetActive( false );
		m_name_text.text   = string.Empty;
		m_defeat_text.text = string.Empty;
		m_texture.mainTexture = null;
	}
}
