/*
 * Computes a screen rectangle that trims equal left and right margins on wide screens, and marks
 * UIAnchor components so they exclude the safe area.
 */
using UnityEngine;

/// <summary>
/// セーフエリアに関するユーティリティ.
/// </summary>
public class SafeArea
{
    /// <summary> NEXUSX(16対9)以外の端末で考慮するセーフエリア</summary>
    public static Rect safeArea
    {
        get
        {
			Rect safe;
            safe = new Rect ();

			float base_aspect = 812.0f / 375.0f;

			if ((float)Screen.width / (float)Screen.height >= base_aspect) {
				// Example: a 1624x750 screen meets the ratio, and integer division gives offset =
				// 44*1624/812 = 88, so x is 88 and width is 1448. Narrower ratios get the full
				// screen.
				int offset = (44 * Screen.width / 812);
				safe.x = offset; safe.y = 0.0f; safe.width = (Screen.width - offset*2); safe.height = Screen.height;
			}
			else
			{
				safe.x = 0.0f; safe.y = 0.0f; safe.width = Screen.width; safe.height = Screen.height;
			}

			return safe;
        }
    }

    /// <summary>
    /// 指定したゲームオブジェクト以下をセーフエリア無視にする
    /// </summary>
    /// <param name="go">指定オブジェクト</param>
    public static void DisableSafeArea(GameObject go)
    {
        var components = go.GetComponentsInChildren<UIAnchor>(true);
        for (int i = 0; i < components.Length; ++i)
        {
            components[i].excludeSafeArea = true;
        }
    }
}
