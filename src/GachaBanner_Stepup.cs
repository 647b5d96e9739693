/*
 * Step-up gacha banner that plays its step images in sequence. Init loads the background through
 * AssetBundleManager, downloads the top image and each named step image into its own WWWTexture
 * component, and schedules WaitForDL; Update runs m_proc, which holds one step at a time. Once all
 * downloads finish, the loop plays the top clip, one info clip per step image shown in
 * stepup_banner_tex, and the exit clip, then starts over.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaBanner_Stepup : GachaBanner
{
  public Animation anim;

  // シーンに閉じているステップアップバナー
  private string m_banner_top_clip_name;
  private string m_banner_hero_anim_clip_name;
  private string banner_exit;

  /// <summary>
  /// Single-entry array holding the background path, loaded in Init and unloaded on destroy or when
  /// the path changes.
  /// </summary>
  private string[] loaded_textures;

  private int image_index;

  public UITexture stepup_banner_tex;
  public UITexture bg;

  /// <summary>
  /// Set by Init; before it, OnEnable restarts nothing.
  /// </summary>
  private bool is_initialized;

  //--------------------------------------
  Procedure m_proc = new Procedure();

  private List<WWWTexture> stepup_banners = new List<WWWTexture>();

  void Awake()
  {
    banner_top.SetUrl(NetworkContext.bannerAssetURL);
    SetClipName();
  }

  private void SetClipName()
  {
    // Wide clip names are used when GachaUI.isNewWindow is set at Awake.
    if (GachaUI.isNewWindow) {
      m_banner_top_clip_name = "StepUpGachaTop_Wide";
      m_banner_hero_anim_clip_name = "StepUpGachaInfo_Wide";
      banner_exit = "StepUpGachaExit_Wide";
    }
    else {
      m_banner_top_clip_name = "StepUpGachaTop";
      m_banner_hero_anim_clip_name = "StepUpGachaInfo";
      banner_exit = "StepUpGachaExit";
    }
  }

  void Update()
  {
    m_proc.Execute();
  }

  void OnDestroy()
  {
    AssetBundleManager.UnloadFile(loaded_textures);
  }

  // initialize at gacha changed.
  public override void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null, bool is_cp_buy = false)
  {
    loaded_textures = new string[1];

    loaded_textures[0] = GetBgName(banner_data.img_bg);
    AssetBundleManager.LoadFile(loaded_textures, false);

    SetWWWTexture(banner_data.img_1);
    SetWWWTexture(banner_data.img_2);
    SetWWWTexture(banner_data.img_3);
    SetWWWTexture(banner_data.img_4);
    SetWWWTexture(banner_data.img_5);

    banner_top.StartDownLoad(banner_data.img_top);

    m_proc.Func = WaitForDL;

    is_initialized = true;
  }

  // All items are refreshed, and does not work correctly.
  public override void Refresh(SvGachaBanner banner_data, SvGachaLineup[] pickups = null)
  {
    // Only a changed background path is unloaded and replaced.
    string path = GetBgName(banner_data.img_bg);

    // 新しいバナー背景ﾘｿｰｽと古いﾘｿｰｽが違ったら更新
    if (loaded_textures[0] != path) {
      AssetBundleManager.UnloadFile(loaded_textures);

      loaded_textures[0] = path;
      AssetBundleManager.LoadFile(loaded_textures, false);
    }

    foreach (var banner in stepup_banners) {
      // Step image components from the previous banner are destroyed and the list emptied before
      // new ones are added.
      DestroyObject(banner);
    }

    stepup_banners.Clear();

    SetWWWTexture(banner_data.img_1);
    SetWWWTexture(banner_data.img_2);
    SetWWWTexture(banner_data.img_3);
    SetWWWTexture(banner_data.img_4);
    SetWWWTexture(banner_data.img_5);

    if (banner_top.FileName != banner_data.img_top) {
      DestroyObject(banner_top.Texture);
      banner_top.StartDownLoad(banner_data.img_top);
    }

    m_proc.Func = WaitForDL;
  }

  // stepup の変更先が存在していたら
  private void SetWWWTexture(string image)
  {
    // Null, empty or "NONE" entries add nothing, so the list stays packed: with only img_1 and
    // img_3 set there are two entries, indices 0 and 1.
    if (image == null || image == string.Empty || image == "NONE") {
      return;
    }
    WWWTexture banner = this.gameObject.AddComponent<WWWTexture>();
    banner.SetUrl(NetworkContext.bannerAssetURL);
    banner.StartDownLoad(image + ".png");
    stepup_banners.Add(banner);
  }

  void OnEnable()
  {
    // Restarts the loop on re-enable unless a download wait is pending, which starts it itself.
    if (is_initialized && m_proc.Func != WaitForDL) {
      PlayFromBegining();
    }
  }

  private void WaitForDL()
  {
    // Waits for the background bundle, the top image and every step image.
    if (!AssetBundleManager.IsDone) {
      return;
    }

    if (!banner_top.IsDone) {
      return;
    }

    foreach (var banner in stepup_banners) {
      if (!banner.IsDone) {
        return;
      }
    }

    bg.mainTexture = ResourceLoader.Load(loaded_textures[0]) as Texture2D;


    m_proc.Func = null;
    PlayFromBegining();
  }

  private void PlayFromBegining()
  {
    // 「ｶﾞﾁｬ開始」
    anim.Play(m_banner_top_clip_name);

    m_proc.Func = WaitForTopAnim;

    image_index = 0;
  }

  // 「ｶﾞﾁｬ開始」 end.
  // ここからは頭からアニメーションを再開始する
  private void WaitForTopAnim()
  {
    if (anim.IsPlaying(m_banner_top_clip_name)) {
      return;
    }

    m_proc.Func = null;

    PlayStepupImageAnim(0);
  }

  private void PlayStepupImageAnim(int index)
  {
    // With no step images nothing plays and the cleared step halts the loop after the top clip.
    if (index < stepup_banners.Count) {
      stepup_banner_tex.mainTexture = stepup_banners[index].Texture as Texture;

      anim.Play(m_banner_hero_anim_clip_name);
      m_proc.Func = WaitForStepupImageAnim;
    }
  }

  private void WaitForStepupImageAnim()
  {
    if (anim.IsPlaying(m_banner_hero_anim_clip_name)) {
      return;
    }

    m_proc.Func = null;

    image_index++;

    // After the last step image the exit clip plays; WaitForExitAnim then starts over.
    if (stepup_banners.Count <= image_index) {
      m_proc.Func = WaitForExitAnim;
      anim.Play(banner_exit);
    }
    else {
      PlayStepupImageAnim(image_index);
    }
  }

  private void WaitForExitAnim()
  {
    if (anim.IsPlaying(banner_exit)) {
      return;
    }

    m_proc.Func = null;

    PlayFromBegining();
  }
}
