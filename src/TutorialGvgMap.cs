/*
 * Defines one in-game tutorial phase, number 56, that plays a fixed drama script.
 */
using UnityEngine;

public class TutorialGvgMap : TutorialPhaseSequenceBase
{
    public TutorialGvgMap()
    {
    }

    protected override string DramaFilePath
    {
        get { return "Tutorial/ingame/guild_08"; }
    }

    public override int PhaseNumber
    {
        get { return 56; }
    }

    public override TutorialType TutorialType
    {
        get { return TutorialType.Ingame; }
    }

    protected override void OnDramaLoadDone()
    {
        base.OnDramaLoadDone();
    }

    protected override void OnTutorialCommand(string param)
    {
        // Commands from the drama are not acted on here; each param is only passed to the warning
        // handler.
        this.TutorialCommandWarning(param);
    }

    protected override bool IsTutorialCommandDone()
    {
        // Returning true unconditionally reports any command as already done.
        return true;
    }

}
