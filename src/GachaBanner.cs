/*
 * Base for gacha banner views: each subclass shows server banner data through Init and updates it
 * through Refresh.
 */
using UnityEngine;

public abstract class GachaBanner : MonoBehaviour
{
  public const string BG_PATH = "Assets/Download/Textures/GachaBg/";

  ////////////////////////////////////////////////////////////
  // serialized fields.
  public WWWTexture banner_top;

  // abstract methods.
  public abstract void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null, bool is_cp_buy = false);
  public abstract void Refresh(SvGachaBanner banner_data, SvGachaLineup[] pickups = null);

  /// <summary>
  /// Builds a background asset path: file name "a" gives BG_PATH + "a.png".
  /// </summary>
  protected string GetBgName(string file_name)
  {
    return BG_PATH + file_name + ".png";
  }
}
