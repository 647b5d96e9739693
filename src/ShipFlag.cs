/*
 * Swaps a placeholder flag node for a colored flag prefab. Load checks the color, loads the prefab
 * from the path GetAssetPath builds, puts the copy under the node's parent with the node's local
 * position, rotation and scale, and hides the node. A null node, a rejected color or a failed load
 * leaves the node unchanged and active.
 */
using UnityEngine;

public class ShipFlag : MonoBehaviour
{
    private const string PREFAB_PATH = "Assets/Download/Prefabs/Models/common/";

    /// <summary>
    /// Indexed by the color's integer value; null slots hold no prefab name, and Load reaches this
    /// table only for the four colors IsValidColor accepts.
    /// </summary>
    private static readonly string[] PREFAB_NAMES = {
        null,
        "_common_flag_green_01_",
        "_common_flag_blus_01_",
        "_common_flag_red_01_",
        null,
        "_common_flag_white_01_",
    };

    public void Load(Transform flag_node, ColorTypeDef color_type)
    {
        if (flag_node == null)
        {
            return;
        }

        if (!IsValidColor(color_type))
        {
            return;
        }
            
        var res = (GameObject)ResourceLoader.Load(GetAssetPath(color_type));
        if (res)
        {
            var go = (GameObject)SceneManager.Instantiate(res);
            go.transform.parent = flag_node.parent;
            go.transform.localPosition = flag_node.localPosition;
            go.transform.localRotation = flag_node.localRotation;
            go.transform.localScale = flag_node.localScale;
            flag_node.gameObject.SetActive(false);
        }
    }

    public static string GetAssetPath(ColorTypeDef color_type)
    {
        return string.Format("{0}{1}.prefab", PREFAB_PATH, PREFAB_NAMES[(int)color_type]);
    }

    public static bool IsValidColor(ColorTypeDef color_type)
    {
        return color_type == ColorTypeDef.RED ||
               color_type == ColorTypeDef.BLUE ||
               color_type == ColorTypeDef.GREEN ||
               color_type == ColorTypeDef.WHITE;
    }
}
