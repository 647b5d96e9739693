/*
 * Holds the attack map's on-screen controls and exposes a finish flag and a status that
 * ConquestBattlesAttackMain polls each frame. The sim button sets the flag while leaving the
 * status as Null. The battle menu, after two confirmation steps, sets the status to ForceFinish
 * and then sets the flag. InitializeFinishedFlag clears only the flag, so a status set earlier
 * stays as it was.
 */
using UnityEngine;

public class ConquestBattlesAttackUI : MonoBehaviour
{
    [SerializeField] UIEventListener simButtonListener;
    [SerializeField] UIEventListener battleMenuButtonListener;
    [SerializeField] UILabel remainingTimeText;
    [SerializeField] UILabel fotterTargetNameCaptionText;
    [SerializeField] UILabel destroyRateText;

    private bool hasFinished = false;
    public enum UIMapStatus { Null, ForceFinish};
    UIMapStatus status;

    /// <summary>
    /// Last second shown; starting at -1 makes the first SetLeftTime call always draw the text.
    /// </summary>
    int sec = -1;
    /// <summary>
    /// Kept so the battle menu can pass the current rate to the ending confirmation.
    /// </summary>
    float destroyRate;

    void Awake()
    {
        simButtonListener.onClick = OnClickSimButton;
        battleMenuButtonListener.onClick = OnClickBattleMenuButton;
    }

    private void OnClickSimButton(GameObject go)
    {
        SeManager.PlaySelect();
        hasFinished = true;
    }

    private void OnClickBattleMenuButton(GameObject go)
    {
        MenuBeforeEndingConfirmation.CreateAndOpen((needToShowConfrirmDialog) =>
        {
            if (needToShowConfrirmDialog)
            {
                // The second confirmation opens only when the first step asks for it, and only its
                // confirm callback sets ForceFinish.
                MenuEndingConfirmation.CreateAndOpen(destroyRate, () =>
                {
                    status = UIMapStatus.ForceFinish;
                    hasFinished = true;
                });
            }
        });
    }

    public void SetLeftTime(int hour, int min, int sec)
    {
        // The text is rebuilt only when the seconds change; for example, 1 hour, 5 minutes and 7
        // seconds is drawn as 1:05:07 inside the localized format.
        if(this.sec != sec){
            string time = string.Format("{0}:{1:00}:{2:00}",hour, min, sec);
            string dispText = Localization.Get("CONQUEST_BATTLES_ATTACK_REMAINING_TIME");
            dispText = string.Format(dispText, time);
            remainingTimeText.text = dispText;
        }
        this.sec = sec;
    }

    public void SetFotterTargetNameCaption(string text)
    {
        fotterTargetNameCaptionText.text = text;
    }

    public void SetDestroyRateText(float destroyRate)
    {
        this.destroyRate = destroyRate;
        destroyRateText.text = string.Format("{0}%", this.destroyRate);
    }

    public bool HasFinished()
    {
        return hasFinished;
    }

    public void InitializeFinishedFlag()
    {
        hasFinished = false;
    }

    public UIMapStatus GetUIMapStatus()
    {
        return status;
    }
}
