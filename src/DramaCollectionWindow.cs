/*
 * Opens the drama collection window from its prefab. In Start it gives the top page the window's
 * fader and full window so all pages share them. The remaining overrides only forward to the base
 * class.
 */
using UnityEngine;

public class DramaCollectionWindow : FullWindowBase
{
	public TopPage top_page;
	public UIComponentFader fader;


	public static DramaCollectionWindow Create()
	{
		var w = CreateContentAndFullWindow(
			"Assets/Resources/Prefabs/Interfaces/DramaCollection/drama_collection.prefab",
			PANEL_TYPE.UI_DIALOG);

		w.SetActiveFullWindow(true);
		w.SetDelegate();
		w.Open();
		return (DramaCollectionWindow)w;
	}


	protected override void Awake()
	{
		base.Awake();
	}


	void Start()
	{
		top_page.Init(fader, m_full_window);
	}


	protected override void OnDestroy()
	{
		base.OnDestroy();
	}


	protected override void Update()
	{
		base.Update();
	}


	protected override void OnClickClose(GameObject go)
	{
		base.OnClickClose(go);
	}


	protected override void OnOpen()
	{			
		base.OnOpen();
	}

	protected override void OnOpened()
	{
		base.OnOpened();
	}
}
