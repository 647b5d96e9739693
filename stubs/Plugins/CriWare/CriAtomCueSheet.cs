// Stand-in for CRI ADX2's CriAtomCueSheet: an added cue sheet, loaded at once, with its cue data.
public class CriAtomCueSheet
{
	public CriAtomExAcb acb = new CriAtomExAcb();

	public bool IsLoading { get { return false; } }
}
