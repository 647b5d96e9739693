/*
 * Holds one deck row's labels, button listeners and slot index, which SortieDeck's handlers read.
 */
using UnityEngine;

public class SortieDeckCell : MonoBehaviour
{
	public UILabel m_deck_name;
	public UILabel m_power;
	public UIEventListener m_name_change_listener;
	public UIEventListener m_load_button_listener;
	public UIEventListener m_save_button_listener;
	public int m_index;
}
