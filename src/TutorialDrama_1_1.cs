/*
 * Each tutorial phase here plays one drama scene, named by entry 101 or 102 of questList as its
 * start or end drama, and finishes once the drama scene reports it is done. The shared base
 * requests the scene change in Begin and polls for completion in Update. Subclasses supply only
 * the phase number, the drama name and, in two cases, a last-quest change made before the scene is
 * requested.
 */
using System;

public abstract class TutorialDramaPart : TutorialPhaseBase
{
	public abstract string DramaName { get; }

	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Intro;
		}
	}

	public override void Begin(Action callbackDone)
	{
		base.Begin(callbackDone);
		// DramaName is read here, so each subclass looks up the drama name in base data when Begin
		// runs, not when the phase is constructed.
		SingletonBase<DramaDataManager>.Instance.RequestChangeScene(null, DramaName);
	}

	public override void Update()
	{
		// The null check covers frames in which the drama scene singleton does not exist yet after
		// the scene change request.
		if (SingletonBase<DramaSceneMain>.Instance != null && SingletonBase<DramaSceneMain>.Instance.IsDone)
		{
			End();
		}
	}
}

public class TutorialDrama_1_1a : TutorialDramaPart
{
	public override int PhaseNumber
	{
		get
		{
			return 3;
		}
	}

	public override string DramaName
	{
		get
		{
			return BaseDataManager.GetBaseData().questList[101].start_drama_name;
		}
	}
}

public class TutorialDrama_1_1b : TutorialDramaPart
{
	public override int PhaseNumber
	{
		get
		{
			return 5;
		}
	}

	public override string DramaName
	{
		get
		{
			return BaseDataManager.GetBaseData().questList[101].end_drama_name;
		}
	}

	public override void Begin(Action callbackDone)
	{
		// The last quest is cleared before base.Begin, so the change is in place before the end
		// drama's scene is requested.
		QuestUtil.ClearLastQuest();
		base.Begin(callbackDone);
	}
}

public class TutorialDrama_1_2a : TutorialDramaPart
{
	public override int PhaseNumber
	{
		get
		{
			return 7;
		}
	}

	public override string DramaName
	{
		get
		{
			return BaseDataManager.GetBaseData().questList[102].start_drama_name;
		}
	}
}

public class TutorialDrama_1_2b : TutorialDramaPart
{
	public override int PhaseNumber
	{
		get
		{
			return 9;
		}
	}

	public override string DramaName
	{
		get
		{
			return BaseDataManager.GetBaseData().questList[102].end_drama_name;
		}
	}

	public override void Begin(Action callbackDone)
	{
		// Quest 102 is recorded as the last quest before the scene change, where
		// TutorialDrama_1_1b clears it instead.
		QuestUtil.SetLastQuest(102);
		base.Begin(callbackDone);
	}
}
