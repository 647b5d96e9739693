/*
 * Guild command shop panel. It opens with a lineup that is reused when less than a minute old and
 * otherwise fetched from the server into Guild. It lists the lineup by priority, shows the comment
 * box only for plain members, and plays a random greeting after the intro tweens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuildUI_CommandShop : GuildUIContentBase
{
  /// <summary>
  /// Age limit in seconds for the cached lineup.
  /// </summary>
  const double LINE_UP_REFRESH_INTERVAL = 60.0;
  const int CHARACTER_ID = 20081;
  
  public GuildShop m_shop;
  public UISprite m_comment_base;
  public GameObject m_comment_text;

  List<SvGuildShopCommand> m_commands = new List<SvGuildShopCommand>();
  bool m_is_member;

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
    GameObject src = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Guild/guild_command_shop.prefab") as GameObject;
    GameObject go = GameObject.Instantiate(src);
    var content = go.GetComponent<GuildUIContentBase>();

    return content;
  }

  public override void Open()
  {
    base.Open();

    // m_is_member is true only for a plain member. The comment box shows only then, and the
    // list gets the inverse flag.
    m_is_member = Guild.MyGuildMemberData.roll_status == GameDef.GUILD_MEMBER_STATUS_NORMAL;
    m_comment_base.enabled = m_is_member;
    m_comment_text.SetActive(m_is_member);

    var now = TimeUtil.Now;

    // Fetches when there is no lineup yet or the last fetch is over 60 seconds old. For example, a
    // lineup fetched 75 seconds ago is refetched, one fetched 30 seconds ago is reused.
    if (Guild.ShopCommandData == null ||
      (now - Guild.ShopCommandGotTime).TotalSeconds > LINE_UP_REFRESH_INTERVAL)
    {
      var con = new ConnectBase();
      con.Request(GameGuildGetCommandShopLineupRequest.Create(),
        (bool success, ServerWebResponse resp) =>
        {
          var command_resp = (GameGuildGetCommandShopLineupResponse)resp;
          Guild.ShopCommandData = command_resp.lineup;
          Guild.ActiveCommands = command_resp.active_commands;
          CreateList();
          // Stamps the time taken before the request, so the age counts from when Open ran.
          Guild.ShopCommandGotTime = now;
        }, false, true, Guild.GuildErrorHandler, null);
    }
    else
    {
      CreateList();
    }

    TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.GUILD_CommandShop);

		StartCoroutine(PlayVoice());
	}
	
	/// <summary>
	/// Waits for the intro tweens, then plays one of the first three voices; Random.Range(0,3) on
	/// ints gives 0, 1 or 2.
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
	
  /// <summary>
  /// Rebuilds from the cached lineup in ascending priority; the callback handed to the shop plays
  /// the fourth voice.
  /// </summary>
  private void CreateList()
  {
    m_commands.Clear();
    m_commands.AddRange(Guild.ShopCommandData);

    m_commands.Sort((a, b) =>
    {
      return a.priority - b.priority;
    });

    m_shop.CreateCellCommandShop(m_commands, !m_is_member, () =>
    {
      var data = DataTableManager.GetData<CharacterData>(CHARACTER_ID);
      HeroUtil.PlayCharacterVoice(data, HERO_VOICE_ID.VOICE_4);
    });
  }

  public void OnChange(int i)
  {
    Debug.Log( i + "");
  }
}
