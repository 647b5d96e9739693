// Stand-in for CRI ADX2's CriAtom (CriWare Unity plug-in): the registry of loaded cue sheets. A cue
// sheet is loaded when added (nothing is read: no sound is played).
using System.Collections.Generic;

public static class CriAtom
{
	static Dictionary<string, CriAtomCueSheet> s_cueSheets = new Dictionary<string, CriAtomCueSheet>();

	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, object binder)
	{
		CriAtomCueSheet sheet = new CriAtomCueSheet();
		s_cueSheets[name] = sheet;
		return sheet;
	}

	public static void RemoveCueSheet(string name)
	{
		s_cueSheets.Remove(name);
	}

	public static CriAtomCueSheet GetCueSheet(string name)
	{
		CriAtomCueSheet sheet;
		s_cueSheets.TryGetValue(name, out sheet);
		return sheet;
	}

	public static CriAtomExAcb GetAcb(string cueSheetName)
	{
		CriAtomCueSheet sheet = GetCueSheet(cueSheetName);
		return sheet == null ? null : sheet.acb;
	}
}
