/*
 * Runs the sortie-selection phase that highlights the selected ship's remaining durability label.
 * Command m104 puts a focus circle on that label and reports done at once, which lets the drama
 * continue while the highlight stays on screen. End destroys the focus when the phase finishes.
 * Any other command only raises a warning.
 */
using UnityEngine;

using ConnectEngine;

public class TutorialSortieSelect3 : TutorialPhaseSequenceBase {
	#region コマンドクラス
	//--------------------------------------------
	/** チュートリアルコマンドクラス基底 */
	private abstract class TutorialSortieSelectBase
	{
		protected bool m_done = false;
		protected TutorialSortieSelect3	m_tutorial;
		protected Procedure	m_proc = new Procedure();

		protected TutorialSortieSelectBase(TutorialSortieSelect3 tutorial)
		{
			m_tutorial = tutorial;
		}
		public bool IsTutorialCommandDone() { return m_done; }

		public void Update() { m_proc.Execute(); }

		/** 偽通信 */
		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback) { return false; }
	}
	private	TutorialSortieSelectBase	m_current = null;
	/** フロー2.4.選択した船の耐久力表示23	25	ここは、選択している船の残り耐久力です。（タップ1回） */
	private class TutorialSortieSelect3_1 : TutorialSortieSelectBase
	{
		public TutorialSortieSelect3_1(TutorialSortieSelect3 tutorial) : base(tutorial)
		{
			// Stored in the phase's shared field so that End can remove it later.
			m_tutorial.m_focus = FocusCircle.Create();
			UILabel		sortie_max_hp_label = SortieSelectWindow .GetSortieMaxLabelBase();
			// The focus is twice the label's width and four times its height: a 100 by 20 label
			// gives 200 by 80. With no tap callback, no tap is needed.
			m_tutorial.m_focus.SetTarget(sortie_max_hp_label.gameObject, sortie_max_hp_label.width * 2, sortie_max_hp_label.height * 4, Vector3.zero, null);
			// Done immediately; the focus stays until End.
			m_done = true;
		}
	}
	#endregion

	/** ドラマファイル名 */
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_20"; } }
	/** フェーズ番号 */
	public override int PhaseNumber { get { return (int)TutorialIngameDef.MAP_SortieSelect3; } }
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
		case TutorialCommand.m104:
			m_current = new TutorialSortieSelect3_1(this);
			break;
		default:
			TutorialCommandWarning(param);
			break;
		}
	}
	/** チュートリアルコマンド完了チェック */
	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
			return false;

		// A finished command is cleared, so later checks return false until a new command arrives.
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

	/** 終了 */
	public override void End()
	{
		// m_focus is null if the m104 command never ran in this phase.
		if (m_focus != null)
			Object.Destroy(m_focus.gameObject);
		// Removes the focus before handing over to the base phase's own teardown.
		base.End();
	}

	MapMain		m_map_main = null;
	SimMain		m_sim_main = null;
	FocusCircle	m_focus = null;
	PointingArrow	m_arrow = null;
}
