/*
 * Acts as the GvG map's observer for location clicks and HUD buttons, opening the matching window
 * or starting a battle, and plays the phase-change animation. It keeps only the most recently
 * opened window, which CloseAllWindow closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;


public class GvgUIFacade : MonoBehaviour, IGvGMapObserver {

    public GameObject battleStartAnimation;

    /// <summary>
    /// Holds only the last window opened here; earlier ones are not tracked, and the scene-change
    /// and guild actions leave it unchanged.
    /// </summary>
    IClosable current_window;

    public void NotifyClick_Location(GvGSymbol location) {

        // Players with no guild (guild_id 0) get no response to location clicks.
        if (UserDataManager.UserGuildData.guild_id == 0) {
            return;
        }

        // A location owned by the player's guild opens its defense settings; for other locations
        // the result depends on the current phase.
        if (UserDataManager.UserGuildData.guild_id == location.LocationData.guild_id) {

            current_window = GvGDefenseSettingWindow.Open(location.LocationData.location_id).m_window;

        } else {
            if (GvGMain.GvgData.PhaseId == 1) {
                SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("GVG_LOCATION_PROVISION_PHASE"));
            } else if (GvGMain.GvgData.PhaseId == 3) {
                GvGLogWindow logwindow = GvGLogWindow.CreateAndOpenFullwindow();
                logwindow.SetupBattleActionLog(location.LocationData.location_id, false);
                current_window = logwindow;
            } else {

                // Every phase other than 1 and 3 starts a chain battle against the location; the
                // sortie limit comes from define data and falls back to 5 when that value is zero
                // or negative.
                int gvg_sortie_max = (int)BaseDataManager.GetDefineData(DefineDataType.GUILD_GVG_SORTIE_MAX);
                if ( gvg_sortie_max <= 0) {
                    gvg_sortie_max = 5;
                }
                // The shared start data is reset before the GvG fields are set, so no settings
                // from an earlier battle remain.
                GameWork.s_map_start_data.ResetBattleType();
                GameWork.s_map_start_data.m_is_gvg_chain_battle = true;
                GameWork.s_map_start_data.m_gvg_location = location.LocationData.location_id;

                BtlStart.SortieSelect(gvg_sortie_max, BtlStart.StartGvGBattle);                
            }
        }
    }

    public void CloseAllWindow() {
        if (current_window != null) {
            current_window.Close();
        }
    }

    public void OnHUDAction(GvGHUD.Action action) {

        if (action == GvGHUD.Action.HelpButton) {
            // The help dialog is created inside the "help" group so its close handler can clear
            // the whole group at once.
            UIManager.BeginGroup("help");
            GameObject go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/help_detail.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
            UIManager.EndGroup();

            GvGHelp help = go.GetComponent<GvGHelp>();
            help.eventClose = () => UIManager.ClearGroup("help");

            current_window = help;
        } else if (action == GvGHUD.Action.AgitoButton) {
            SceneManager.ChangeScene("sim");
        } else if (action == GvGHUD.Action.LogButton) {

			GvGLogWindow logwindow = GvGLogWindow.CreateAndOpenFullwindow();
            logwindow.SetupBattleActionLog(-1, false, 0);
            current_window = logwindow;
        }else if(action == GvGHUD.Action.ChatButton){
            current_window = SingletonBase<ChatViewController>.Instance.OpenChatLogWindow(ChatCategory.Alliance);
        }else if(action == GvGHUD.Action.RankingButton){
            current_window = RankingWindow.OpenGuildRanking(GuildRankingCountTypeDef.GUILD_GVG_POINT);
        }else if(action == GvGHUD.Action.GuildButton){
            Guild.Check();
        }
    }
    
    bool is_direction_playing = false;
    public bool IsDirectionPlaying {
        get {
            return is_direction_playing;
        }
    }

    /// <summary>
    /// Only phase 2 plays anything, raising IsDirectionPlaying until the animation ends; any other
    /// phase finishes at once.
    /// </summary>
    public IEnumerator Direct_PhaseChange(int phase) {

        if (phase == 2) {
            is_direction_playing = true;
			SeManager.PlaySE("BTL_34");
			
            GameObject go = UIManager.Create(battleStartAnimation, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
            Animation anim = go.GetComponent<Animation>();
            while (anim.isPlaying) {
                yield return null;
            }
            UIManager.DestroyUIObject(go);
            is_direction_playing = false;
        }
    }
}
