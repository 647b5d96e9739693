/*
 * Decides whether to show the guild chain ranking end dialog and shows it once per stored reward
 * record. Check returns false without touching IsDone when the intro tutorial is not done or the
 * guild function is disabled. Otherwise it sets IsDone to false, and NeedCheck looks for stored
 * reward data with a rank above zero. When such data exists, OpenRewardDialog shows the dialog and
 * clears the stored data, so the next Check finds nothing.
 */
using System;

public class GuildChainRankingRewardInfo
{
    private static ConnectBase m_Connector = new ConnectBase();
    public static bool IsDone { get; private set; }

    /// <summary>
    /// 報酬獲得演出判定
    /// </summary>
    public static bool Check()
    {
        if (!TutorialManager.IsIntroDone)
        {
            return false;
        }

        if (!GameFunction.IsEnabled(GameFunction.EnableType.GUILD))
        {
            return false;
        }

        IsDone = false;
        bool is_show = NeedCheck();
        if (is_show)
        {
            OpenRewardDialog();
        }
        else
        {
            IsDone = true;
        }

        return is_show;
    }

    /// <summary>
    /// 報酬獲得演出判定チェック
    /// </summary>
    public static bool NeedCheck()
    {
        if (Guild.GuildChainRewardData != null && Guild.GuildChainRewardData.rank > 0)
        {
            return true;
        }

        return false;
    }

    private static void OpenRewardDialog()
    {
        // Set before the dialog opens, so IsDone becomes true as soon as the dialog is shown, not
        // when it is dismissed.
        IsDone = true;
        int rank = Guild.GuildChainRewardData.rank;
        SvItemData[] items = null;
        // A null reward, null items or an empty array all lead to the no-reward dialog.
        if (Guild.GuildChainRewardData.reward != null && Guild.GuildChainRewardData.reward.items != null && Guild.GuildChainRewardData.reward.items.Length > 0)
        {
            items = Guild.GuildChainRewardData.reward.items;
        }

        if (items != null)
        {
            UIDialogData data = new UIDialogData("RANKING_GUILD_CHAIN_END_DIALOG_TITLE", string.Format(Localization.Get("RANKING_GUILD_CHAIN_END_DIALOG_CONTEXT"), rank), DialogBase.Type.Confirm, "RANKING_GUILD_CHAIN_END_DIALOG_BUTTON", string.Empty);
            Action<WindowResponse.Reply> finishedEvent = (reply) =>
            {
                // Only the Yes reply opens the present box window.
                if (reply == WindowResponse.Reply.Yes)
                {
                    PresentBoxWindow.CreateAndOpen();
                }
            };

            DialogMessage.Open(
                data,
                null,
                finishedEvent);
        }
        else
        {
            UIDialogData data = new UIDialogData("RANKING_GUILD_CHAIN_END_DIALOG_TITLE", string.Format(Localization.Get("RANKING_GUILD_CHAIN_END_DIALOG_CONTEXT_NON_REWARD"), rank), DialogBase.Type.Confirm, "RANKING_GUILD_CHAIN_END_DIALOG_BUTTON_NON_REWARD", string.Empty);
            DialogMessage.Open(
                data,
                null,
                null);
        }

        // Runs after either dialog has been opened, so NeedCheck returns false from here on.
        Guild.ClearGuildChainRewardData();
    }
}
