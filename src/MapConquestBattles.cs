/*
 * Loads one area map and drives it through a per-frame state machine. Start stores the map root,
 * camera object, UI root and area id, and then enters Load. Each Update call runs the handler for
 * the current state. Load fetches the area record and opens it if the user's area flags allow.
 * SettingCamera attaches and configures a camera component, gives it the area background widget,
 * records the widget's width and then waits in Loaded. The caller polls HasLoadedMap, then calls
 * ChangeStateToDisplay, after which every Update refreshes the area's positions.
 */
using UnityEngine;

public class MapConquestBattles
{
	//------------------------------------------------------------------------------
	// メンバ変数
	//------------------------------------------------------------------------------
	StateId state;

	// エリア表示用
	MapArea		mapArea;
	GameObject		mapObjectRoot;		// 配置する親

	// カメラ
	GameObject		mapCameraObject;
	ConquestBattlesCamera		conquestBattlesCamera;
	UIRoot mapObject;

	int areaMapId;
	/// <summary>
	/// Width of the background widget, set in StateSettingCamera and used by ChangeStateToDisplay
	/// to place the camera.
	/// </summary>
	int mapWidth;
	//------------------------------------------------------------------------------
	// メンバ関数
	//------------------------------------------------------------------------------
	public MapConquestBattles()
	{
	}

	// マップモドキ
	public void Update()
	{
		// Null and Loaded do nothing, so the object idles before Start and while it waits for
		// ChangeStateToDisplay.
		switch( state )
		{
		case StateId.Load:
			StateLoad();
			break;
		case StateId.SettingCamera:
			StateSettingCamera();
			break;
		case StateId.Loaded:
			break;
		case StateId.Display:
			StateDisplay();
			break;
		case StateId.Release:
			StateRelease();
			break;
		}
	}

	public void Start(GameObject mapObjectRoot, GameObject mapCameraObject, UIRoot uiRoot,int areaMapId)
	{
		this.mapObjectRoot = mapObjectRoot;
		this.mapCameraObject = mapCameraObject;
		this.mapObject = uiRoot;
		this.areaMapId = areaMapId;
		SetState(StateId.Load);
	}

	public void ChangeAreaTitle(int area_index)
	{

	}

	public bool IsFinished()
	{
		return state == StateId.Null;
	}

	public bool HasLoadedMap()
	{
		return state == StateId.Loaded;
	}

	public void ChangeStateToDisplay()
	{
		// Shifts the camera by half of the amount the map is wider than the screen; for example, a
		// 2048 map on a 1136 screen gives 456. This needs the camera created in
		// StateSettingCamera, so it must not be called before HasLoadedMap is true.
		float posx = (mapWidth - Screen.width) / 2f;
		Vector3 localPosition = conquestBattlesCamera.transform.localPosition;
		conquestBattlesCamera.transform.localPosition = new Vector3(posx, localPosition.y, localPosition.z);
		SetState(StateId.Display);
	}

	//------------------------------------------------------------------------------
	// メンバ関数
	//------------------------------------------------------------------------------
	void SetState(StateId state)
	{
		this.state = state;
	}

	void StateLoad()
	{
		SetAreaData();
		OpenMapArea();
		SetState(StateId.SettingCamera);
	}

	void StateSettingCamera()
	{
		// カメラをセットする、リミットをセットする
		conquestBattlesCamera = mapCameraObject.AddComponent<ConquestBattlesCamera>();
		conquestBattlesCamera.m_max_camera_size = 2.0f;
		conquestBattlesCamera.m_min_camera_size = 1.0f;
		conquestBattlesCamera.m_init_camera_size = 2.0f;
		conquestBattlesCamera.m_camera_distanse = 3 * Mathf.Sqrt(2);
		conquestBattlesCamera.m_momentum_amount = 35.0f;
		conquestBattlesCamera.m_root = mapObject;

		// エリア固有画像からウィジットを作成する
		UIWidget widget = mapArea.LoadBG(mapObjectRoot.transform, 0.0f);

		// カメラにウィジットを追加する
		conquestBattlesCamera.AddWidgets(widget);

		conquestBattlesCamera.CalculateWidgets();

		mapWidth = widget.width;

		SetState(StateId.Loaded);
	}

	public ConquestBattlesCamera GetGameCamera()
	{
		return conquestBattlesCamera;
	}

	void StateDisplay()
	{
		// エリアのアップデートを行う
		mapArea.UpdatePosition();
	}


	void StateRelease()
	{
		SetState(StateId.Null);
	}

	void SetAreaData()
	{
		//areaMapIdにはEnterMapBackgroundから渡されたIDが入る
		mapArea = DataTableManager.GetData<MapArea>(areaMapId);
	}

	void OpenMapArea()
	{
		// The area is opened only when the user data holds an entry for its id and that entry is
		// true; a missing key counts as closed rather than throwing.
		if ((UserDataManager.Areas.ContainsKey(mapArea.GetId())) && UserDataManager.Areas[mapArea.GetId()]) {
			mapArea.Open ();
		}
	}

	public int GetHubIndexByHubId(int id){
		// Adds one to the index the area reports, so an index of 0 is returned as 1.
		return mapArea.GetHubIndexFromID(id) + 1;
	}

	public MapHub[] GetMapHubs(){
		// Returns null until the Load step has fetched the area record.
		if(mapArea != null){
			return mapArea.GetMapHubs();
		}
		return null;
	}

	enum StateId
	{
		/// <summary>
		/// Null is the field's default value, so a new instance already reports IsFinished and does
		/// nothing in Update.
		/// </summary>
		Null = 0,
		Load,
		SettingCamera,
		Loaded,
		Display,
		Release,
	}
}
