/*
 * Plays the free-gacha reveal. It merges a response's heroes and items into one item list and
 * starts a GachaDirection_Free on it. When that direction ends, it posts a mailbox notice if any
 * hero came back without a user hero id. It then clears IsPlaying and calls the single callback
 * set by SetEndEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GachaDirectionPlayer_Free : MonoBehaviour, IGachaDirectionPlayer
{
	private event System.Action eventDirectionEnd;
	
	private bool is_playing;
	public bool IsPlaying{get{return this.is_playing;}}
	
	private bool exist_sent_mailbox_item;
	
	public void Play(GameGachaExecResponse resp, GachaDirectionDef dir_type)
	{
		// Only this overload sets the mailbox flag; calling the array overload directly keeps the
		// previous value.
		this.exist_sent_mailbox_item = ExistSentMailBoxItem(resp);
		
		var heroes = ItemUtil.ConvertUserHeroData2ItemData(resp.heroes);
		List<SvItemData> items = new List<SvItemData>(heroes.Length + resp.items.Length);
		items.AddRange(heroes);
		items.AddRange(resp.items);
		this.Play(items.ToArray(), dir_type);
	}

	public void Play(SvItemData[] items, GachaDirectionDef dir_type)
	{
		var dir = GachaDirection_Free.Create();
		dir.Begin(items, dir_type);
		dir.eventDirectionEnd += OnEnd;
		is_playing = true;
	}
	
	public void SetEndEvent(System.Action callback)
	{
		// Assignment replaces any earlier callback rather than adding one.
		eventDirectionEnd = callback;
	}

	private void OnEnd()
	{
		if (this.exist_sent_mailbox_item) {
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("DIALOG_SENT_MAILBOX_CONTEXT"));
		}
		
		is_playing = false;

		if (eventDirectionEnd != null)
			eventDirectionEnd();
	}
	
	private bool ExistSentMailBoxItem(GameGachaExecResponse resp)
	{
		if (resp.heroes != null) {
			for (int i=0; i<resp.heroes.Length; i++) {
				// A hero with user_hero_id 0 is taken as one sent to the mailbox; one such hero is
				// enough.
				if (resp.heroes[i].user_hero_id == 0) {
					return true;
				}
			}
		}
		return false;
	}
}
