/*
 * Scales IMGUI rectangles laid out for a 1280-by-800 landscape reference to the current screen.
 * One uniform factor is computed in the constructor from the Screen size at that moment and is
 * never recomputed, and both GetRect methods multiply by it.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
///
/// ゲーム内OnGUIで使うスケールの計算クラス
/// デバッグメニューで使われてる
///
///////////////////////////////////////////////////////////////////////////////
public class GUIScaler
{
	private int m_width;
	private int m_height;
	private bool m_portrait;
	private float m_scale;
	public GUIScaler(int width, int height, bool portrait)
	{
		m_width = width;
		m_height = height;
		m_portrait = portrait;
		Calc(m_width,m_height, m_portrait);
	}
	
	public static GUIScaler Instance = new GUIScaler(1280,800,false);
	
	//---------------------------------
	/// 初期化
	private void Calc(int w, int h, bool portrait)
	{
		float scale_height = (portrait) ? (float)h : (float)w;
		float scale_width = (portrait) ? (float)w : (float)h;
		
		float root_rate = scale_height / scale_width;
		float screen_rate = (float)Screen.width / (float)Screen.height;
		float da = screen_rate / root_rate;
		
		// Fits the whole layout on screen: at 1920x1080, da is about 1.11, so scale is 1080/800 =
		// 1.35; at 1024x768, da is about 0.83 and scale is 1024/1280 = 0.8.
		if(1f > da){
			m_scale = Screen.width / scale_height;
		}else{
			m_scale = Screen.height / scale_width;
		}
	}

	/// UnityGUIのコンポーネント用矩形のサイズを計算
	public Rect GetRect(float x , float y , float width , float height )
	{
		Rect rect = new Rect(x * m_scale , y * m_scale , width * m_scale , height * m_scale );
		return rect;
	}

	
	public Rect GetRect(Rect rect)
	{
		return GetRect(rect.x,rect.y,rect.width,rect.height);
	}

	public Rect GetRectBasedOnScreenSize(float screen_width , float x , float screen_height , float y , float width , float height)
	{
		// The screen edge is added unscaled and only the offset scales, e.g. 1920 + (-150 × 1.35)
		// = 1717.5.
		Rect rect = new Rect( screen_width + x * m_scale , screen_height + y * m_scale , width * m_scale , height * m_scale );
		return rect;
	}

}
