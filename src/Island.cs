/*
 * Spawns an island model at init_pos. Once StartMove is called, it slides the island from
 * start_pos toward end_pos and starts again from start_pos when the interpolation reaches the end
 * after an accumulated frame time of 30.
 */
using UnityEngine;

public class Island : MonoBehaviour {

	public Vector3 init_pos = new Vector3(30.0f,0.0f,130.0f);
	public Vector3 start_pos = new Vector3(638.0f,0.0f,206.0f);
	public Vector3 end_pos = new Vector3(125.0f,0.0f,118.0f);

	private GameObject island;
	private Transform et;
	private Vector3 pos;
	
	bool isMove;
	float lerp;

	void Start () 
	{
		string path = BtlDef.OTHER_MDL_PATH + "island00.prefab";
		Object prefab = ResourceLoader.Load(path);
		island = SceneManager.Instantiate (prefab) as GameObject;
		pos = init_pos;
	}

	void Update () 
	{
		// The position is applied before pos is updated, so each frame shows the value computed on
		// the previous frame.
		island.transform.position = pos;
		if(isMove){
			lerp += BtlFunc.GetFrameTime() / 30.0f;
			pos = Vector3.Lerp(start_pos,end_pos,lerp);
			if(lerp >= 1.0f){
				lerp = 0.0f;
			}
		}
	}

	public void StartMove(){
		isMove = true;
		lerp = 0.0f;
	}
}
