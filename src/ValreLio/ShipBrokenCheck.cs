/*
 * Toggles a ship model between intact and broken for effect checks. Start finds the node to hide
 * by name, and one button either hides that node and spawns the break effect there or restores it
 * and removes the effect.
 */
using UnityEngine;

namespace ValreLio
{
	/// <summary>
	/// 船の破壊チェック用
	/// </summary>
	public class ShipBrokenCheck : MonoBehaviour
	{
	    /// <summary>
	    /// 船本体
	    /// </summary>
	    public GameObject ship;

	    /// <summary>
	    /// 破壊時のプレハブ
	    /// </summary>
	    public GameObject brokenEffectPrefab;

	    /// <summary>
	    /// 非表示にするオブジェクト名
	    /// </summary>
	    public string objNodeName = "_baseobjroot_03_";

	    /// <summary>
	    /// 隠すオブジェクトのトランスフォーム
	    /// </summary>
	    GameObject hideNode;

	    /// <summary>
	    /// 破壊フラグ
	    /// </summary>
	    bool isBroken;

	    /// <summary>
	    /// 破壊インスタンス
	    /// </summary>
	    GameObject eff;

		/// <summary>
		/// 初期化
		/// </summary>
		void Start ()
        {
            // If no node name contains objNodeName, hideNode stays null.
            hideNode = SearchNode(ship.transform, objNodeName);
		}

	    /// <summary>
	    /// オブジェクト名から検索
	    /// </summary>
	    GameObject SearchNode(Transform trans, string name)
	    {
	        GameObject ret = null;
	        // Contains matches substrings, so the first name holding the text wins, checked
	        // depth-first starting with trans itself.
	        if (trans.gameObject.name.Contains(name))
	        {
	            return trans.gameObject;
	        }

	        foreach (Transform child in trans)
	        {
	            ret = SearchNode(child, name);
	            if (ret != null)
	            {
	                return ret;
	            }
	        }

	        return null;
	    }


		void OnGUI()
	    {
	        if (GUI.Button(new Rect(10, 10, 100, 100), "Break"))
	        {
                isBroken = !isBroken;
                if (isBroken)
                {
                    hideNode.SetActive(false);
                    eff = Instantiate(brokenEffectPrefab);
                    eff.transform.position = hideNode.transform.position;
                    // Attaching to the hidden node's parent keeps the effect visible, since
                    // children of a deactivated object are hidden too.
                    eff.transform.parent = hideNode.transform.parent;
                    var pss = eff.GetComponentsInChildren<ParticleSystem>();
                    foreach (var ps in pss)
                    {
                        ps.Play();
                    }
                }
                else
                {
                    hideNode.SetActive(true);
                    // Clearing the field after Destroy lets the next break create a fresh effect.
                    Destroy(eff);
                    eff = null;
                }
	        }

	    }
	}
}
