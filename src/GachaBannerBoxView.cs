/*
 * Message box attached to a gacha banner. Create instantiates the box prefab under the banner's
 * box child, and Set shows it with the banner's message or hides it when there is none.
 */
using UnityEngine;

public class GachaBannerBoxView : MonoBehaviour {

	[SerializeField] UILabel m_label_message = null;

	public void Set( SvGachaBanner banner )
	{
		bool is_view = banner != null && string.IsNullOrEmpty(banner.message) == false;
		if (is_view)
		{
			m_label_message.text = banner.message;
		}
		gameObject.SetActive(is_view);
	}

	void SetParentNode(Transform parent)
	{
		transform.parent = parent;
		// Resetting the local transform places the view at the parent's origin with no rotation
		// and unit scale.
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	public static GachaBannerBoxView Create( GachaBanner banner )
	{
		// Returns null when there is no banner or it has no box child, so callers must check the
		// result.
		if (banner == null)
		{
			return null;
		}
		Transform parent = banner.transform.Find("box");
		if (parent == null)
		{
			return null;
		}

		GameObject prefab = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/box_gacha_banner.prefab");
		GameObject go = GameObject.Instantiate(prefab);
		GachaBannerBoxView view = go.GetComponent<GachaBannerBoxView>();
		view.SetParentNode(parent);
		return view;
	}
}
