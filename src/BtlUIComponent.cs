using UnityEngine;


//------------------------------------------------------------------------
//　概要	戦闘UI部の基本コンポーネントクラス
//
//　備考	各アプリから呼ばれるのはInit()とExec()のみ。
//------------------------------------------------------------------------
/// <summary>バトルUI用Widget.</summary>
public abstract class BtlUIComponent : MonoBehaviour {
    
	//​　各UIコンポーネントの初期化時に行う処理
    public abstract void Init();

	//​　各UIコンポーネント毎に毎フレーム実行する処理		
	public abstract void Exec();
	
	
}
