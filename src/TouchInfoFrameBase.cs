/*
 * Serves as the base for pop-up info frames shown next to a touched icon. SetPosition moves the
 * frame onto the icon and then pushes it back on screen based on the screen-space corners of its
 * background sprite.
 */
using UnityEngine;

public abstract class TouchInfoFrameBase : MonoBehaviour
{
	public UISprite m_bg;

	public abstract void Open(IconBase target_icon);
	public abstract void Close();

	protected void SetPosition( GameObject icon, int offset_y = 0)
	{
		var tf = transform;

		tf.position = icon.transform.position;
		tf.localScale = Vector3.one;
		tf.localPosition += new Vector3(0,offset_y,0);

		// In NGUI, worldCorners[1] is the top-left corner and worldCorners[0] is the bottom-left
		// corner, so maxPoint gives the left edge and the top edge.
		Vector3 maxPoint = UIManager.MainCamera.WorldToScreenPoint(m_bg.worldCorners[1]);
		Vector3 minPoint = UIManager.MainCamera.WorldToScreenPoint(m_bg.worldCorners[0]);

		// A frame whose left edge falls outside the safe area is moved right by the background
		// width.
		if(maxPoint.x < SafeArea.safeArea.x)
		{
			tf.localPosition += new Vector3(m_bg.width,0,0);
		}

		if(Screen.height < maxPoint.y)
		{
			//画面高さを超えていたら
			if((maxPoint.y - minPoint.y) > Screen.height/2f)
			{
				//バランス悪い時は上部分に移動
				tf.localPosition += new Vector3(0,Screen.height-maxPoint.y-10,0);
			}else{
				//それ以外の時は、下に移動
				tf.localPosition += new Vector3(0,-m_bg.height,0);
			}
		}
	}
}
