/*
 * Single banner: Init downloads the top image and shows either the normal frame or the cp_buy
 * frame, chosen by is_cp_buy; Refresh does nothing.
 */
using UnityEngine;

public class GachaBanner_Single : GachaBanner
{
  [SerializeField]
  private UIButton m_movie_btn;
  [SerializeField]
  private GameObject m_banner_frame;
  [SerializeField]
  private GameObject m_banner_frame_for_cp_buy;

  void Awake()
  {
    banner_top.SetUrl(NetworkContext.bannerAssetURL);
  }

  public override void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null, bool is_cp_buy = false)
  {
    banner_top.StartDownLoad(banner_data.img_top);
    SetFrame(is_cp_buy);
  }

  void SetFrame(bool is_cp_buy = false)
  {
    // Exactly one of the two frames is active after each call; the default false shows the normal
    // frame.
    if (is_cp_buy) {
      m_banner_frame.SetActive(false);
      m_banner_frame_for_cp_buy.SetActive(true);
    }
    else {
      m_banner_frame.SetActive(true);
      m_banner_frame_for_cp_buy.SetActive(false);
    }
  }


  public override void Refresh(SvGachaBanner banner_data, SvGachaLineup[] pickups = null)
  {
  }
}
