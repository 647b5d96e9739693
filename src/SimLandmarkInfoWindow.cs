/*
 * Dialog showing one of the user's landmarks: its name in the window title, its level, effect text
 * and value, flavour text and a preview texture. Open creates the window from a prefab, fills it
 * through SetupInfo, stores the optional callback and opens it. The upgrade button reports Accept
 * and Close reports Deny, and each then closes the window. OnClosed destroys the window, and
 * DestroyWindow clears the callback.
 */
using UnityEngine;



/**
 * @file SimLandmarkInfoWindow.cs
 * @brief ランドマークの情報ウィンドウ
 * @date 2016/10/03
 */
public class SimLandmarkInfoWindow : WindowContentBase
{
	/// <summary>
	/// With no subscriber, both OnClickUpgradeBtn and Close do nothing, including not closing the
	/// window.
	/// </summary>
	public event System.Action<WindowResponse.Reply> eventWindowResponce;

	[SerializeField]
	protected UILabel m_name;           // 名前
	[SerializeField]
	protected UILabel m_level;          // レベル
	[SerializeField]
	protected UILabel m_effect;         // 効果内容
	[SerializeField]
	protected UILabel m_effect_num;     // 効果値
	[SerializeField]
	protected UILabel m_flavor;         // フレーバーテキスト

    [SerializeField]
    protected AsyncTexture m_model_preview; //ランドマークモデルのプレビュー

	[SerializeField]
	protected UILabel m_effect_caption;	// 効果名

    //******************************Unity関数*******************************//
    //****************************ここから***********************************//

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnOpend()
    {
        base.OnOpend();
    }

    //------------------------------------------------------------------
    /** @brief	Windowが閉じられた時に実行
     *  @date	2016 / 10 / 03 
     *
     *  本来はDestroyWindow()を呼ぶだけで十分かと思われるがｺﾞﾐが残る場合があるので
     *  別途終了処理関数を作り呼んでいる
    */
    //------------------------------------------------------------------
    protected override void OnClosed()
    {
        base.OnClosed();

        DestroyWindow();
    }

    //------------------------------------------------------------------
    /** @brief	終了処理を行ってGameObjectを破棄する
     *  @date	2016/10/03
    */
    //------------------------------------------------------------------
    public override void DestroyWindow()
    {
        base.DestroyWindow();
        
		// ウィンドウレスポンスにnullというゴミが残る場合があるのでnull参照しておく
		eventWindowResponce = null;
    }

    //******************************Static関数*******************************//
    //****************************ここから***********************************//


    //------------------------------------------------------------------
    /** @brief	ウィンドウを生成して開く
     *  @date	2016/10/03
    */
    //------------------------------------------------------------------
    public static SimLandmarkInfoWindow Open(long user_landmark_id, GameObject model, System.Action<WindowResponse.Reply> closed )
    {
        SimLandmarkInfoWindow window = WindowBase.Create<SimLandmarkInfoWindow>(
            "Assets/Resources/Prefabs/Interfaces/Sim/sim_landmark_info_window.prefab",
            PANEL_TYPE.UI_DIALOG,
            UIAnchor.Side.Center,
            null
            );

		// Content is filled before Open, so the window appears with its final text.
		window.SetupInfo(user_landmark_id, model );

		// 閉じた時の処理が必要な場合はeventWindowResponceに登録する
		if( closed != null ) window.eventWindowResponce = closed;

		window.Open();

		return window;
    }

	//------------------------------------------------------------------
	/** @brief	強化ボタンを選択時の処理
	 *  @date	2016/10/3
	*/
	//------------------------------------------------------------------
	protected void OnClickUpgradeBtn(GameObject go)
	{
		if( eventWindowResponce != null )
		{
			// The callback runs before the window is closed.
			eventWindowResponce( WindowResponse.Reply.Accept );
			m_window.Close();
		}
	}

	//------------------------------------------------------------------
	/** @brief	ブロッカーがクリックされた時の処理（拡大ウィンドウか詳細画面にする場合のみ）
	 *  @date	2017/2/14
	*/
	//------------------------------------------------------------------
	public override void Close()
	{
		if( eventWindowResponce != null )
		{
			eventWindowResponce( WindowResponse.Reply.Deny );
			m_window.Close();
		}
	}

	//****************************独自関数ここまで***********************************//

	//------------------------------------------------------------------
	/** @brief	ウィンドウ情報の設定
	 * @date	2016/10/3
	*/
	//------------------------------------------------------------------
	public void SetupInfo(long user_landmark_id, GameObject model)
	{
		m_effect_caption.text = Localization.Get("LANDMARK_EFFECT");

		// ランドマークの情報を取得
		SvLandmarkAllData landmark_all_data = UserDataManager.Landmarks[user_landmark_id];

		// ランドマークのマスターデータを取得
		int landmark_id = landmark_all_data.landmark_id;
		SvLandmarkData landmark_base_data = BaseDataManager.GetBaseData().landmarkList[landmark_id];
		
		// ランドマークの名前を取得
		ClLandmarkData landmark_data = DataTableManager.GetData<ClLandmarkData>(landmark_id);

        // ウィンドウのテキストをセット
		m_name.text = string.Empty;
		// The name label is cleared, and the landmark name goes into the window title instead.
		m_window.TitleText = DataTableManager.GetText( landmark_data.name );

		// ランドマークのレベルをセット
		if( landmark_all_data.level < landmark_base_data.level.Length )
		{
			// The level is shown only while it is below the length of the level table. With 10
			// entries, level 9 shows "Lv.9" and level 10 shows the max text.
			m_level.text = "Lv." + landmark_all_data.level;
		}
		else
		{
			m_level.text = "Lv." + Localization.Get( "LANDMARK_LEVEL_MAX" );
		}

		// LvMax用のTxtをセット
		m_effect_num.text = string.Empty;

		// ランドマークの効果内容がない場合は効果テキストは空
		m_effect.text = string.Empty;

		// ランドマークの効果内容があった場合には効果テキストがある
		if( landmark_data.effect_text != 0 )
		{
            // ランドマークの効果内容をセット
            m_effect.text = DataTableManager.GetText(landmark_data.effect_text);

            // ランドマークのレベル情報を取得
            SvLandmarkLevelData levelData = landmark_base_data.level[landmark_all_data.level - 1];

			// Level data is read at index level - 1, so level 1 uses entry 0. A value of -1 marks
			// an unused field: the coefficient is used when set, otherwise the additional value,
			// otherwise no number is shown.
			if( levelData.coefficient != -1f )
			{
				switch(landmark_base_data.type)
				{
					// 酪農は増加数が逆数なのでいじる
					case 8:
					case 14:
						// For types 8 and 14 the coefficient is turned into 60 / coefficient and
						// truncated. A coefficient of 2 gives 30, and 0.7 gives 85.
						int time = (int)(60f / levelData.coefficient);
						m_effect_num.text += string.Format(Localization.Get("LANDMARK_CP_PRODUCT_TIME"), time);
						break;
					default:
						// ランドマークの効果値をセット
						m_effect_num.text += levelData.coefficient.ToString("#.##") + Localization.Get("LANDMARK_EFFECT_MULTIPLY");
						break;
				}
			}
			else if( levelData.additional != -1 )
			{
				int additional_value = 0;
				// ランドマークの効果値をセット
				switch( landmark_base_data.type )
				{
					// ドック
					case 1:
						// Dock shows 8 plus the table value, so an additional value of 2 displays
						// 10.
						additional_value = 8 + levelData.additional;
						break;
					// 採用所
					case 3:
						// Several types display the user's current maximum from user data instead
						// of the table value.
						additional_value = UserDataManager.Param.hero_max;
						break;
					// 展望台
					case 9:
					case 15:
						additional_value = UserDataManager.Param.stamina_max;
						break;
					// 紡績所
					case 5:
						// Products index 1 is read for type 5 and index 2 for type 6, both here
						// and for the per-hour line below.
						additional_value = UserDataManager.Products[1].max;
						break;
					// 鉱山
					case 6:
						additional_value = UserDataManager.Products[2].max;
						break;
					// ロッジ
					case 11:
						additional_value = UserDataManager.Param.crew_max;
						break;
					// 防衛隊官邸
					case 16:
						additional_value = UserDataManager.Param.pvp_cost_max;
						break;
					// 指揮所
					case 19:
						additional_value = UserDataManager.Param.ga_cost_max;
						break;
					case 25:
						additional_value = UserDataManager.Param.rest_max;
						break;
					default:
						additional_value = levelData.additional;
						break;
				}

				// Types 5 and 6 append a formatted amount and a per-hour line to the effect text.
				// Every other type appends the raw number to the effect-value label.
				if( landmark_base_data.type == 5 )   // 紡績所
				{
					m_effect.text += SimFunc.GetResourcesStr( additional_value );
					SvProductAllData product = UserDataManager.Products[1];
					m_effect.text += "\n" + Localization.Get( "LANDMARK_MARKET_SHIP_PER_HOUR" ) + SimFunc.GetResourcesStr( product.per_hour );
				}
				else if( landmark_base_data.type == 6 )   // 鉱山
				{
					m_effect.text += SimFunc.GetResourcesStr( additional_value );
					SvProductAllData product = UserDataManager.Products[2];
					m_effect.text += "\n" + Localization.Get( "LANDMARK_MARKET_SHIP_PER_HOUR" ) + SimFunc.GetResourcesStr( product.per_hour );
				}
				else
				{
					m_effect_num.text += additional_value;
				}
			}
		}

		// ランドマークの説明文テキストをセット
		m_flavor.text = DataTableManager.GetText( landmark_data.flavor_text );

        // Level data is fetched by landmark id and current level, and its texture name is placed
        // into a fixed folder path with a .png extension.
        ClLandmarkLevelData level_data = DataTableManager.GetLevelData<ClLandmarkLevelData>(landmark_all_data.landmark_id, landmark_all_data.level);
        m_model_preview.SetTexture("Assets/Download/Textures/Sim/"+ level_data.preview_texture+ ".png");
    }
}
