/*
 * Intro tutorial phase 15. Begin loads the summary drama, and Update runs m_proc so that
 * WaitForDramaLoad polls until loading ends and then starts the drama without letterbox or typing.
 * When the drama finishes the phase ends, and unless the intro debug flag is set, the server is
 * asked for the user's achievements. A receivable achievement of type 1 is then claimed, and on
 * success its rewards are totalled and shown in the quest clear display.
 */
using UnityEngine;

public class TutorialGameSummary : TutorialPhaseBase
{
	#region properties
	public override int PhaseNumber {
		get {
			return 15;
		}
	}
	
	public override TutorialType TutorialType {
		get {
			return TutorialType.Intro;
		}
	}
	#endregion

	#region field
	ConnectBase m_Connector = new ConnectBase();
	Procedure m_proc = new Procedure();
	#endregion

	#region Method
	public override void Begin (System.Action callbackDone)
	{
		base.Begin (callbackDone);

		// ドラマ
		DramaDataManager.Instance.Load("Tutorial/intro/tutorial_01_c", false);	// チュートリアル本編用に、FilePathを再設定
		m_proc.Func = WaitForDramaLoad;
	}

	void WaitForDramaLoad()
	{
		if (DramaDataManager.IsLoading)
		{
			return;
		}
		var drama = DramaDataManager.Instance.InstantiateDrama();
		drama.eventFinished += DramaPlayer_eventFinished;
		drama.letter_box_visible = false;
		DramaPlayer.s_do_typing = false;
		// Clearing Func stops Execute from calling this again, so the drama is instantiated only
		// once.
		m_proc.Func = null;
	}
	
	public override void Update ()
	{
		base.Update ();
		m_proc.Execute();
	}
	
	void DramaPlayer_eventFinished ()
	{
		End();
		// チュートリアルデバッグ用
		if (DebugTutorial.Instance != null && DebugTutorial.Instance.intro.do_debug)
		{
			return;
		}
		// ここから通知
		m_Connector.Request(GameGetUserAchievementRequest.Create(0, 0), (success, response) => {
			if (!success) {
				return;
			}
			var response2 = (GameGetUserAchievementResponse)response;
			var data = System.Array.Find(response2.achievements, (o) => {
				return o.achievement_type == 1;
			}); 
			if( data !=null ) {
				if(data.is_receivable == 1) {
					m_Connector.Request( GameReceiveUserAchievementItemRequest.Create(data.achievement_type, data.achievement_id), (b, r) => {
						if( b ) {
							int money=0;
							int medal=0;
							int ticket=0;
							if (!string.IsNullOrEmpty(data.gpgsid)) {
								GooglePlayGameServiceUtil.SetAchiveMent(data.gpgsid);
							}
							// Rewards are summed by category, with 1 for money, 2 for medals and 3
							// for tickets. For example, category 1 entries of 100 and 50 give
							// money 150.
							foreach( var m in data.reward_list ) {
								if( m.category == 1) {
									money+= m.num;
								}
								if( m.category == 2) {
									medal+= m.num;
								}
								if( m.category == 3) {
									ticket+= m.num;
								}
							}
							SeManager.PlayJingle("ME_03", false);
							MapQuestClearDirection.Open(false,false,money,medal,null, Localization.Get("QUEST_CLEAR_TUTORIAL"), ticket, null, false, false);
							// When the handler is enabled, the offer id is stored as the current
							// action id and committed.
							if( NoahHandler.Instance.enabled ) {
								var commit_id = "YOUR_NOAH_OFFER_ID";
								NoahHandler.action_id = commit_id;
								NoahUnity.Noah.Instance.Commit(commit_id, null);
							}
						}
					}, false, true, null, null);
				}
			}
		}, false, true, null, null );
	}
	#endregion
}
