/*
 * Keeps the attached camera's viewport at a chosen aspect ratio inside the current screen by
 * adding bars at the top and bottom or at the sides. On Awake, also in edit mode, it picks the
 * target size, swaps width and height for portrait, and writes the computed normalized rect to the
 * camera.
 */
using UnityEngine;

/// <summary>
/// アスペクト比
/// </summary>
[ExecuteInEditMode]
public class AspectRatio : MonoBehaviour {

	[SerializeField] private bool isPortrait;
	[SerializeField] private float width;
	[SerializeField] private float height;
	[SerializeField] private bool isUseScreenSize = true;
	
	void Awake () 
	{
		SetAspectRatio();
	}
	
	// アスペクト比の調整
	private void SetAspectRatio () 
	{
		if (isUseScreenSize) 
		{
			width = Screen.width;
			height = Screen.height;
		}
		
		float w = isPortrait ? height : width;
		float h = isPortrait ? width : height;
		
		this.GetComponent<Camera>().rect = CalcAspect(w, h);
	}

	// アスペクト比の算出
	private Rect CalcAspect (float width, float height) 
	{
		float targetScreenAspect = width / height;
		float baseScreenAspect = (float)Screen.width / (float)Screen.height;
		
		// Screen aspect divided by target aspect: a 16:9 target on a 4:3 screen gives 1.333/1.778
		// = 0.75, so the view gets height 0.75 with 0.125 bars top and bottom.
		float scale = baseScreenAspect / targetScreenAspect;
		
		Rect rect = new Rect(0, 0, 1, 1);
		if (1 > scale) 
		{
			rect.x = 0;
			rect.y = (1 - scale) / 2;
			rect.width = 1;
			rect.height = scale;
		}
		else 
		{
			float scale2 = 1 / scale;
			rect.x = (1 - scale2) / 2;
			rect.y = 0;
			rect.width = scale2;
			rect.height = 1;
		}
		
		return rect;
	}
}
