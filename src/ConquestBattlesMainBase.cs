/*
 * Each frame, Update first ticks the MapConquestBattles if one exists, then runs the handler of
 * the current state. Handlers advance by calling SetState, so each step runs on a later frame.
 * WaitingForConnection, ShowingResult and Null have no case and idle until something calls
 * SetState. The response callback ends WaitingForConnection, and nothing in this base sets
 * ShowingResult.
 */
using UnityEngine;

/// <summary>
/// 領地戦マップのシーンの基本: 状態を Update で進める
/// Load → LocationRequest → (通信待ち: OnResultConquestCallBack) → GenerateMap → (マップ読み込み待ち)
/// → GenerateUI → SetUpForHubs → Display → Release
/// 派生クラスは各状態の処理を上書きし、最後に base を呼ぶ
/// </summary>
public class ConquestBattlesMainBase : MonoBehaviour
{
	protected enum StateId
	{
		Null,
		Load,
		LocationRequest,
		WaitingForConnection,
		GenerateMap,
		WaitingForMap,
		GenerateUI,
		SetUpForHubs,
		Display,
		ShowingResult,
		Release,
	}

	protected ConnectBase				connector = new ConnectBase();
	protected DialogBase				dialogBase;
	protected MapConquestBattles		mapConquestBattles;
	protected GameObject				mapRootGameObject;
	protected GameObject				mapCameraObject;
	protected int						mapId;

	private StateId						state;

	protected virtual void Start()
	{
		SetState(StateId.Load);
	}

	protected virtual void Update()
	{
		if (mapConquestBattles != null)
		{
			mapConquestBattles.Update();
		}

		switch (state)
		{
		case StateId.Load:				StateLoad();				break;
		case StateId.LocationRequest:	StateLocationRequest();		break;
		case StateId.GenerateMap:		StateGenerateMap();			break;
		case StateId.WaitingForMap:
			// The map is polled every frame here; StateGenerateMap has already created it.
			if (mapConquestBattles.HasLoadedMap())
			{
				SetState(StateId.GenerateUI);
			}
			break;
		case StateId.GenerateUI:		StateGenerateUI();			break;
		case StateId.SetUpForHubs:		StateSetUpForHubs();		break;
		case StateId.Display:			StateDisplay();				break;
		case StateId.Release:			StateRelease();				break;
		}
	}

	protected void SetState(StateId state)
	{
		this.state = state;
	}

	//*================================================================================
	//  StateMachine
	//================================================================================*

	protected virtual void StateLoad()
	{
		SetState(StateId.LocationRequest);
	}

	// 派生クラスが通信を出す。結果は OnResultConquestCallBack で受ける
	protected virtual void StateLocationRequest()
	{
		SetState(StateId.WaitingForConnection);
	}

	protected void OnResultConquestCallBack(bool success, ServerWebResponse resp)
	{
		// On failure the state stays at WaitingForConnection, so the scene idles until something
		// else sets a state.
		if (success)
		{
			SetState(StateId.GenerateMap);
		}
	}

	protected virtual void StateGenerateMap()
	{
		mapRootGameObject = new GameObject("conquest_map_root");
		mapCameraObject = new GameObject("conquest_map_camera");
		mapConquestBattles = new MapConquestBattles();
		// mapId is read here, so it must be set before this state; otherwise the field's default
		// of 0 is used.
		mapConquestBattles.Start(mapRootGameObject, mapCameraObject, UIManager.DefaultUIRoot2D, mapId);
		SetState(StateId.WaitingForMap);
	}

	protected virtual void StateGenerateUI()
	{
		SetState(StateId.SetUpForHubs);
	}

	protected virtual void StateSetUpForHubs()
	{
		// The map is switched to display before the scene enters Display.
		mapConquestBattles.ChangeStateToDisplay();
		SetState(StateId.Display);
	}

	/// <summary>
	/// Nothing happens here, so the scene stays in Display every frame until SetState moves it on,
	/// for example to Release.
	/// </summary>
	protected virtual void StateDisplay()
	{
	}

	protected virtual void StateRelease()
	{
		if (mapRootGameObject != null)
		{
			Destroy(mapRootGameObject);
		}
		if (mapCameraObject != null)
		{
			Destroy(mapCameraObject);
		}
		// Dropping the reference stops Update from ticking the map, and the Null state leaves
		// Update idle.
		mapConquestBattles = null;
		SetState(StateId.Null);
	}

	// マップのハブが何番目の基地か
	protected int GetHubIndexByMapHub(MapHub hub)
	{
		// Converts the hub's ID into its base index through the map.
		return mapConquestBattles.GetHubIndexByHubId(hub.GetID());
	}
}
