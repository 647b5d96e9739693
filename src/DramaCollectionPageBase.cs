/*
 * Base for the pages of the drama collection, which swap through a fade. Sending a page fades the
 * current one out. When the out-fade ends, the handler hides the current page, shows the target,
 * and gives the target its own end-of-fade handler so the following in-fade sets up the back
 * button. Pages link back through prevPage, which is filled when a page is sent forward.
 */
using UnityEngine;

public abstract class DramaCollectionPageBase : MonoBehaviour
{
	private DramaCollectionPageBase nextPage;
	private DramaCollectionPageBase prevPage;

	public FullWindow Window { protected get; set; }
	public UIComponentFader Fader { get; set; }

	public FullWindow.BackButtonSystem Backbutton { get { return Window.m_backbutton; } }


	public virtual void OnActivatedPage() { }
	public virtual void OnDeactivatedPage() { }


	public abstract void OnActivatePage();


	public abstract void OnDeactivatePage();


	private void ActivatePage()
	{
		OnActivatePage();
		if (Fader != null) Fader.StartFade(UIComponentFader.DIRECTION.IN);
		Backbutton.Apply();
	}

	private void DeactivatePage()
	{
		OnDeactivatePage();
		if (Fader != null) Fader.StartFade(UIComponentFader.DIRECTION.OUT);
		Backbutton.Apply();
	}


	public void SendNextPageTo(DramaCollectionPageBase page)
	{
		// Requests made while a fade is running are ignored.
		if (Fader.IsFading) return;
		Fader.eventFadeEnd += fader_eventFadeEnd_NextPage;
		nextPage = page;
		nextPage.prevPage = this;
		DeactivatePage();
	}

	public void SendPreviousPage(GameObject go)
	{
		if (Fader.IsFading) return;
		Fader.eventFadeEnd += fader_eventFadeEnd_PrevPage;
		DeactivatePage();
	}

	private void fader_eventFadeEnd_NextPage(UIComponentFader.DIRECTION obj)
	{
		if (obj == UIComponentFader.DIRECTION.OUT)
		{
			OnDeactivatedPage();
			gameObject.SetActive(false);
			nextPage.gameObject.SetActive(true);
			nextPage.ActivatePage();
			// This handler is subscribed on the target's instance, so removing this page's handler
			// below leaves it in place for the in-fade.
			nextPage.Fader.eventFadeEnd += nextPage.fader_eventFadeEnd_NextPage;
			nextPage = null;
		}
		else if (obj == UIComponentFader.DIRECTION.IN)
		{
			Backbutton.Apply(SendPreviousPage);
			OnActivatedPage();
		}
		Fader.eventFadeEnd -= fader_eventFadeEnd_NextPage;
	}

	private void fader_eventFadeEnd_PrevPage(UIComponentFader.DIRECTION obj)
	{
		if (obj == UIComponentFader.DIRECTION.OUT)
		{
			OnDeactivatedPage();
			gameObject.SetActive(false);
			prevPage.gameObject.SetActive(true);
			prevPage.ActivatePage();
			prevPage.Fader.eventFadeEnd += prevPage.fader_eventFadeEnd_PrevPage;
			prevPage = null;
		}
		else if (obj == UIComponentFader.DIRECTION.IN)
		{
			// A page with no previous page gets no back action.
			if (prevPage != null) Backbutton.Apply(SendPreviousPage);
			OnActivatedPage();
		}
		Fader.eventFadeEnd -= fader_eventFadeEnd_PrevPage;
	}
}
