/*
 * Unlocks a button once the user's quest data contains the trigger quest id; this check runs in
 * the base Start.
 */
using UnityEngine;

public class UIButtonLock_Quest : UIButtonLock
{
    public int unlockTriggerQuestId;

    public void SetUnlockTriggerQuestId(int quest_id)
    {
        this.unlockTriggerQuestId = quest_id;
    }

    public override bool IsLock()
    {
        // The button counts as unlocked when that quest id is a key in the user's quest data.
        bool unlocked = UserDataManager.Quests.ContainsKey(unlockTriggerQuestId);
        ApplyButonState(unlocked, string.Empty);
        return !unlocked;
    }

    void OnClick()
    {
        // このボタンをタップすると、理由が出るだけで、画面遷移はしない
        DialogMessage.Open(DIALOG_KIND.TUTORIAL_LOCK);
    }
}
