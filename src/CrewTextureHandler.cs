/*
 * Loads the asset files for a crew visual and draws it, at size S or L, on the UITexture of the
 * same object. LoadRequest records the visual, gets the asset paths and part widgets from the size
 * helper, and queues the files. If AssetBundleManager starts an asynchronous load, is_loading is
 * set and Update polls IsDone; otherwise the parts load at once. Apply does nothing while loading,
 * and Unload destroys the part objects and releases the files.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class CrewTextureHandler : MonoBehaviour
{
	[HideInInspector]
	public CrewTexture.Size size;

	[HideInInspector]
	public CrewTexture.SizeS size_s;

	[HideInInspector]
	public CrewTexture.SizeL size_l;

	[HideInInspector]
	public List<Transform> m_using_parts;

	private List<string> m_resouce_path;

	private CrewVisual m_data;

	private bool is_loading;

	private UITexture m_base_texture;

	public bool auto_apply = true;

	public bool IsLoading => is_loading;

	private void Awake()
	{
		m_base_texture = GetComponent<UITexture>();
	}

	private void Update()
	{
		if (is_loading && AssetBundleManager.IsDone)
		{
			is_loading = false;
			LoadResourcesThenApply();
		}
	}

	private void OnDestroy()
	{
		if (m_data != null)
		{
			Unload();
		}
	}

	public void Apply()
	{
		if (!is_loading)
		{
			if (size == CrewTexture.Size.S)
			{
				// The helper receives the base texture's current depth before Set.
				size_s.base_depth = m_base_texture.depth;
				size_s.Set(m_data);
				m_base_texture.mainTexture = size_s.GetBaseTexture();
			}
			else if (size == CrewTexture.Size.L)
			{
				size_l.base_depth = m_base_texture.depth;
				size_l.Set(m_data);
				m_base_texture.mainTexture = size_l.GetBaseTexture();
			}
		}
	}

	public void LoadRequest(CrewVisual data, CrewTexture.Size size)
	{
		// Earlier assets are released only when the size or the visual differs. Repeating the same
		// request keeps them loaded and queues the files again.
		if (m_data != null && (this.size != size || m_data != data))
		{
			Unload();
		}
		m_data = data;
		this.size = size;
		if (size == CrewTexture.Size.S)
		{
			m_resouce_path = CrewTexture.SizeS.GetAssetPathes(data);
			m_using_parts = size_s.CorrectPartsWidgets(data);
		}
		else if (size == CrewTexture.Size.L)
		{
			m_resouce_path = CrewTexture.SizeL.GetAssetPathes(data);
			m_using_parts = size_l.CorrectPartsWidgets(data);
		}
		AssetBundleManager.LoadStorageOrDownloadFile(m_resouce_path.ToArray());
		if (AssetBundleManager.LoadStorageOrDownloadStart())
		{
			is_loading = true;
		}
		else
		{
			LoadResourcesThenApply();
		}
	}

	private void LoadResourcesThenApply()
	{
		if (size == CrewTexture.Size.S)
		{
			size_s.Load(m_data);
		}
		else if (size == CrewTexture.Size.L)
		{
			size_l.Load(m_data);
		}
		// With auto_apply off, the caller must call Apply itself once loading ends.
		if (auto_apply)
		{
			Apply();
		}
	}

	public void Unload()
	{
		if (m_using_parts != null)
		{
			foreach (Transform m_using_part in m_using_parts)
			{
				Object.Destroy(m_using_part.gameObject);
			}
			m_using_parts.Clear();
		}
		m_base_texture.mainTexture = null;
		AssetBundleManager.UnloadFile(m_resouce_path.ToArray());
		m_resouce_path.Clear();
	}

	public void SetPartsActive(bool enable)
	{
		if (m_using_parts == null)
		{
			return;
		}
		foreach (Transform m_using_part in m_using_parts)
		{
			m_using_part.gameObject.SetActive(enable);
		}
	}
}
