/*
 * Guild item shop panel. It lists the cached guild item data with buyable items first, sorted by
 * priority, and plays a random greeting after the intro tweens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuildUI_ItemShop : GuildUIContentBase
{
  const int CHARACTER_ID = 20080;
  
  public GuildShop m_shop;

  List<SvGuildShopItem> m_items = new List<SvGuildShopItem>();

  protected override string BGName
  {
    get { return "bg_65.png"; }
  }
  protected override string CharaTexName
  {
    get { return HeroUtil.GetTexturePath(CHARACTER_ID, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal); }
  }

  public static GuildUIContentBase Create()
  {
    GameObject src = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Guild/guild_itemshop.prefab") as GameObject;
    GameObject go = GameObject.Instantiate(src);
    var content = go.GetComponent<GuildUIContentBase>();
    
    return content;
  }

  public override void Open()
  {
    base.Open();

    m_items.AddRange(Guild.ShopItemData);

    // An item is buyable when stock_count is -1 or fewer than stock_count have been bought.
    // Buyable items sort before sold-out ones, and ties sort by ascending priority. For example,
    // stock 5 with 5 bought sorts after an item with stock -1.
    m_items.Sort((a, b) =>
    {
      bool a_flg = a.stock_count == -1 || a.buy_count < a.stock_count;
      bool b_flg = b.stock_count == -1 || b.buy_count < b.stock_count;
      if (a_flg == b_flg)
      {
        return a.priority - b.priority;
      }
      else if (a_flg)
      {
        return -1;
      }
      return 1;
    });

    // The callback handed to the shop plays the fourth voice.
    m_shop.CreateCellItemShop(m_items, () => 
    {
      var data = DataTableManager.GetData<CharacterData>(CHARACTER_ID);
      HeroUtil.PlayCharacterVoice(data, HERO_VOICE_ID.VOICE_4);
    });

    StartCoroutine(PlayVoice());

    TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.GUILD_ItemShop);
  }

	/// <summary>
	/// Random.Range(0,3) on ints picks index 0, 1 or 2 of the three greetings.
	/// </summary>
	private IEnumerator PlayVoice()
	{
		while (IsTweenPlaying)
		{
			yield return null;
		}
		
		HERO_VOICE_ID[] voice_tbl = new HERO_VOICE_ID[]{HERO_VOICE_ID.VOICE_1, HERO_VOICE_ID.VOICE_2, HERO_VOICE_ID.VOICE_3};
		CharacterData chara_data = DataTableManager.GetData<CharacterData>(CHARACTER_ID);
		HeroUtil.PlayCharacterVoice(chara_data, voice_tbl[UnityEngine.Random.Range(0,3)]);		
	}
	
  public void OnChange(int i)
  {
    Debug.Log( i + "");
  }
}
