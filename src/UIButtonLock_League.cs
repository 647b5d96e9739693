/*
 * Locks a league button either for aggregation or for the server, and remembers which one so that
 * a tap opens the matching dialog.
 */
using UnityEngine;

public class UIButtonLock_League : UIButtonLock
{
    bool is_aggragate = false;

    public void LockAggregate(bool unlock)
    {
        // Does nothing while the object is inactive, so the flag and the state keep their earlier
        // values.
        if (!gameObject.activeSelf) return;

        is_aggragate = true;
        buttonCollider.GetComponent<UIButton>().isEnabled = unlock;
        ApplyButonState(unlock, Localization.Get("LEAGUE_AGGREGATE_LOCK"));
    }

    public void LockServer(bool unlock)
    {
        is_aggragate = false;
        buttonCollider.GetComponent<UIButton>().isEnabled = unlock;
        ApplyButonState(unlock, Localization.Get("SERVER_LOCK"));
    }

    public override bool IsLock()
    {
        // Returns false without applying any state, so Start leaves the button as it is until one
        // of the lock methods is called.
        return false;
    }

    void OnClick()
    {
        DIALOG_KIND dialog_kind = is_aggragate ? DIALOG_KIND.LEAGUE_AGGREGATE_LOCK : DIALOG_KIND.SERVER_LOCK;
        DialogMessage.Open(dialog_kind);
    }
}
