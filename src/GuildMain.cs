/*
 * Runs the guild scene. On awake it clears the GvG chain-battle flag and starts the guild BGM, and
 * Start creates the main frame prefab and calls GuildUI.Setup. The scene reports as loaded only
 * once that UI exists and its background texture is set.
 */
using System.Collections;

/// <summary>
/// ギルドメインクラス（各種管理クラスを持つ）
/// </summary>
public class GuildMain : SceneObject
{
	private GuildUI						m_ui_main;

	/// <summary>
	/// シーンのロード完了
	/// </summary>
	public override bool IsSceneLoadCompleted()
	{
		// m_ui_main is null until Start runs, so polls before then return false.
		if ( m_ui_main != null && m_ui_main.m_guild_bg.mainTexture != null )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// インスタンスが生成された
	/// </summary>
	protected override void OnSingletonAwake()
	{
		GameWork.s_map_start_data.m_is_gvg_chain_battle =	false;

		BgmManager.StartScene("guild");
	}

	/// <summary>
	/// インスタンスが破棄された
	/// </summary>
	protected override void OnSingletonDestroy()
	{
		SeManager.StopSE();

		// SimGround is marked for destruction here only when the asset bundle cache is off. The
		// reboot path below marks it unconditionally.
		if ( AssetBundleManager.EnableCache == false )
		{
			//	三人称ビューのステージをキャッシュしない場合はここで破棄する
			SimGround.EnableDestoryWhenChangeScene();
		}

		base.OnSingletonDestroy();
	}

	public override void OnRebootTransition()
	{
		//	再起動シーケンス遷移時に停泊シーンを破棄する
		SimGround.EnableDestoryWhenChangeScene();
	}

	/// <summary>
	/// 開始
	/// </summary>
	private IEnumerator Start()
	{
		const string    	prefab			= "Assets/Resources/Prefabs/Interfaces/Guild/guild_main_frame.prefab";
		var             	obj				= UIManager.Create(prefab);
		m_ui_main							= obj.GetComponent<GuildUI>();
		m_ui_main.Setup();

		yield return null;
	}
}
