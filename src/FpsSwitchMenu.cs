/*
 * Places a 100-by-100 button in the bottom-left corner that switches the target frame rate between
 * 30 and 60. vSync stays off while it exists, so targetFrameRate takes effect.
 */
using UnityEngine;

// FPS切り替えメニュー.
public class FpsSwitchMenu : MonoBehaviour
{
	const int width  = 100;
	const int height = 100;

	int srcVSyncCount;

	void Awake()
	{
		// Save current VSyncCount.
		srcVSyncCount = QualitySettings.vSyncCount;

		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
	}

	void OnDestroy()
	{
		// Reset VSyncCount.
		QualitySettings.vSyncCount = srcVSyncCount;
	}

	void OnGUI()
	{
		var fps  = Application.targetFrameRate;
		// Any rate other than 30, including the initial 60, switches to 30.
		var next = fps == 30 ? 60 : 30;

		GUILayout.BeginArea(new Rect (0, Screen.height - height, width, height));
		if (GUILayout.Button ("FPS\n" + fps, GUILayout.Width (width), GUILayout.Height (height)))
		{
			Application.targetFrameRate = next;
		}
		GUILayout.EndArea();
	}
}
