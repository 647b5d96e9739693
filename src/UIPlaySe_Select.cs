using UnityEngine;

/// <summary>
/// UIButton的なもの( ColliderにのっけるとOnClickが有効になる )
/// </summary>
public class UIPlaySe_Select : MonoBehaviour {

    /// <summary>
    /// Called by NGUI's event system when the collider on this object is clicked.
    /// </summary>
    void OnClick()
    {
        SeManager.PlaySelect();
    }
}
