using UnityEngine;

/// <summary>
/// Root of the "drama" scene. Plays the episode that DramaDataManager parsed before the scene
/// change (its assets came with the change), then goes where the request named: the quest battle
/// (RequestChangeScene_BeforeRTS), back (RequestChangeScene_Back) or the given scene. With no scene
/// given it only reports IsDone, and the tutorial moves on.
/// </summary>
public class DramaSceneMain : SingletonBase<DramaSceneMain>
{
	public bool IsDone { get; private set; }

	private void Start()
	{
		var player = SingletonBase<DramaDataManager>.Instance.InstantiateDrama();
		player.eventFinished += OnDramaFinished;
	}

	private void OnDramaFinished()
	{
		IsDone = true;

		var manager = SingletonBase<DramaDataManager>.Instance;
		var param = manager.m_change_scene_param;
		manager.m_change_scene_param = null;

		if( manager.m_is_before_rts )
		{
			manager.m_is_before_rts = false;
			BtlStart.StartQuestBattle( QuestUtil.GetLastQuestId() );
		}
		else if( param == null )
		{
			return;
		}
		else if( param.scene == "back" )
		{
			SceneManager.BackScene( param.fadein, param.use_loading );
		}
		else
		{
			SceneManager.ChangeScene( param );
		}
	}
}
