/*
 * Sortie selection add-on that switches on only in Grand Arena situations and wires two buttons to
 * a deck preview window: one shows the player's own round decks, the other the current opponent's
 * round data.
 */
using UnityEngine;

public class GAListButton : SortieSelectAddOnBase
{
    public UIEventListener m_player_button;
    public UIEventListener m_enemy_button;

    public override bool Init(SortieSelectWindow sortie_select, SITUATION situation)
    {
        base.Init(sortie_select, situation);
        // Returns true for GA, GA_DEFENCE, GA_SIMULATION and GA_REVENGE. Every other situation
        // gets false, although the base setup has already run.
        if (situation == SITUATION.GA
                || situation == SITUATION.GA_DEFENCE || situation == SITUATION.GA_SIMULATION || situation == SITUATION.GA_REVENGE)
        {
            return true;
        }
        return false;
    }

    public override void Activate(SortieSelectWindow sortie_select)
    {
        base.Activate(sortie_select);
        m_player_button.onClick = delegate (GameObject go)
        {
            // Deck list 4 holds the defence decks and list 3 the attack decks, the same keys
            // GrandArenaSelect uses, so GA_DEFENCE previews the decks being defended.
            GrandArenaPreviewWindow a = GrandArenaPreviewWindow.Open(
                UserDataManager.DeckList[(m_situation == SITUATION.GA_DEFENCE) ? 4 : 3].ToArray(),
                Localization.Get("SORTIE_SELECT_CAPTION_GA_PLAYER_DECK_LIST"),
                null
            );
        };


        m_enemy_button.onClick = delegate (GameObject go) {
            int maptypes = GameWork.s_btl_start_data.ga_oponent_datas.Length;

            SvGABattleData gabdata = null;
            // Scans every opponent entry for the one whose user id matches the map's PvP opponent.
            // With several matches the last one wins; with none, the button does nothing.
            for(int i = 0; i < maptypes; i++)
            {
                if(GameWork.s_btl_start_data.ga_oponent_datas[i].param.user_id == GameWork.s_map_start_data.m_pvp_user_id)
                {
                    gabdata = GameWork.s_btl_start_data.ga_oponent_datas[i];
                }
            }
            if (gabdata == null)
                return;

            GrandArenaPreviewWindow a = GrandArenaPreviewWindow.Open(gabdata.round_data,
                Localization.Get("SORTIE_SELECT_CAPTION_GA_ENEMY_DECK_LIST"),
                null
            );
        };
    }
}
