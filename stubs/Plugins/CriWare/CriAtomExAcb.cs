// Stand-in for CRI ADX2's CriAtomExAcb: the loaded cue-sheet data handle of a CriAtomCueSheet.
public class CriAtomExAcb
{
}
