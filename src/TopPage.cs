/*
 * Top page of the drama collection. It offers one button per story category and forwards a choice
 * to the second page or the character page. Init must run before any navigation: it hands the
 * shared fader and window to all three pages, hides the back button, and hides the other two
 * pages.
 */
using System;

using UnityEngine;

public class TopPage : DramaCollectionPageBase
{
	public enum DramaType
	{
		Main,
		Sub,
		Chara,
		Event
	}

	private class DramaCategoryButton
	{
		public DramaType type;
		public string title;
		public UIEventListener.VoidDelegate callback;

		public DramaCategoryButton(DramaType type, string title, UIEventListener.VoidDelegate callback)
		{
			this.type = type;
			this.title = title;
			this.callback = callback;
		}
	}


	public Action<DramaType> eventResponse;


	public GameObject orig_button;
	public UIScrollView scroll_view;
	public UITable table;

	public SecondPage second_page;
	public CharacterPage chara_page;


	private DramaCategoryButton[] buttons;


	void Awake()
	{
		// Only Main, Sub and Chara get buttons; OnClicked_EventStory has no button here.
		buttons = new DramaCategoryButton[3];
		buttons[0] = new DramaCategoryButton(DramaType.Main, Localization.Get("DRAMA_COLLE_MAINSTORY"),
			OnClicked_MainStory);
		buttons[1] = new DramaCategoryButton(DramaType.Sub, Localization.Get("DRAMA_COLLE_SUBSTORY"),
			OnClicked_SubStory);
		buttons[2] = new DramaCategoryButton(DramaType.Chara, Localization.Get("DRAMA_COLLE_CHARACTER"),
			OnClicked_CharaStory);
		for (int i=0;i<buttons.Length; ++i)
		{
			var button = DuplicateButton(i);
			// Each copy goes under the table, and the template is hidden afterwards.
			button.transform.parent = table.transform;
		}
		orig_button.SetActive(false);
	}

	public void Init(UIComponentFader fader, FullWindow window)
	{
		Fader = fader;
		Window = window;
		second_page.Fader = fader;
		second_page.Window = window;
		chara_page.Fader = fader;
		chara_page.Window = window;

		window.m_backbutton.Apply();
		Window.m_backbutton.backButton.gameObject.SetActive(false);
		second_page.gameObject.SetActive(false);
		chara_page.gameObject.SetActive(false);
	}

	public GameObject DuplicateButton(int index)
	{
		var newgo = GameObject.Instantiate(orig_button);
		var ulabel = newgo.GetComponentInChildren<UILabel>();
		ulabel.text = buttons[index].title;
		UIEventListener.Get(newgo).onClick = buttons[index].callback;
		return newgo;
	}

	public override void OnActivatePage()
	{
		// The top page has no back target, so the back button is hidden while it shows and shown
		// again when leaving it.
		Window.m_backbutton.backButton.gameObject.SetActive(false);
	}

	public override void OnDeactivatePage()
	{
		Window.m_backbutton.backButton.gameObject.SetActive(true);
	}


	private void SendPage(DramaType type)
	{
		switch (type)
		{
			case DramaType.Main:
			case DramaType.Sub:
			case DramaType.Event:
				// Request runs right after the fade-out starts, so the second page knows its
				// category before the fade ends and OnActivatePage runs.
				SendNextPageTo(second_page);
				second_page.Request(type);
				break;
			case DramaType.Chara:
				SendNextPageTo(chara_page);
				break;
		}
		SeManager.PlaySelect();
	}

	private void OnClicked_MainStory(GameObject go)
	{
		SendPage(DramaType.Main);
	}

	private void OnClicked_SubStory(GameObject go)
	{
		SendPage(DramaType.Sub);
	}

	private void OnClicked_CharaStory(GameObject go)
	{
		SendPage(DramaType.Chara);
	}

	private void OnClicked_EventStory(GameObject go)
	{
		SendPage(DramaType.Event);
	}
}
