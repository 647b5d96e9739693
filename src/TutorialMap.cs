/*
 * Declares six drama-only tutorial phases, each pairing a script path with a phase number and
 * reporting every command done at once. TutorialEventArea, TutorialShareQuest, TutorialResource
 * and TutorialMapHard warn on any command, while the two expedition phases ignore commands
 * silently. TutorialMapHard also sets up the map before its drama starts.
 */
using Drama;

public class TutorialEventArea : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_16"; } }
	public override int PhaseNumber { get { return 22; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param); // 仕様なし
	}
	protected override bool IsTutorialCommandDone()
	{
		return(true);
	}
}

public class TutorialShareQuest : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_17"; } }
	public override int PhaseNumber { get { return 23; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param); // 仕様なし
	}
	protected override bool IsTutorialCommandDone()
	{
		return(true);
	}
}

public class TutorialExpedition : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_18"; } }
	public override int PhaseNumber { get { return 24; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	/// <summary>
	/// Commands are dropped without a warning, unlike most phases here.
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
	}
	protected override bool IsTutorialCommandDone()
	{
		return(true);
	}
}

public class TutorialExpedition2 : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/expedition_02"; } }
	public override int PhaseNumber { get { return 59; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	/// <summary>
	/// Same as TutorialExpedition: commands are dropped silently and reported done.
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
	}
	protected override bool IsTutorialCommandDone()
	{
		return(true);
	}
}

public class TutorialResource : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_21"; } }
	public override int PhaseNumber { get { return 25; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param); // 仕様なし
	}
	protected override bool IsTutorialCommandDone()
	{
		return(true);
	}
}

public class TutorialMapHard : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath { get { return "Tutorial/ingame/map_25"; } }
	public override int PhaseNumber { get { return 42; } }
	public override TutorialType TutorialType { get { return TutorialType.Ingame; } }
	/// <summary>
	/// For the normal map series, sets the start data to open the quest view on the first area
	/// listed for that series, at hub 0 and quest 0, and moves the map camera to block 0. Other
	/// series leave the map untouched. This runs before base.OnDramaLoadDone, so the setup is in
	/// place when the drama begins.
	/// </summary>
	protected override void OnDramaLoadDone()
	{
		int series = SingletonBase<MapMain>.Instance.m_map_func.GetMapSeries();
		if (series == GameDef.MAP_SERIES_NORMAL) {
			GameWork.s_map_start_data.m_is_open_quest = true;
			// Expects the series to list at least one area id; index 0 is the first one.
			GameWork.s_map_start_data.m_open_quest_area = DataTableManager.GetData<MapSeries>(series).GetIds()[0];
			GameWork.s_map_start_data.m_open_quest_hub = 0;
			GameWork.s_map_start_data.m_open_quest_id = 0;
			
			// 鯖周り初期化前でも1章だけ位置を記憶してるのでちゃんと惑星にフォーカスする
			SingletonBase<MapMain>.Instance.m_map_camera.SetMapBlock(0, 0.2f);
		}

		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param); // 仕様なし
	}

	protected override bool IsTutorialCommandDone()
	{
		return(true);
	}
}
