/*
 * Runs the conquest battle matching window: a per-frame state machine wires the buttons, waits for
 * matching data, then fills opponent cells from m_cells. The data arrives from outside through
 * SetTagetEnemiesInformation, which also records the panel depth that every dialog is layered
 * above. The player picks an opponent and may open ConquestBattlesMatchingSkillsWindow to edit the
 * shared skill-id list. A skill-count check and a cost confirmation come before the open-battle
 * request is sent. Success changes the scene; a request error closes the latest dialog and
 * destroys the window through the ErrorOccurred and Release states.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>制圧戦マッチングウインドウ</summary>
public class ConquestBattlesSelectWindow : MonoBehaviour
{
	const string MAP_BACKGROUND_TEX_PATH = "Assets/Download/Textures/EventBg/conquest_event_bg.png"; //勢力地図背景
	const char SKILL_ID_DELIMITER = '_'; //スキルのIDを送る際の区切り文字

	private enum StateId
	{
		Null,
		Load,
		WaitingDataInformation,
		DataNotExist,
		Display,
		ErrorOccurred,
		Release
	}

	[SerializeField] private UIEventListener goToConquestBattlesMapListener;
	[SerializeField] private UIEventListener closeButtonListener;
	[SerializeField] private UIEventListener selectSkillsButtonListener;
	[SerializeField] private SortiePvPSelectCell[] m_cells;
	[SerializeField] private UILabel avarageOfValueText;
	[SerializeField] private AsyncTexture mapBackGroundTexture;

	private SvConquestMatchingData[] machingData;
	private SvConquestUserSkillInfo[] userSkillData;
	private int maximumEnableSkillCount;
	/// <summary>
	/// Passed by reference to the skill window, which edits it in place; its contents are later
	/// joined into the request string.
	/// </summary>
	private List<int> selectedSkillIdList = new List<int>(); //スキルウインドウに表示するためのリスト
	private StateId state = StateId.Null;
	private int m_selected_index = 0;//選択中の勢力
	private DialogBase dialogBase;
	private int basePanelDepth;

	private static System.Action cuh;
	/// <summary>
	/// Static, so every instance of this window shares one connector.
	/// </summary>
	private static ConnectBase m_Connector = new ConnectBase();

	private void Awake()
	{
		SetState( StateId.Load );
	}
	/// <summary>
	/// The Display and DataNotExist states do no work per frame; from then on the window reacts
	/// only to clicks and dialog callbacks.
	/// </summary>
	private void Update()
	{
		switch( state )
		{
		case StateId.Load:
			StateLoad();
			break;
		case StateId.WaitingDataInformation:
			StateWaitingDataInformation();
			break;
		case StateId.DataNotExist:
			StateNotDataExist();
			break;
		case StateId.Display:
			break;
		case StateId.ErrorOccurred:
			StateErrorOccurred();
			break;
		case StateId.Release:
			StateRelease();
			break;
		default:
			break;
		}
	}

	#region 状態遷移

	//読み込み
	private void StateLoad()
	{
		goToConquestBattlesMapListener.onClick = OnClickGoToConquestBattleMap;
		closeButtonListener.onClick = OnClickCloseButton;
		selectSkillsButtonListener.onClick = OnClickSelectSkillsButton;
		for (int i = 0; i < m_cells.Length; ++i )
		{
			//対象色を変更
			m_cells[i].Select(i == m_selected_index);

			// セルを選択
			int index = i;
			// Copies i into index so each lambda keeps its own cell number instead of the loop's
			// final value.
			m_cells[i].m_button.onClick = ( GameObject go ) => OnClickEnemy(index);
		}

		//マップの背景画像
		mapBackGroundTexture.SetTexture( MAP_BACKGROUND_TEX_PATH );

		//データが来るのを待つ
		SetState(StateId.WaitingDataInformation);
	}

	/// <summary>
	/// Highlights only the clicked cell and shows that opponent's fighting_power in the summary
	/// label.
	/// </summary>
	private void OnClickEnemy( int index )
	{
		m_selected_index = index;
		for( int i = 0; i < m_cells.Length; ++i )
		{
			//対象色を変更
			m_cells[i].Select( i == m_selected_index );
		}
		//平均攻撃力の再設定
		avarageOfValueText.text = string.Format("{0}",machingData[m_selected_index].fighting_power);
	}

	//情報取得中
	private void StateWaitingDataInformation()
	{
		//データが存在しないとき
		if (machingData == null)
		{
			// The window stays in this state, checking again each frame, until
			// SetTagetEnemiesInformation supplies an array.
			return;
		}

		// An empty array means no match. A Yes/No dialog is shown with its close button and
		// wall-close turned off, and only Yes moves to Release, which destroys the window.
		if (machingData.Length == 0)
		{
			UIDialogData data = new UIDialogData(
				string.Empty,
				Localization.Get("CONQUEST_BATTLES_COULDNT_MATCH_ANYTHING"),
				DialogBase.Type.Confirm,
				Localization.Get("DIALOG_BUTTON_YES"),
				Localization.Get("DIALOG_BUTTON_NO")
			);
			dialogBase = DialogMessage.Open( data, null, result =>
				{
					if ( result == WindowResponse.Reply.YES )
					{
						SetState(StateId.Release);
					}
				}, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG );
			dialogBase.m_window.m_CloseButtons[0].gameObject.SetActive(false);
			dialogBase.m_window.EnableWallClose = false;
			UIPanel windowPanel = dialogBase.m_window.GetComponent<UIPanel>();
			// Dialog panels go above this window's depth; with a base of 10 the window panel is
			// 11, the dialog 12 and its child panels 14.
			windowPanel.depth = basePanelDepth + 1;
			UIPanel dialogPanel = dialogBase.GetComponent<UIPanel>();
			dialogPanel.depth = basePanelDepth + 2;
			UIPanel[] dialogChildPanelList = dialogPanel.GetComponentsInChildren<UIPanel>();
			for (int i = 0; i < dialogChildPanelList.Length; i++)
			{
				dialogChildPanelList[i].depth = basePanelDepth + 4;
			}
			// DataNotExist does nothing, so the dialog's callback is the only way out of this
			// state.
			SetState(StateId.DataNotExist);
			return;
		}

		//計算したポイントの再設定
		avarageOfValueText.text = string.Format("{0}",machingData[m_selected_index].fighting_power);
		//攻撃する相手はいるとき
		for( int i = 0; i < m_cells.Length; ++i )
		{
			//セルの表示非表示の切り替え
			m_cells[i].gameObject.SetActive(i <= machingData.Length - 1);
		}
		
		//セルの情報を書き換え
		for (int i = 0; i < machingData.Length; i++)
		{
			// Cells at index machingData.Length or above were hidden just before this; e.g. three
			// cells and two opponents hides the third cell.
			m_cells[i].m_name.text = machingData[i].opponent_user_name; //マッチング相手の名前
			m_cells[i].honorSpriteImage.spriteName = machingData[i].honor_info.bg_name;
			// A rank of -1 shows the not-joining text instead of the formatted rank.
			m_cells[i].m_rank.text = (machingData[i].opponent_user_rank != -1) ? 
				string.Format( Localization.Get("CONQUEST_USER_RANK_TEXT"), machingData[i].opponent_user_rank ) :
				Localization.Get("CONQUEST_MATCHING_OPPONENT_NOT_JOINING_TEXT");
			m_cells[i].m_power.text = string.Format( Localization.Get("CONQUEST_AVARAGE_OF_VALUE_HERO_ICON"), machingData[i].fighting_power ); //平均攻撃力
			//リーダーアイコンの設定をする
			SvFriendProfileData friendHero = new SvFriendProfileData();
			friendHero.hero_id = machingData[i].hero_leader.hero_id; //キャラクターのｉｄ
			friendHero.hero_level = machingData[i].hero_leader.hero_level; //キャラクターのレベル
			friendHero.hero_rarity = machingData[i].hero_leader.hero_rarity; //キャラクターのレアリティ
			friendHero.hero_awakening = machingData[i].hero_leader.hero_awakening; //キャラクターの覚醒状態
			friendHero.hero_job_level = machingData[i].hero_leader.hero_job_level;
			// Builds a new HeroIcon from the opponent's leader fields and parents it under the
			// cell's icon node at zero offset and unit scale.
			HeroIcon heroIcon = HeroIcon.Create();
			heroIcon.SetFriendHero(friendHero, 0, 0f, 0f);
			heroIcon.SetActiveHeroFrame(true);
			heroIcon.gameObject.transform.parent = m_cells[i].m_icon_node;
			heroIcon.gameObject.transform.localPosition = Vector3.zero;
			heroIcon.gameObject.transform.localScale = Vector3.one;
			//獲得したヒーローアイコンのdepthを書き換える
			UIPanel heroIconPanel = m_cells[i].m_icon_node.GetComponent<UIPanel>();
			// The icon node's panel sits one above the base, so the icon draws over this window.
			heroIconPanel.depth = basePanelDepth + 1;
		}
		
		SetState(StateId.Display);
	}

	private void ShowConquestAttackConfirmation()
	{
		int requiredCost = UserDataManager.Param.conquest_cost;
		dialogBase = DialogMessage.Open(
			DialogBase.Type.Confirm,
			string.Format(
				Localization.Get("CONQUEST_BATTLES_ATTACK_START_CONFIRMATION_CONTENT"),
				30, 0, 1, requiredCost - 1
			),
			string.Empty,
			Localization.Get("CONQUEST_BATTLES_ATTACK_START_CONFIRMATION_BUTTON"),
			string.Empty,
			() => { },
			replay =>
			{
				switch( replay )
				{
					case WindowResponse.Reply.YES:
						// On Yes, the selected opponent's id and the picked skills are sent; any
						// other reply sends no request.
						long opponentUserId = machingData[m_selected_index].opponent_user_id; //攻める相手
						string skillList = string.Empty; // 送るｓｋｉｌｌ
						// Joins the ids with '_' and adds no trailing delimiter: [3, 7, 12]
						// becomes "3_7_12", and an empty list gives an empty string.
						for (int i = 0; i < selectedSkillIdList.Count; i++)
						{
							skillList += selectedSkillIdList[i];
							if (i != selectedSkillIdList.Count - 1)
							{
								skillList += SKILL_ID_DELIMITER; // ‘_’で繋いで、最後の項目以外は区切り文字を
							}
						}

						m_Connector.Request(
							GameOpenConquestBattleRequest.Create(
								opponentUserId,
								skillList ),
							(success, response) =>
							{
								if (success)
								{
									// The scene changes and this window destroys itself only on
									// success; errors go to ResponseErrorForOpenMap.
									SceneManager.ChangeScene(
										SceneUtil.GetSceneChangeParam(Scene.conquest_battles_attack));
									DestroyImmediate(gameObject);
								}
							},
							false,
							true,
							ResponseErrorForOpenMap);
						break;
				}
			},
			NGUIText.Alignment.Left,
			UIAnchor.Side.Center,
			PANEL_TYPE.UI_DIALOG
		);
		UIPanel checkPanel = dialogBase.m_window.GetComponent<UIPanel>();
		checkPanel.depth = basePanelDepth + 2;
		UIPanel dialogPanel = dialogBase.GetComponent<UIPanel>();
		dialogPanel.depth = basePanelDepth + 3;
		UIPanel[] dialogChildPanelList = dialogPanel.GetComponentsInChildren<UIPanel>();
		for (int i = 0; i < dialogChildPanelList.Length; i++)
		{
			dialogChildPanelList[i].depth = basePanelDepth + 4;
		}
	}

	private void OnClickGoToConquestBattleMap(GameObject go)
	{
		CheckingNumberOfSkillsForBattles();
	}

	private void CheckingNumberOfSkillsForBattles ()
	{
		bool isShowAlertLabel = false;
		// When the cap is larger than the number of skills owned, the player can never fill it, so
		// the warning shows only when nothing is picked; otherwise it shows whenever fewer than
		// the cap are picked. For example, a cap of 3 with 2 owned and 1 picked gives no warning,
		// while a cap of 3 with 5 owned and 2 picked warns.
		if (maximumEnableSkillCount > userSkillData.Length)
		{
			isShowAlertLabel = selectedSkillIdList.Count == 0;
		}
		else 
		{
			isShowAlertLabel = maximumEnableSkillCount > selectedSkillIdList.Count;
		}

		if (isShowAlertLabel == true)
		{
			var data = new UIDialogData(
				string.Empty,
				Localization.Get("CONQUEST_CONFIRMATION_NUMBER_OF_SkILLS_MAIN_TEXT"),
				DialogBase.Type.NoYes,
				Localization.Get("CONQUEST_CONFIRMATION_NUMBER_OF_SkILLS_GO_AHEAD_TEXT"),
				Localization.Get("CONQUEST_CONFIRMATION_NUMBER_OF_SkILLS_CANCEL_TEXT"));
			dialogBase = DialogMessage.Open( data, null, result =>
			{
				if ( result == WindowResponse.Reply.YES )
				{
					// Yes on the warning leads to the same cost confirmation that the no-warning
					// path opens directly.
					ShowConquestAttackConfirmation();
				}
			}, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG);
			UIPanel confirmPanel = dialogBase.m_window.GetComponent<UIPanel>();
			confirmPanel.depth = basePanelDepth + 2;
			UIPanel dialogPanel = dialogBase.GetComponent<UIPanel>();
			dialogPanel.depth = basePanelDepth + 3;
			UIPanel[] dialogChildPanelList = dialogPanel.GetComponentsInChildren<UIPanel>();
			for (int i = 0; i < dialogChildPanelList.Length; i++)
			{
				dialogChildPanelList[i].depth = basePanelDepth + 4;
			}
		}
		else
		{
			ShowConquestAttackConfirmation();
		}
	}

	private void StateNotDataExist()
	{
		//特に何もしない
	}

	//エラー発生時
	private void StateErrorOccurred()
	{
		//情報が見られない場合はweb応答システムによってダイアログを作るので、ダイアログを閉じる必要がある
		dialogBase.Close();
		SetState(StateId.Release);
	}

	//ウインドウを閉じる
	private void StateRelease()
	{
		// DestroyImmediate removes this object during Update; the state goes to Null so nothing
		// further runs.
		DestroyImmediate(gameObject);
		SetState(StateId.Null);
	}

	private bool ResponseErrorForOpenMap( ServerWebResponse response )
	{
		// Only switches the state; the next Update runs StateErrorOccurred, which closes the
		// current dialog.
		SetState(StateId.ErrorOccurred);

		return true;
	}

	#endregion

	///<summary>情報を新しくしたものを渡される関数</summary>
	public void SetTagetEnemiesInformation(SvConquestMatchingData[] enemy_list, SvConquestUserSkillInfo[] skill_list, int maximumEnableSkillCount)
	{
		machingData = enemy_list;
		userSkillData = skill_list;
		this.maximumEnableSkillCount = maximumEnableSkillCount;
		// The window's own panel depth, read here, is the base that every dialog and icon panel is
		// offset from.
		basePanelDepth = GetComponent<UIPanel>().depth;
	}

	///<summary>ウインドウを閉じる</summary>
	private void OnClickCloseButton(GameObject go)
	{
		DestroyImmediate(gameObject);
	}

	///<summary>スキルの詳細を見るためのウインドウを開く</summary>
	private void OnClickSelectSkillsButton(GameObject go)
	{
		// Opens the skill window over this one and hands it the live selection list and the base
		// depth.
		ConquestBattlesMatchingSkillsWindow.CreateAndOpen(
			userSkillData,
			selectedSkillIdList,
			maximumEnableSkillCount,
			basePanelDepth);
	}

	///<summary>状態を変更する</summary>
	private void SetState( StateId state )
	{
		this.state = state;
	}
}
