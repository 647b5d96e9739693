/*
 * Shows the result panel after a quest is cleared. A static Open builds the prefab inside the
 * "questclear_direction" UI group, then SetupInfo fills in the caption, the gold/food/gem lines,
 * optional guild reward lines and a campaign banner, and wires the wall, cancel, replay and
 * movie-reward buttons. Close runs the stored callback with Accept and clears the group, but it
 * does nothing while the Animation is still playing. Awake subscribes to the Tapjoy video-complete
 * event and loads the stamina movie-reward settings, and OnDestroy unsubscribes. When the movie is
 * accepted the BGM volume is saved and muted, and VideoComplete restores it and hides the movie
 * button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// デイリークエスト達成文字演出
public class MapQuestClearDirection : MonoBehaviour
{
	/// <summary>
	/// Reward rows. SetupInfo can write rows 0 to 2, and both SetupInfo and SetRewards place rows
	/// using m_reward_pos.
	/// </summary>
	[SerializeField] protected UICustomLabel[] m_rewards;

	[SerializeField] protected UIEventListener m_wall;

	[SerializeField] protected UILabel m_caption;

	[SerializeField] protected GameObject m_item_base;

	[SerializeField] protected GameObject m_campaign;

	[SerializeField] protected UILabel m_campaign_label;

	[SerializeField] protected UISprite m_text_bg;

	[SerializeField] protected UILabel m_season_label;

	[SerializeField] protected GameObject m_guild_reward;

	/// <summary>
	/// SetupInfo touches indices 0 to 2 whenever the guild section is shown, so three labels are
	/// expected here.
	/// </summary>
	[SerializeField] protected UICustomLabel[] m_guild_rewards_label;
	[SerializeField] protected UISprite m_bg;

	[SerializeField] protected UISprite m_campaign_bg;
	[SerializeField] protected UILabel m_campaign_title;

	[SerializeField] protected GameObject m_replay_root;
	[SerializeField] protected UIEventListener m_replay_button;

	[SerializeField] protected UIEventListener m_cancel_button;

	[SerializeField] protected UIEventListener m_movie_reward_button;

	// 討伐イベントのリワード
	[SerializeField] protected UILabel info_reward_send_itembox;

	// タップジョイ-
	private TapjoyUnity.TJPlacement movieRewardPlacement;

	/// <summary>
	/// Set by SetPlacementId from the first settings row of type MOVIE_REWARD_STAMINA.
	/// movieRewardValue is shown as the stamina amount in both Tapjoy dialogs.
	/// </summary>
	private bool hasTapjoyMovieReward = false;
	private int movieRewardValue = 0;

	/// <summary>
	/// Static, so the flag from the latest Open call is shared by every instance. It is assigned
	/// before SetupInfo reads it.
	/// </summary>
	private static bool isTapjoyBtnEnable = false;

	/// <summary>
	/// Saved just before the BGM is muted for the movie, and written back in VideoComplete.
	/// </summary>
	private float currentBGMVolume;

	[SerializeField] protected bool m_guild_reward_legacy = true;		// 新ギルド報酬対応（仮処理）

	// ギルド報酬
	[SerializeField] private int BG_HEIGHT_GUILD = 306;				// ギルド報酬時の背景画像サイズ
	[SerializeField] private int BG_HEIGHT_NORMAL = 206;				// 通常時の背景画像サイズ

	/// <summary>
	/// Row n-1 holds the y positions for n visible reward lines. For example, two rewards go to y
	/// -6 and y -36.
	/// </summary>
	private float[][] m_reward_pos = new float[][]
	{
	    new float[]{-18f},
	    new float[]{-6f,-36f},
	    new float[]{8f,-20f,-48f},
	};
	// Guild x Bp Rewardの立ち位置
	private float[][] m_guild_reward_pos = new float[][]
	{
	    new float[]{ 0f },
	    new float[]{ 4f, -22f },
	    new float[]{ 8f,-20f,-48f }
	};

	/// <summary>
	/// Background sprites for the campaign banner. The command sprite is used when
	/// campaign_data.is_guild_cmd is 1, the normal one otherwise.
	/// </summary>
	protected string CAMPAIGN_NORMAL_SPR = "campaign_bg_02";
	protected string CAMPAIGN_COMMAND_SPR = "guild_campaign_bg_02";
	protected System.Action<WindowResponse.Reply> m_event_close;

	private void Awake()
	{
		// 討伐イベントのエリア
		if (info_reward_send_itembox != null)
		{
			info_reward_send_itembox.gameObject.SetActive(false);
		}

		SetPlacementId();
	}

	/// <summary>
	/// Scans every TapjoySettingsData row and stops at the first MOVIE_REWARD_STAMINA row, copying
	/// its active flag and value. A placement id is only read on Android, so on other platforms no
	/// placement is created and OpenMovieRewardDialog never calls ShowContent.
	/// </summary>
	private void SetPlacementId()
	{
		// This is a static event, so the handler stays registered until OnDestroy removes it.
		TapjoyUnity.TJPlacement.OnVideoComplete += VideoComplete;

		hasTapjoyMovieReward = false;
		string placement_id = string.Empty;
		Dictionary<IPrimaryKey, System.Object> temp_data = DataTableManager.GetDatas<TapjoySettingsData>();
		foreach (IdKey id in temp_data.Keys)
		{
			int serch_id = id.id;
			if (DataTableManager.GetData<TapjoySettingsData>(serch_id).tapjoy_type == TAPJOY_SETTINGS_TYPE.MOVIE_REWARD_STAMINA) {
				TapjoySettingsData data = DataTableManager.GetData<TapjoySettingsData>(serch_id);
				hasTapjoyMovieReward = data.is_active;
				movieRewardValue = data.value;
				if (Application.platform == RuntimePlatform.Android) {
					placement_id = data.placement_id_android;
				}
				break;
			}
		}
		// Content is requested up front so it can be ready by the time the player accepts the
		// offer.
		if (!placement_id.Equals(string.Empty)) {
			movieRewardPlacement = TapjoyUnity.TJPlacement.CreatePlacement (placement_id);
			movieRewardPlacement.RequestContent ();
		}
	}

	private void VideoComplete(TapjoyUnity.TJPlacement placement)
	{
		// Restores the volume under the same BGM-on condition that was used when it was muted.
		if (GameFunction.IsEnabledFunction(GameFunction.Type.BGM, GameFunction.Value.ON))
		{
			BgmManager.SetVolume(currentBGMVolume);
		}

		SetDisableMovieRewardButton();

		UIDialogData uid = new UIDialogData(string.Empty,
		                                    string.Format(Localization.Get ("TAPJOY_MOVIE_COMPLETE_TEXT"),
		                                                  Localization.Get ("TAPJOY_MOVIE_REWARD_STAMINA_TEXT"),
		                                                  movieRewardValue),
		                                    DialogBase.Type.NoCancel,
		                                    Localization.Get("TAPJOY_MOVIE_COMPLETE_DIALOG_YES_TEXT"),
		                                    string.Empty);
		DialogMessage.Open(uid,
		                   null,
		                   rep =>
		{
			if (rep == WindowResponse.Reply.Accept)
			{
			}
			else if (rep == WindowResponse.Reply.Cancel)
			{
			}
			else if (rep == WindowResponse.Reply.Deny)
			{
			}
		},
		                   false);
	}

	/// <summary>
	/// Overload for callers that supply a replay action. It passes replay != null as
	/// use_replay_button to the other overload.
	/// </summary>
	public static MapQuestClearDirection Open(
		bool is_quest, bool is_travel, int gold, int food,
		System.Action<WindowResponse.Reply> closed, System.Action replay = null, string caption = null
		, int cp = 0, SvItemData[] guild_reward = null, bool is_tapjoy_btn_enable = false
	)
	{
		isTapjoyBtnEnable = is_tapjoy_btn_enable;

		MapQuestClearDirection direction = Open(
												  is_quest, is_travel, gold, food, closed, caption, cp
												  , guild_reward, (replay != null), is_tapjoy_btn_enable);

		if (replay != null)
		{
			// Assigned after SetupInfo has set the default OpenQuestList handler, so this
			// close-then-replay handler replaces it.
			direction.m_replay_button.onClick = (GameObject go)=>
			{
				direction.Close(null);
				replay();
			};
		}

		return direction;
	}

	public static MapQuestClearDirection Open(
		bool is_quest, bool is_travel, int gold, int food,
		System.Action<WindowResponse.Reply> closed, string caption = null, int cp = 0
		, SvItemData[] guild_reward = null, bool use_replay_button = false, bool is_tapjoy_btn_enable = false)
	{
		isTapjoyBtnEnable = is_tapjoy_btn_enable;

		// The prefab is created between BeginGroup and EndGroup, so ClearGroup in Close removes
		// it.
		UIManager.BeginGroup("questclear_direction");

		GameObject go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Map/questclear_animation.prefab",PANEL_TYPE.UI_DIALOG);
		MapQuestClearDirection instance = go.GetComponent<MapQuestClearDirection>();

		UIManager.EndGroup();

		instance.SetupInfo(is_quest, is_travel, gold, food, cp, caption, guild_reward, use_replay_button);
		// Stored after SetupInfo, and invoked by Close with Accept.
		instance.m_event_close = closed;

		// Tapping the backdrop and pressing cancel both go through Close, so both are ignored
		// while the animation plays.
		instance.m_wall.onClick = instance.Close;
		instance.m_cancel_button.onClick = instance.Close;

		return instance;
	}

	protected void SetupInfo(bool is_quest, bool is_travel, int gold, int food, int cp, string caption,SvItemData[] guild_reward, bool use_replay_button)
	{
		if (caption != null)
		{
			m_caption.text = caption;
		}

		m_replay_root.SetActive(use_replay_button);


		// 次に行けるクエストがあったので無効化
		if (use_replay_button)
		{
			// If the insertion manager reports a pending raid boss, shared quest or unlocked quest
			// dialog, the replay button is hidden and AnyEventDialog offers the choice instead.
			List<InsertionDialogType> dialogs = SingletonBase<DialogInsertionManager>.Instance.GetRequireDialog(InsertionPlaceDef.AFTER_NORMAL_QUEST,
													InsertionDialogType.RaidBossDiscovered,
													InsertionDialogType.OccuredShareQuest,
													InsertionDialogType.OccuredUnlockedQuest);

			if (dialogs.Count > 0)
			{
				m_replay_root.SetActive(false);
				StartCoroutine(AnyEventDialog());
			}
		}

		// 帰還はクエストクリアのアイコンを変更
		if (is_travel == true)
		{
			m_text_bg.spriteName = "event_clear_frame";
		}

		// This is the default replay action. The replay overload of Open overwrites it afterwards.
		m_replay_button.onClick = OpenQuestList;

		if (isTapjoyBtnEnable)
		{
			m_movie_reward_button.onClick = OpenMovieRewardDialog;
		}
		else
		{
			SetDisableMovieRewardButton();
		}

		// キャンペーンが開催中なら
		SvCampaignData campaign_data;
		// Format used for the gold and food amounts. During a campaign it is wrapped in the
		// campaign colour code, while the gem amount is appended without it.
		string text = "{0}";
		m_campaign.SetActive(false);
		int n = 0, i = 0;

		// ギルド報酬支給がない場合は背景画像サイズを元に戻
		if (guild_reward == null || guild_reward.Length == 0)
		{
			m_guild_reward.SetActive( false );
			m_bg.height = BG_HEIGHT_NORMAL;
		}
		else
		{
			// ギルドに入っているが、Bp報酬が0件もしくはボーナスが0件の場合は非表示にする
			bool has_reward = false;
			// The guild section is shown only if at least one item has num > 0. Items with num 0
			// still take one of the first three lines.
			foreach( var g_reward in guild_reward)
			{
				if(g_reward.num > 0)has_reward = true;
			}
			if( !has_reward )
			{
				m_guild_reward.SetActive( false );
				m_bg.height = BG_HEIGHT_NORMAL;
			}
			else
			{
				m_guild_reward.SetActive( true );
				m_bg.height = BG_HEIGHT_GUILD;
				
				// 新ギルド報酬対策
				// 3行を超えてたら3にする
				n = guild_reward.Length;
				if( n > 3 )n = 3;
				i = 0;
				for(; i < n; i++)
				{
					if( m_guild_reward_legacy )
					{
						var pos = m_guild_rewards_label[i].transform.localPosition;
						m_guild_rewards_label[i].transform.localPosition = new Vector3( pos.x, m_guild_reward_pos[n-1][i], pos.z );
					}
					m_guild_rewards_label[i].gameObject.SetActive( true );
					m_guild_rewards_label[i].SetTagText( ItemUtil.GetSimpleItemText(guild_reward[i], 24) );
				}
				for(; i < 3; i++)
				{
					m_guild_rewards_label[i].gameObject.SetActive( false );
				}
			}
		}

		if (is_quest && CampaignUtil.IsBattleCampaign(out campaign_data, CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE) == true)
		{
			m_campaign.SetActive( true );
			m_campaign_label.text = campaign_data.text;

			// キャンペーン, コマンド の分岐
			text = ColorCode.GetTextColorCode(text, ColorType.CampaignNo);
			if (campaign_data.is_guild_cmd == 1)
			{
				m_campaign_bg.spriteName = CAMPAIGN_COMMAND_SPR;
				m_campaign_title.text = Localization.Get("COMMON_COMMAND_LABEL");
			}
			else
			{
				m_campaign_bg.spriteName = CAMPAIGN_NORMAL_SPR;
				m_campaign_title.text = Localization.Get("COMMON_CAMPAIN_LABEL");
			}

			// During a campaign every reward label is forced to white text with a black outline.
			foreach (UICustomLabel label in m_rewards)
			{
				label.color = Color.white;
				label.effectStyle = UILabel.Effect.Outline;
				label.effectColor = Color.black;
			}
		}

		// n is reused here as the count of filled reward rows, filled in the order gold, food,
		// gem. With only gold and gem, row 0 shows gold at y -6 and row 1 shows gem at y -36.
		n = 0;
		if (gold != 0)
		{
			m_rewards[n].SetTagText("<icon=font_gold_icon_24>" + string.Format(text ,gold));
			++n;
		}

		if (food != 0)
		{
			m_rewards[n].SetTagText("<icon=font_food_icon_24>" + string.Format(text ,food));
			++n;
		}

		if (cp != 0)
		{
			m_rewards[n].SetTagText("<icon=font_gem_icon_24>" + cp);
			++n;
		}

		if (n == 0)
		{
			// With no rewards the widgets are disabled rather than deactivated. SetRewards
			// re-enables them.
			foreach (UIWidget widget in m_item_base.GetComponentsInChildren<UIWidget>())
			{
				widget.enabled = false;
			}
		}
		else
		{
			// nを通常通り残しておく
			for (i = 0; i < n; i++)
			{
				var pos = m_rewards[i].transform.localPosition;
				m_rewards[i].transform.localPosition = new Vector3(pos.x, m_reward_pos[n - 1][i], pos.z);

				m_rewards[i].gameObject.SetActive(true);
			}
			for (; i < m_rewards.Length; i++)
			{
				m_rewards[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hides the movie button and moves the cancel and replay buttons to fixed positions so they
	/// fill the row.
	/// </summary>
	private void SetDisableMovieRewardButton()
	{
		m_movie_reward_button.gameObject.SetActive(false);
		m_cancel_button.transform.localPosition = new Vector3(141 ,-240, 0);
		m_replay_button.transform.localPosition = new Vector3(-142 ,-240, 0);
	}

	/// <summary>
	/// Waits one second before opening an A/B dialog. Select1 opens the quest list, and any other
	/// reply closes the panel.
	/// </summary>
	private IEnumerator AnyEventDialog()
	{
		yield return new WaitForSeconds(1.0f);

		var dialog_data = new UIDialogData(
			Localization.Get("QUEST_RETRY_ANY_EVENT_CAPTION"),
			Localization.Get("QUEST_RETRY_ANY_EVENT"),
			DialogBase.Type.AorB,
			Localization.Get("DIALOG_BUTTON_QUEST_RETRY"),
			Localization.Get("QUEST_RETRY_ANY_EVENT_COMFIRM")
		);
		DialogMessage.Open(
			dialog_data,
			null,
			(rep)=>
			{
				if( rep == WindowResponse.Reply.Select1 )OpenQuestList(null);
				else Close(null);
			},
			false
		);
	}

	/// <summary>
	/// Closes the panel and stores the id of the quest returned by MapBase.OpenQuest. The id is set
	/// every time so the retry-abort button always has it.
	/// </summary>
	private void OpenQuestList(GameObject go)
	{
		var lastQuest = MapBase.OpenQuest();
		Close(null);

		//クエストリトライ処理中断ボタン用に最後のクエスト情報を保存しておく。
		//(何らかのエラーが起きて助けを求めるとき そもそもパーティー編成の時点で始まる可能性あるので 毎回設定)
		QuestUtil.SetLastQuest(lastQuest.id);
	}

	/// <summary>
	/// Explains the stamina reward and offers the movie. On Accept, content is shown and the BGM
	/// muted only when the reward is active and a placement exists.
	/// </summary>
	private void OpenMovieRewardDialog(GameObject go)
	{
		UIDialogData uid = new UIDialogData(string.Empty,
		                                    string.Format(Localization.Get ("TAPJOY_MOVIE_REWARD_EXPLANATION_TEXT"),
		                                                  Localization.Get ("TAPJOY_MOVIE_REWARD_STAMINA_TEXT"),
		                                                  movieRewardValue),
		                                    DialogBase.Type.NoYes,
		                                    Localization.Get("TAPJOY_MOVIE_REWARD_EXPLANATION_YES"),
		                                    Localization.Get("TAPJOY_MOVIE_REWARD_EXPLANATION_NO"));
		DialogMessage.Open(uid,
		                   null,
		                   (rep) =>
		{
			if (rep == WindowResponse.Reply.Accept) 
			{
				if (hasTapjoyMovieReward && movieRewardPlacement != null)
				{
					movieRewardPlacement.ShowContent();
				}

				if (hasTapjoyMovieReward && movieRewardPlacement != null && GameFunction.IsEnabledFunction(GameFunction.Type.BGM, GameFunction.Value.ON))
				{
					currentBGMVolume = BgmManager.GetVolume();
					BgmManager.SetVolume(0.0f);
				}
			} 
			else if (rep == WindowResponse.Reply.Cancel) 
			{
			} 
			else if (rep == WindowResponse.Reply.Deny) 
			{
			}
		},
		                   false);
	}

	/// <summary>
	/// Requests the MAP_Resource tutorial, but only once the intro is done and a last user quest
	/// exists.
	/// </summary>
	void OnAnimationEnd()
	{
		if( TutorialManager.IsIntroDone )
		{
			if( QuestUtil.GetLastUserQuest()!= null )
			{
				TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.MAP_Resource);
			}
		}
	}

	private void Close(GameObject go)
	{
		// Returns early so taps during the panel animation are ignored.
		if (GetComponent<Animation>().isPlaying)
		{
			return;
		}

		if (m_event_close != null)
		{
			m_event_close(WindowResponse.Reply.Accept);
		}
		UIManager.ClearGroup("questclear_direction");
	}

	//リワードを渡す
	public void SetRewards(SvItemData[] items)
	{
		if (m_rewards == null || m_rewards.Length <= 0) return;

		foreach (UIWidget widget in m_item_base.GetComponentsInChildren<UIWidget>())
		{
			widget.enabled = true;
		}
		for (int i = 0; i < m_rewards.Length; ++i)
		{
			bool is_active = (i < items.Length);
			int n = items.Length > 3 ? 3 : items.Length;
			if (is_active)
			{
				string str_item = (items.Length > 3 && i == 2) ? Localization.Get("AGITO_RANKING_RESULT_ITEM_OVERFLOW") : ItemUtil.CreateItemText(items[i].category, items[i].id, items[i].num).Replace("\n", string.Empty);
				m_rewards[i].SetTagText(str_item);

				var pos = m_rewards[i].transform.localPosition;
				m_rewards[i].transform.localPosition = new Vector3(pos.x, m_reward_pos[n - 1][i], pos.z);
			}
			m_rewards[i].gameObject.SetActive(is_active);
		}

		// 討伐の報酬時のみ追記
		info_reward_send_itembox.text = Localization.Get("AGITO_RANKING_RESULT");
		info_reward_send_itembox.gameObject.SetActive(true);
	}

	private void OnDestroy()
	{
		// Matches the subscription made in SetPlacementId.
		TapjoyUnity.TJPlacement.OnVideoComplete -= VideoComplete;
	}

	public void SetSeasonText(string text)
	{
		m_season_label.text = text;
		m_season_label.gameObject.SetActive(true);
	}
}
