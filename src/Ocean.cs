/*
 * Loads an ocean model prefab by name, places it at the world origin with an Ocean component
 * added, and when Init receives true it stops the material scrolling and hides children whose
 * names contain one of the listed scroll words.
 */
using UnityEngine;

public class Ocean : MonoBehaviour
{
    private const string ASSET_PATH = "Assets/Download/Prefabs/Models/Other/{0}.prefab";

    private static readonly string[] s_scroll_objs = new string[]
    {
        "smoke",
        "fire",
        "ice"
    };

    public static Ocean Create(string mdl_name)
    {
        // Returns null for a null or empty name, and also when instantiation yields no object.
        if (string.IsNullOrEmpty(mdl_name)) { return null; }

        Ocean ocean = null;

        var prefab = ResourceLoader.Load(string.Format(ASSET_PATH, mdl_name)) as GameObject;
        var obj = SceneManager.Instantiate(prefab) as GameObject;
        if (obj)
        {
            obj.transform.position = Vector3.zero;
            ocean = obj.AddComponent<Ocean>();
        }

        return ocean;
    }

    public void Init(bool is_fort_battle)
    {
        if (is_fort_battle)
        {
            StopOceanScroll();
            HideOceanScrollObject();
        }
    }

    void StopOceanScroll()
    {
        foreach (var renderer in GetComponentsInChildren<MeshRenderer>())
        {
            foreach (var material in renderer.materials)
            {
                // Setting _Scroll to zero stops the scroll; renderer.materials hands out
                // per-renderer material instances, so the shared materials are not modified.
                material.SetVector("_Scroll", Vector4.zero);
            }
        }
    }

    void HideOceanScrollObject()
    {
        foreach (var t in GetComponentsInChildren<Transform>())
        {
            foreach (var s in s_scroll_objs)
            {
                // The match is a case-sensitive substring test on the name, and the list includes
                // the root transform, so the ocean object itself is hidden if its name contains a
                // listed word.
                if (t.name.IndexOf(s) > -1)
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }
}
