/*
 * Shows a set of explanation pictures that the player pages through sideways, and raises
 * eventClosed when it is dismissed. SetPictures builds full asset paths and starts WaitForLoad,
 * which waits for the asset bundle manager and then calls Apply to fill the grid with textures.
 * The arrow buttons and the centering component both go through SendPage, and SetButtonsActive
 * then reads the centered child back through m_indices to show or hide left, right and ok. Closing
 * runs OnClick_Ok, which destroys the UI object, and OnDestroy then pops the stack entry and
 * unloads the files.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PictureExplanation : MonoBehaviour
{
	[SerializeField]
	UIScrollView scrollView;
	[SerializeField]
	UIGrid grid;
	[SerializeField]
	UICenterOnChild centering;
	[SerializeField]
	UITexture original;
	[SerializeField]
	UIEventListener left;
	[SerializeField]
	UIEventListener right;
	[SerializeField]
	UIEventListener ok;
	[SerializeField]
	BoxCollider tapDetector;

	/// <summary>
	/// Holds the full asset paths of the current set. It stays null until SetPictures first runs,
	/// which is how SetPictures and Unload tell whether anything was loaded.
	/// </summary>
	string[] m_pict_paths;
	int		 m_currentIndex;
	/// <summary>
	/// Maps each picture's GameObject instance id to its page index, so the object the centering
	/// component reports can be turned back into a page number.
	/// </summary>
	Dictionary<int, int>  m_indices	   = new Dictionary<int, int>();
	List<UITexture>		  m_ui_textures = new List<UITexture>();
	public event System.Action eventClosed;

	void Awake()
	{
		left.onClick = OnClick_Paging;
		right.onClick = OnClick_Paging;
		ok.onClick = OnClick_Ok;
		centering.onPageSend = OnPageSend;
		scrollView.restrictWithinPanel   = true;
		scrollView.disableDragIfFits	 = true;
		// Each grid cell is one screen wide, so exactly one picture fills the view per page.
		grid.cellWidth = Screen.width;
	}

	void OnDestroy()
	{
		StaticManager.Pop(gameObject);
		Unload();
	}

	public void SetPictures(bool is_resorces, params string[] paths)
	{
		if (m_pict_paths!=null)
		{
			Unload();
			m_ui_textures.Clear();
		}
		var p = new string[paths.Length];
		for (int i=0;i<paths.Length;++i)
		{
			if (is_resorces)
			{
				p[i] = "Assets/Resources/Textures/" + paths[i];
			}
			else
			{
				p[i] = "Assets/Download/Textures/Explain/JA/" + paths[i];
			}
		}
		m_pict_paths = p;
		StartCoroutine(WaitForLoad());
	}

	void Unload()
	{
		if (m_pict_paths!=null)
		{
			AssetBundleManager.UnloadFile(m_pict_paths);
		}
	}
	
	bool IsAssetBundlePath(string[] path)
	{
		for(int i = 0 ; i < path.Length ; i++)
		{
			if(ResourceLoader.IsAssetBundle(path[i]))
			{
				return true;
			}
		}
		return false;
	}
	
	IEnumerator WaitForLoad()
	{
		AssetBundleManager.LoadFile(m_pict_paths, false);
		while (!AssetBundleManager.IsDone)
		{
			yield return null;
		}
		Apply();
	}

	void Apply()
	{
		for (int i = 0; i < m_pict_paths.Length; ++i)
		{
			// Index 0 reuses the serialized original texture, and every later picture is a clone
			// of it added under the grid. For example, three paths give the original plus two
			// clones.
			var pict	= (i == 0) ? original.GetComponent<UITexture>() : NGUITools.AddChild(grid.gameObject, original.gameObject).GetComponent<UITexture>();
			pict.mainTexture = (Texture2D)ResourceLoader.Load(m_pict_paths[i]);

			m_ui_textures.Add(pict);
			m_indices[pict.gameObject.GetInstanceID()] = i;
		}
		grid.Reposition();
		StartCoroutine( WaitForTapInterval() );
	}
	
	void SendPage(int send_amount, bool do_center_on = true)
	{
		m_currentIndex	+= send_amount;
		// The clamp keeps the index within 0..Count-1. For example, at index 0 a step of -1 gives
		// -1, which clamps back to 0.
		m_currentIndex	= Mathf.Clamp(m_currentIndex, 0, m_ui_textures.Count - 1);
		if ((m_currentIndex - 1) < 0)
		{
			SetGameObjectActive(left.gameObject, false);
		}
		else if (m_ui_textures.Count <= m_currentIndex)
		{
			SetGameObjectActive(right.gameObject, false);
		}
		if (do_center_on)
		{
			var pict = m_ui_textures[m_currentIndex];
			// lets center it
			centering.CenterOn(pict.transform);
		}
		
		SetButtonsActive();
	}

	void SetButtonsActive()
	{
		if (centering.centeredObject == null) return;

		m_currentIndex = m_indices[centering.centeredObject.GetInstanceID()];

		// With a single picture there is nowhere to page, so ok is hidden and the tap detector is
		// armed so that any tap closes the view.
		if (m_ui_textures.Count < 2)
		{
			SetGameObjectActive(ok.gameObject, false);
			StartCoroutine(WaitForTapInterval());
		}
		else if (m_currentIndex == 0)
		{
			SetGameObjectActive(right.gameObject, true);
			SetGameObjectActive(left.gameObject, false);
			SetGameObjectActive(ok.gameObject, false);
		}
		else if (m_currentIndex == (m_indices.Count - 1))
		{
			SetGameObjectActive(right.gameObject, false);
			SetGameObjectActive(left.gameObject, true);
			SetGameObjectActive(ok.gameObject, true);
		}
		else
		{
			SetGameObjectActive(right.gameObject, true);
			SetGameObjectActive(left.gameObject, true);
			SetGameObjectActive(ok.gameObject, false);
		}
	}

	void SetGameObjectActive(GameObject target, bool sw)
	{
		if (target.activeSelf != sw)
		{
			target.SetActive(sw);
		}
	}

	IEnumerator WaitForTapInterval()
	{
		// Routes a tap anywhere on the detector collider to OnClick_Ok and pushes this object onto
		// the StaticManager stack, which OnDestroy pops.
		var listner = UIEventListener.Get(tapDetector.gameObject);
		listner.onClick = OnClick_Ok;
		StaticManager.Push(gameObject);
		yield break;
	}

	void OnPageSend(int to_page)
	{
		// The centering component reports an absolute page, so it is turned into a delta that
		// SendPage can clamp without recentering. For example, page 2 reached from index 0 gives
		// +2.
		var diff = to_page - m_currentIndex;
		SendPage(diff, false);
	}

	void OnClick_Paging(GameObject go)
	{
		SeManager.PlaySelect();

		// Both arrows share this handler and are told apart by GameObject name, so those objects
		// must be named left and right.
		if (go.name == "left")
		{
			SendPage(-1, true);
		}
		else if (go.name == "right")
		{
			SendPage(1, true);
		}
	}

	void OnClick_Ok(GameObject go)
	{
		SeManager.PlaySelect();

		if (eventClosed != null)
		{
			eventClosed();
		}

		Destroy();
	}

	void SendMessageBack()
	{
		OnClick_Ok(null);
	}

	public void Destroy()
	{
		UIManager.DestroyUIObject(gameObject);
	}

	public static PictureExplanation Create(PANEL_TYPE priority)
	{
		var res = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_explanation.prefab", priority);
		return res.GetComponent<PictureExplanation>();
	}
}
