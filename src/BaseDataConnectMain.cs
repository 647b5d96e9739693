/*
 * Requests base data from the server and stores the response. OnSingletonAwake installs Connect as
 * the procedure's function, and Update calls Execute on it every frame. Connect sends the request
 * once GetUrlMain reports done and then sets m_Proc.Func to null. The callback stores the data and
 * sets IsCompleted.
 */
using UnityEngine;

/**
 * ベースデータ接続
 */
public class BaseDataConnectMain : SingletonBase<BaseDataConnectMain> {

	/*======================================================*/
	/* メンバー変数         */
	/*======================================================*/
	private bool m_Completed = false;		//接続が完了したか
	private ConnectBase m_Connector = new ConnectBase();
	private Procedure m_Proc = new Procedure();

	/*======================================================*/
	/* 外部から読込み可能　 */
	/*======================================================*/
	public bool IsCompleted {
		get { return m_Completed; }
	}

	//-----------------------------------------------
	void Start() {
	}
	
	//-----------------------------------------------
	void Update() {
		m_Proc.Execute();
	}
	
	//-----------------------------
	protected override void OnSingletonAwake() {
		m_Proc.FuncExec = this.Connect;
	}
	
	//-----------------------------
	protected override void OnSingletonDestroy() {
		// Aborts any request still in flight so its callback does not arrive after teardown.
		m_Proc = null;
		if(m_Connector != null && m_Connector.IsConnecting) {
			m_Connector.Abort();
		}
		m_Connector = null;
	}
	
	//-----------------------------
	private void CallbackBaseData(bool success, ServerWebResponse response) {
		if(success) {
			// A failed response stores nothing and leaves IsCompleted false.
			GameGetBaseDataResponse Data = response as GameGetBaseDataResponse;
			//結果格納
			BaseDataManager.SetBaseData(Data.basedata);
			m_Completed = true;
		}
	}
	
	//-----------------------------
	private void Connect() {
		//プロタイパーの準備ができてない
		if(SingletonBase<GetUrlMain>.Instance != null && (!SingletonBase<GetUrlMain>.Instance.isDone)) {return;}
		// Connect returns without a request while a GetUrlMain instance exists and is not done; a
		// missing instance does not block it.
		m_Connector.Request(
								GameGetBaseDataRequest.Create(),
								CallbackBaseData,
								indicator: true
							);
		m_Proc.Func = null;
	}
}
