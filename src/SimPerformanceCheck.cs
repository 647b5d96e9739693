/*
 * Places prefab instances on an XZ grid as children of this object; Start and Update are empty.
 */
using UnityEngine;


public class SimPerformanceCheck : MonoBehaviour
{
	[SerializeField] private SimPCheckInfo[] m_check_info = null;

	public bool m_flag = false;

	// Use this for initialization
	public void Start () {	}

	// Update is called once per frame
	public void Update ()
	{
	}

	/// <summary>
	/// Returns null once info.count reaches info.max. Otherwise the column is count % retu and the
	/// row is count / retu, so retu must be nonzero. For example, retu 4 and count 6 put the root
	/// at base_x + 2*shift_x, base_z + shift_z. This method does not advance count.
	/// </summary>
	GameObject CreateObj(SimPCheckInfo info)
	{
		if(info.count >= info.max) { return null; }

        var root = new GameObject();

        var obj = SceneManager.Instantiate(info.prefab) as GameObject;

        var ret = info.count % info.retu;
        var irt = info.count / info.retu;

        root.transform.parent = this.transform;

        float x = info.base_x + info.shift_x * ret;
        float y = 0.0f;
        float z = info.base_z + info.shift_z * irt;

        root.transform.position = new Vector3(x, y, z);

        obj.transform.parent = root.transform;

        obj.transform.localPosition = Vector3.zero;

        return root;
	}
}
