/*
 * Tutorial gacha page. Its button sends the tutorial gacha request, inserts the returned heroes
 * into user data and passes them, with matching unlock entries, to a direction player.
 * SetDirection must be called before the button is pressed, because the response handler calls
 * player.Play. The player's end event is relayed through eventDirectionEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GachaPage_Tutorial : MonoBehaviour
{
	public UIEventListener  m_gacha_button;

	public event Action eventDirectionEnd;

	public GachaTabDef Tab
	{
		get{ return GachaTabDef.Tutorial; }
	}

	public List<SvGachaPack> GachaPack
	{ 
		get { return gacha_packs; }
		set { gacha_packs = value; }
	}
	private List<SvGachaPack> gacha_packs = new List<SvGachaPack>();

	void Start()
	{
		m_gacha_button.onClick = (g) => { StartCoroutine(Connection_GachaExec()); };
	}

	IGachaDirectionPlayer_Premium player;

	public void SetDirection(IGachaDirectionPlayer_Premium player)
	{
		this.player = player;

		this.player.SetEndEvent(OnEnd);
	}

	void OnEnd()
	{
		if (eventDirectionEnd != null)
		{
			eventDirectionEnd();
		}
	}

	IEnumerator Connection_GachaExec()
	{
		SvUserHeroData[] heroes = null;
		var connecter = new ConnectBase();
		bool is_waiting = true;
		connecter.Request(
			GameGachaTutorialRequest.Create(),
			(success, responce) =>
			{
				is_waiting = false;
				if (success)
				{
					GameGachaTutorialResponse res = (GameGachaTutorialResponse)responce;

					// 腕輪演出用にユーザーデータを取得
					heroes = res.heroes;

					foreach (var hero in heroes)
					{
						hero.user_hero_id = -1;
					}

					foreach (var hero in heroes)
					{
						UserDataManager.InsertHero(hero);
					}

					// One unlock entry is built per hero, in the same order, each with category
					// HERO and param_0 set to the string "-1".
					var unlock = new SvUnlockData[heroes.Length];
					for (int i = 0; i < unlock.Length; i++)
					{
						unlock[i] = new SvUnlockData();
						unlock[i].item_category = ItemDef.HERO;
						unlock[i].item_id = heroes[i].hero_id;
						unlock[i].param_0 = (-1).ToString();
					}

					player.Play(heroes, unlock);
				}
			},
			false, true);
		
		// waiting gacha-request
		while (is_waiting)
		{
			yield return null;
		}
	}
}
