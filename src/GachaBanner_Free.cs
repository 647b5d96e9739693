/*
 * Minimal banner: Awake points the top image at the banner asset URL, Init downloads img_top, and
 * Refresh does nothing.
 */
using UnityEngine;

public class GachaBanner_Free : GachaBanner
{
  void Awake()
  {
    this.banner_top.SetUrl(NetworkContext.bannerAssetURL);
  }

  public override void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null, bool is_cp_buy = false)
  {
    banner_top.StartDownLoad(banner_data.img_top);
  }

  public override void Refresh(SvGachaBanner banner_data, SvGachaLineup[] pickups = null)
  {
  }
}
