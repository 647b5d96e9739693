/*
 * Loads the GvG map UI root prefab into the main panel and returns its GvGUI component after
 * calling Set.
 */
using UnityEngine;

public class GvGUI : MonoBehaviour
{
	public void Set()
	{
	}

	public static GvGUI Create()
	{
		GameObject UIRoot = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/GvG/GvgMapUIRoot.prefab",
			PANEL_TYPE.UI_MAIN );

		GvGUI ret = UIRoot.GetComponent< GvGUI >();
		ret.Set();
		return ret;
	}
}
