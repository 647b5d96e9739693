/*
 * Shared base for the RTS battle tutorials. Begin rebuilds the battle start data, builds a sortie
 * from the user's assigned non-resource ships, and starts quest m_quest_id. DummyCommunication
 * answers the battle start, battle end and user-data requests from bundled JSON. Update forwards
 * to the current command, and IsTutorialCommandDone polls it: the end flag finishes via End(), the
 * done flag advances to the next drama command, and NEXT_SCENE mode destroys the overlays and
 * reports done. Subclasses set m_quest_id and the three JSON names before calling Begin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RTS 共通チュートリアル
/// </summary>
public abstract class TutorialRTSBase : TutorialPhaseSequenceBase
{
	//---固有変数---///
	public FocusCircle m_focus = null;         // フォーカス円
	public PointingArrow m_arrow = null;       // 指示矢印
	/// <summary>
	/// The one command being polled. It is null between commands, and while null
	/// IsTutorialCommandDone reports false unless the battle is in NEXT_SCENE.
	/// </summary>
	public TutorialRTSCommandBase m_current = null;

	public int m_quest_id = 101;
	/// <summary>
	/// Names passed to TutorialJSONLoader.Load in DummyCommunication; they stay empty until a
	/// subclass sets them.
	/// </summary>
	public string m_battle_start_json = string.Empty;
	public string m_battle_end_json = string.Empty;
	public string m_battle_result_json = string.Empty;

	//---外部指定抽象メソッド定義---//
	// コマンド初期化用メソッド定義(DramaScript.Phase)
	protected override void OnTutorialCommand (string param)
	{
	}

	//---コントローラ基本継承抽象クラス定義(TutorialPhaseSequenceBaseの実装部)---//

	// シークエンス次行動(次へ行くならtrue)
	protected override bool IsTutorialCommandDone () {
		
		// 戦闘が終了したら閉じて終わる
		if( BtlMain.GetBtlMain().m_mode == BATTLE_MODE.NEXT_SCENE )
		{
			// A command may still hold the overlays when the battle ends, so they are destroyed
			// here.
			if( m_focus != null )
			{
				UnityEngine.Object.Destroy( m_focus.gameObject );
			}
			if( m_arrow != null )
			{
				UnityEngine.Object.Destroy( m_arrow.gameObject );
			}
			return true;
		}

		if( m_current == null )
		{
			return false;
		}

		// 終了したら終わり
		bool end = m_current.IsTutorialEnd();  // エンドか？(Doneではなくて、演出終了か？で判定する)
		// End is checked before done, so a command that sets both flags, as every command does on
		// NEXT_SCENE, ends the tutorial rather than just advancing.
		if( end )
		{
			m_current = null;
			End();
			return end;
		}

		// シークエンス即終了
		bool result = m_current.IsTutorialCommandDone();
		// 終わったらコマンドを閉じる
		if( result )
		{
			m_current = null;
		}

		return result;
	}

	// 実行処理
	public override void Update ()
	{
		if( m_current != null )
		{
			m_current.Update();
		}

		base.Update ();
	}

	// 初期化(共通)
	public override void Begin (System.Action callbackDone)
	{
		// base.Begin runs before the start data is replaced, so a subclass that edits
		// s_btl_start_data must do so after this method returns.
		base.Begin (callbackDone);

		GameWork.s_btl_start_data		= new BtlStartData();				// !開始データ初期化
		GameWork.s_btl_start_data.Init();
		QuestUtil.SetLastQuest(m_quest_id);						// 最終クエストIDの保存

		List<SvShipAllData> list_ship = new List<SvShipAllData>();
		foreach( SvShipAllData ship_data in UserDataManager.Ships.Values )
		{
			// Ships with a negative sortie_index are skipped, as are gold and food resource ships.
			// The rest go through RestrictOneHero before becoming the player's sortie.
			if( ship_data.sortie_index < 0 )
			{
				continue;
			}

			// 資材艦は編成から外す
			ClShipData ship_data_common = DataTableManager.GetData<ClShipData>( ship_data.ship_id );
			if( ship_data_common.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || ship_data_common.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD )
			{
				continue;
			}

			list_ship.Add( ship_data );
		}
		SortieSelect.RestrictOneHero( list_ship );
		SortieSelectWindow.SetSortiePlayerData( list_ship, null );

		BtlStart.StartQuestBattle( m_quest_id );
	}

	// 擬似通信(外部から呼べる)
	public override bool DummyCommunication( Type type, Action<bool, ServerWebResponse> callback )
	{
		if( type == typeof( GameStartQuestBattleRequest ) )
		{
			// 結果
			GameStartQuestBattleResponse response = new GameStartQuestBattleResponse();
			// 表示する敵艦の指定
			TextAsset text_asset = TutorialJSONLoader.Load( m_battle_start_json );
			ServerSimpleJSON json = new ServerSimpleJSON( text_asset.text, true );
			IEnumerator e = ServerResponseParseHelper.ParseClass_GameStartQuestBattleResponse( json.parse(), response );
			// Draining the parser's enumerator runs the whole parse synchronously before the
			// callback.
			while(e.MoveNext()){}

			callback(true, response);
			return true;
		}
		else if( type == typeof( GameEndQuestBattleRequest ) )
		{
			// 結果
			GameEndQuestBattleResponse response = new GameEndQuestBattleResponse();
			TextAsset text_asset = TutorialJSONLoader.Load( m_battle_end_json );
			ServerSimpleJSON json = new ServerSimpleJSON( text_asset.text, true );
			IEnumerator e = ServerResponseParseHelper.ParseClass_GameEndQuestBattleResponse( json.parse(), response );
			while(e.MoveNext()){}

			callback(true, response);
			return true;
		}
		else if( type == typeof( GameGetUserDataRequest ) )
		{
			// ユーザデータを取得する前に取っておく(ユーザデータリロードで消えるため)
			List<int> ship_index_list = new List<int>();
			foreach( SvShipAllData svShipAllData in UserDataManager.Ships.Values )
			{
				ship_index_list.Add( svShipAllData.sortie_index );
			}

			GameGetUserDataResponse response = new GameGetUserDataResponse();
			TextAsset text_asset = TutorialJSONLoader.Load( m_battle_result_json );
			ServerSimpleJSON json = new ServerSimpleJSON( text_asset.text, true );
			IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserDataResponse( json.parse(), response );
			while(e.MoveNext()){}

			callback(true, response);

			// ユーザデータを取得した後上書き
			int index = 0;
			// Values are restored by position, not by ship id. With saved [0, 1, -1], the first
			// three ships enumerated after the reload get 0, 1 and -1, and any ship past the saved
			// count keeps its loaded value.
			foreach( SvShipAllData svShipAllData in UserDataManager.Ships.Values )
			{
				if( index >= ship_index_list.Count )
				{
					continue;
				}
				svShipAllData.sortie_index = ship_index_list[ index ];  // 30-01専用(-1になるので上書き)
				index++;
			}
			return true;
		}
		// Any other request type is left unhandled and reported with false.
		return false;
	}

	// RTS2 生成の為暫定で通っているもたち
	public static void SetupTutorialRTS()
	{
		GameWork.s_btl_start_data		= new BtlStartData();				// !開始データ初期化
		GameWork.s_btl_start_data.Init();

		// With no tutorial instance, this static setup uses a fixed quest 102 instead of
		// m_quest_id.
		int last_quest_id = 102;
		QuestUtil.SetLastQuest( last_quest_id );						// 最終クエストIDの保存

		List<SvShipAllData> list_ship = new List<SvShipAllData>();
		foreach( SvShipAllData ship_data in UserDataManager.Ships.Values )
		{
			// As in Begin, unassigned ships and resource ships are left out.
			if( ship_data.sortie_index < 0 )
			{
				continue;
			}

			ClShipData ship_data_common = DataTableManager.GetData<ClShipData>( ship_data.ship_id );
			if( ship_data_common.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || ship_data_common.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD )
			{
				continue;
			}

			list_ship.Add( ship_data );
		}
		SortieSelect.RestrictOneHero( list_ship );
		SortieSelectWindow.SetSortiePlayerData( list_ship, null );
		
		BtlStart.StartQuestBattle( last_quest_id );
	}
}
