/*
 * Runs the first sortie-selection tutorial phase, in which command objects highlight controls in
 * the sortie window one at a time. Command m100 scrolls the ship pool to the ship whose line type
 * is MIDDLE and focuses its icon. Command m101 re-sorts the hero pool and, one frame later,
 * focuses the first hero whose color is 3. Command m103 focuses the start button. In each case the
 * tap is passed on to the real control, the helpers are destroyed, and the command reports done.
 * OnTutorialCommand stores the command in m_current, Update ticks it, and IsTutorialCommandDone
 * clears it once it is finished.
 */
using UnityEngine;

using ConnectEngine;

public class TutorialSortieSelect1 : TutorialPhaseSequenceBase {
	#region コマンドクラス
	//--------------------------------------------
	/** チュートリアルコマンドクラス基底 */
	private abstract class TutorialSortieSelectBase
	{
		/// <summary>
		/// Set only by the tap callbacks, so a command that never gets a target never finishes.
		/// </summary>
		protected bool m_done = false;
		protected TutorialSortieSelect1	m_tutorial;
		protected Procedure	m_proc = new Procedure();

		protected TutorialSortieSelectBase(TutorialSortieSelect1 tutorial)
		{
			m_tutorial = tutorial;
		}
		public bool IsTutorialCommandDone() { return m_done; }

		/// <summary>
		/// Runs the current step function once per frame.
		/// </summary>
		public void Update() { m_proc.Execute(); }

		/** 偽通信 */
		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback) { return false; }
	}
	private	TutorialSortieSelectBase	m_current = null;
	/** フロー2.0.中央船入場（タップ描画）1	01	こちらに、出撃した船が表示されます。（タップ2回） */
	private class TutorialSortieSelect1_1 : TutorialSortieSelectBase
	{
		public TutorialSortieSelect1_1(TutorialSortieSelect1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			var	ship_icon_list = SortieSelect.m_window.GetPoolShipIcon();
			foreach (var	ship_icon in ship_icon_list)
			{
				// 中央の船を探す
				ClShipData	ship_data = DataTableManager.GetData<ClShipData>(ship_icon.m_sv_ship_all_data.ship_id);
				if (ship_data.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE)
				{
					var ship_object = (ship_icon as Component).gameObject;
					var trans = ship_object.transform;

					UIGrid list = trans.parent.GetComponent<UIGrid>();
					// Scrolls to the icon's column, which is its x position divided by the cell
					// width and cut to an int: x 300 with cellWidth 120 gives 2.
					SortieSelect.m_window.SetShipScrollPosition((int)(trans.localPosition.x / list.cellWidth));

					UISprite button = ship_icon.GetButtonSprite();
					m_tutorial.m_arrow.SetTarget(button, UIAnchor.Side.Top, new Vector3(0, 0, 0));
					// The focus is twice the button sprite's size. WaitTapShip receives the tapped
					// object. The break means only the first MIDDLE ship is used.
					m_tutorial.m_focus.SetTarget(ship_object, button.width * 2, button.height * 2, Vector3.zero, WaitTapShip);
					break;
				}
			}
		}

		void WaitTapShip(GameObject go)
		{
			// Passes the tap on to the icon's own click listener before removing the helpers.
			UIEventListener.Get(go).onClick(go);
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}
	/** フロー2.1.乗船できる職業をソート65	02	こちらに、出撃できるキャラが表示されます。（タップ2回） */
	private class TutorialSortieSelect1_2 : TutorialSortieSelectBase
	{
		public TutorialSortieSelect1_2(TutorialSortieSelect1 tutorial) : base(tutorial)
		{
			// Sorts by color in ascending order, then by soldier kind in descending order, and
			// then refreshes the pool icons.
			SortieSelect.m_window.m_sort_hero.Sort(SortieSelect.m_window.m_hero_pool, new SortHero.SortHeroCondition(SortHero.SortHeroCategory.COLOR, SortOrder.ASCEND), new SortHero.SortHeroCondition(SortHero.SortHeroCategory.SOLDIERKIND, SortOrder.DESCEND));
			SortieSelect.m_window.UpdatePoolHeroIcon();

			// Defers the focus setup to the next Update.
			m_proc.Func = WaitSortDone;
		}

		void WaitSortDone()
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			// ソート通知を待ってからでないと表示更新できない
			var hero_list = SortieSelect.m_window.GetPoolHero();
			SvUserHeroData gunner = null;
			foreach (var	hero in hero_list)
			{
				// Picks the first hero in pool order whose base-data color equals 3.
				if (BaseDataManager.GetBaseData().heroList[hero.hero_id].color == 3)
				{
					gunner = hero;
					break;
				}
			}
			HeroIcon	icon = SortieSelect.m_window.GetHeroIcon(gunner);
			// If no icon is found, only an error is logged and no tap target is set, so the
			// command stays undone.
			if (icon != null)
			{
				GameObject	hero_icon = (icon as Component).gameObject;
				UISprite	button = icon.GetButtonSprite();
				m_tutorial.m_arrow.SetTarget(button, UIAnchor.Side.Top, new Vector3(0, 0, 0));
				m_tutorial.m_focus.SetTarget(hero_icon, button.width * 2, button.height * 2, Vector3.zero, WaitTapHero);
			}
			else
			{
				Debug.LogError("砲手を持っていない");
			}
			// Clears the step so the lookup and helper creation run only once.
			m_proc.Func = null;
		}

		void WaitTapHero(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}
	/** フロー2.2.出撃確認55	03	タップすると、出撃になります。（タップ1回） */
	private class TutorialSortieSelect1_3 : TutorialSortieSelectBase
	{
		public TutorialSortieSelect1_3(TutorialSortieSelect1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetBattleStart;
		}

		/** 出撃ボタンを探す */
		void SetBattleStart()
		{
			// 出撃ボタン
			UISprite	sprite = SortieSelect.m_window.m_start_button.gameObject.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>();
			Bounds	size = sprite.CalculateBounds();
			m_tutorial.m_focus.SetTarget(SortieSelect.m_window.m_start_button.gameObject, (int)(size.size.x * 2), (int)(size.size.y * 2), Vector3.zero, WaitTapBattleStart);
			// The arrow sits on the left side of the start button.
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Left, new Vector3(0, 0, 0));
			m_proc.Func = null;
		}

		void WaitTapBattleStart(GameObject go)
		{
			// Calls the start button's click handler directly, then marks the command done and
			// removes the helpers.
			SortieSelect.m_window.m_start_button.onClick(go);
			m_done = true;
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);
		}
	}
	#endregion

	/** ドラマファイル名 */
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_01"; } }
	/** フェーズ番号 */
	public override int PhaseNumber { get { return (int)TutorialIngameDef.MAP_SortieSelect; } }
	/** チュートリアルタイプ */
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	/** チュートリアルコマンド */
	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
		// Each command replaces m_current, so any unfinished command is dropped.
		case TutorialCommand.m100:
			m_current = new TutorialSortieSelect1_1(this);
			break;
		case TutorialCommand.m101:
			m_current = new TutorialSortieSelect1_2(this);
			break;
		case TutorialCommand.m103:
			m_current = new TutorialSortieSelect1_3(this);
			break;
		default:
			// Unknown commands only raise a warning.
			TutorialCommandWarning(param);
			break;
		}
	}
	/** チュートリアルコマンド完了チェック */
	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
			return false;

		bool result = m_current.IsTutorialCommandDone();
		if (result)
			m_current = null;       // コマンドを終了させたので、破棄しておく
		return result;
	}
	/** 更新 */
	public override void Update()
	{
		if (m_current != null)
			m_current.Update();
		base.Update();
	}

	MapMain		m_map_main = null;
	SimMain		m_sim_main = null;
	FocusCircle	m_focus = null;
	PointingArrow	m_arrow = null;
}
