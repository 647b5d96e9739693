/*
 * Rare gacha banner that cycles through its pickup heroes. Init preloads each pickup's large
 * texture plus the background, downloads the top image and adds a GachaBannerModelView for the 3D
 * models; Update runs m_proc, which holds one step at a time. WaitForDL polls until bundles and
 * models are loaded, then the loop plays the top clip, one appeal clip per pickup with its stats
 * and 3D motion, the exit clip, and starts over. OnDestroy unloads the textures and destroys the
 * model view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaBanner_Rare : GachaBanner
{
  // アニメのクリップ名
  private const string BANNER_TOP_CLIP_NAME = "GachaTop";
  private const string BANNER_HERO_ANIM_CLIP_NAME = "GachaHeroInfo3D";
  private const string BANNER_EXIT = "GachaExit";

  // アニメ-
  public Animation anim;
  public HeroStatus hero_status;
  public UICustomLabel rare_max_label;
  public UITexture bg;
  public UITexture rendter_texture_target;

  /// <summary>
  /// Pickups of the current Init or Refresh, walked in order by hero_index.
  /// </summary>
  private SvGachaLineup[] m_pickups;

  private int hero_index;

  /// <summary>
  /// Paths loaded through AssetBundleManager: one per pickup, then the background in the last slot,
  /// null when the banner has no background.
  /// </summary>
  private string[] loaded_textures;

  private GachaBannerModelView m_3d_view;
  /// <summary>
  /// Holds the current polling step; each step replaces or clears it, so at most one runs per
  /// frame.
  /// </summary>
  private Procedure m_proc = new Procedure();

  [Serializable]
  public class HeroParameter
  {
    public UILabel hp;
    public UILabel atk;
    public UILabel cannon_skill;
    public UILabel cannon_interval;

    /// <summary>
    /// Shows stats at maximum rarity for the hero id; a cannon value of zero or less shows the
    /// localized none text instead.
    /// </summary>
    public void Set(int hero_id, int level)
    {
      // Max
      int max_hp = HeroUtil.GetMaxHpAtRareMax(hero_id);
      int max_atk = HeroUtil.GetMaxAtkAtRareMax(hero_id);
      int max_bb = HeroUtil.GetMaxCannonSkillAtRareMax(hero_id);
      int max_bb_interval = HeroUtil.GetMaxCannonIntervalAtRareMax(hero_id);

      // Set
      hp.text = max_hp.ToString();
      atk.text = max_atk.ToString();
      if (0 < max_bb) {
        cannon_skill.text = max_bb.ToString();
      }
      else {
        cannon_skill.text = Localization.Get("HERO_INFO_CANNON_NONE");
      }

      if (0 < max_bb_interval) {
        cannon_interval.text = max_bb_interval.ToString();
      }
      else {
        cannon_interval.text = Localization.Get("HERO_INFO_CANNON_NONE");
      }
    }
  }

  [Serializable]
  public class HeroSkill
  {
    public UILabel active_skill;
    public UILabel passive_skill_1;
    public UILabel passive_skill_2;
    public UILabel passive_skill_3;

    public void Set(int hero_id)
    {
      // ここまでの状態をリセット
      active_skill.enabled = false;
      passive_skill_1.enabled = false;
      passive_skill_2.enabled = false;
      passive_skill_3.enabled = false;

      List<ClHeroSkillData> header_skill_list = HeroUtil.GetHeroSkillList(hero_id, true);

      // 初期設定の時点でアクティブ０、パッシブ３は確定
      foreach (var skill in header_skill_list) {
        // Each label's enabled flag marks its slot as used: active skills go to the active label,
        // passives fill the three passive labels in order, and a fourth passive finds no free
        // label and ends the loop. Example: passive A, active X, passive B give A, X, B with the
        // third passive label left hidden.
        UILabel target = null;

        // 書き込みするラベルの決定
        if (CharaSkillController.IsActiveSkill(skill.skill_type)) {
          target = active_skill;
        }
        else if (!passive_skill_1.enabled) {
          target = passive_skill_1;
        }
        else if (!passive_skill_2.enabled) {
          target = passive_skill_2;
        }
        else if (!passive_skill_3.enabled) {
          target = passive_skill_3;
        }

        if (target == null) {
          break;
        }

        // 上面の１のスキル名を書く
        SvHeroSkillData svHeroSkillData = BaseDataManager.GetBaseData().heroSkillList[skill.key.id];
        // The display name comes from base data keyed by the skill's key id.
        target.text = svHeroSkillData.name;

        target.enabled = true;
      }
    }
  }

  [Serializable]
  public class HeroStatus
  {
    const int RARE_STAR_WIDTH = 32;

    public HeroParameter parameter;
    public HeroSkill skill;

    public UITexture hero_texture;
    public UILabel hero_name;
    public UISprite rare;
    public UISprite unit_type_icon;
    public UISprite status1_bg;
    public UISprite status3_bg;
    public UISprite status3_title;
    public UISprite status4_bg;
    public UISprite status4_title;
    public UISprite status4_title_2;

    public void SetHero(SvGachaLineup hero)
    {
      int heroId = hero.hero_data.hero_id;

      parameter.Set(heroId, hero.hero_data.level);
      skill.Set(heroId);

      string heroName = HeroUtil.GetNickname(heroId);
      heroName += "\n" + HeroUtil.GetName(heroId);
      this.hero_name.text = heroName;

      // unit type icon
      unit_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(heroId, HeroUtil.IsAwoken(hero.hero_data.hero_id), (int)HeroUtil.MODE.NONE);

      // Width grows 32 per rarity step: rarity 5 gives 160.
      rare.width = hero.hero_data.rarity * RARE_STAR_WIDTH;

      // chara texture
      this.hero_texture.mainTexture = ResourceLoader.Load(HeroUtil.GetTexturePath(heroId, CharacterData.CHARA_TEX_SIZE.L_SIZE)) as Texture2D;

      int color = BaseDataManager.GetBaseData().heroList[heroId].color;
      // Color is read from base data for this hero and picks the frame sprites.
      SetColor(color);
    }

    private void SetColor(int color)
    {
      // Color values outside the four cases leave the sprites as they were.
      switch ((ColorTypeDef)color) {
        case ColorTypeDef.BLUE: // blue
          status1_bg.spriteName = "common_frame_52";
          status3_bg.spriteName = "common_frame_52";
          status4_bg.spriteName = "common_frame_52";
          status3_title.spriteName = "common_frame_50";
          status4_title.spriteName = "common_frame_50";
          status4_title_2.spriteName = "common_frame_50";
          break;
        case ColorTypeDef.GREEN:  // green
          status1_bg.spriteName = "common_frame_52_g";
          status3_bg.spriteName = "common_frame_52_g";
          status4_bg.spriteName = "common_frame_52_g";
          status3_title.spriteName = "common_frame_50_g";
          status4_title.spriteName = "common_frame_50_g";
          status4_title_2.spriteName = "common_frame_50_g";
          break;
        case ColorTypeDef.RED:  // red
          status1_bg.spriteName = "common_frame_52_r";
          status3_bg.spriteName = "common_frame_52_r";
          status4_bg.spriteName = "common_frame_52_r";
          status3_title.spriteName = "common_frame_50_r";
          status4_title.spriteName = "common_frame_50_r";
          status4_title_2.spriteName = "common_frame_50_r";
          break;
        case ColorTypeDef.WHITE: // white
          status1_bg.spriteName = "common_frame_52_w";
          status3_bg.spriteName = "common_frame_52_w";
          status4_bg.spriteName = "common_frame_52_w";
          status3_title.spriteName = "common_frame_50_w";
          status4_title.spriteName = "common_frame_50_w";
          status4_title_2.spriteName = "common_frame_50_w";
          break;
      }
    }
  }

  void Awake()
  {
    banner_top.SetUrl(NetworkContext.bannerAssetURL);
  }

  void Start()
  {
    // Shown only when the label is assigned; the value 6 is formatted into the localized max text.
    int max_rarity = 6;
    if (rare_max_label != null) {
      string message = Localization.Get("GACHA_PARAM_MAX");
      message = string.Format(message, max_rarity);
      rare_max_label.SetTagText(message);
    }
  }

  void Update()
  {
    m_proc.Execute();
  }

  void OnDestroy()
  {
    if (loaded_textures != null) {
      AssetBundleManager.UnloadFile(loaded_textures);
    }

    if (m_3d_view != null) {
      m_3d_view.Destroy();
    }
  }


  // initialize at gacha changed.
  public override void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null, bool is_cp_buy = false)
  {
    m_pickups = pickups;

    // One extra slot for the background, left null when img_bg is empty.
    loaded_textures = new string[pickups.Length + 1]; // + 背景

    for (int i = 0; i < pickups.Length; i++) {
      // 全サイズのを切り替え時にロードしておく。表示用のアニメは使わないけど。
      loaded_textures[i] = HeroUtil.GetTexturePath(pickups[i].hero_data.hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE);
    }

    if (!string.IsNullOrEmpty(banner_data.img_bg)) {
      loaded_textures[loaded_textures.Length - 1] = GetBgName(banner_data.img_bg);
    }

    // Unload But Load (the empty background slot is left out)
    AssetBundleManager.LoadFile(Array.FindAll(loaded_textures, path => path != null), false);

    if (!string.IsNullOrEmpty(banner_data.img_top)) {
      banner_top.StartDownLoad(banner_data.img_top);
    }

    // modelを作りに行くやつを拾う
    m_3d_view = this.gameObject.AddComponent<GachaBannerModelView>();
    m_3d_view.Initialize(banner_data.img_top != null ? banner_data.img_top : string.Empty, pickups, rendter_texture_target);

    // From here Update polls WaitForDL until every load has finished.
    m_proc.Func = WaitForDL;
  }

  // All items are refreshed, and does not work correctly.
  public override void Refresh(SvGachaBanner banner_data, SvGachaLineup[] pickups = null)
  {
    m_pickups = pickups;

    string[] old_textures = loaded_textures;
    loaded_textures = new string[pickups.Length + 1]; // + 背景
    for (int i = 0; i < pickups.Length; i++) {
      loaded_textures[i] = HeroUtil.GetTexturePath(pickups[i].hero_data.hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE);
    }
    if (!string.IsNullOrEmpty(banner_data.img_bg)) {
      loaded_textures[loaded_textures.Length - 1] = GetBgName(banner_data.img_bg);
    }
    // The new list is requested before the old list is unloaded.
    AssetBundleManager.LoadFile(Array.FindAll(loaded_textures, path => path != null), false);
    if (old_textures != null) {
      AssetBundleManager.UnloadFile(old_textures);
    }

    // The top image is reset and downloaded again only when its file name changed.
    if (banner_top.FileName != banner_data.img_top) {
      banner_top.ResetTexture();
      banner_top.StartDownLoad(banner_data.img_top);
    }

    // model modelViewを初期化できるパターンは、念の為、Initializeを呼び出しておく
    // updateを適用しなかった時に、modelView=nullなので、ここでも存在確認。
    if (m_3d_view.IsNeedInitialize() && pickups != null && pickups.Length > 0) {
      m_3d_view.Initialize(banner_data.img_top != null ? banner_data.img_top : string.Empty, pickups, rendter_texture_target);
    }
    else {
      m_3d_view.Refresh(pickups);
    }

    m_proc.Func = WaitForDL;
  }

  void OnEnable()
  {
    // Restarts the loop only when everything is loaded and no download wait is pending; delegate
    // comparison matches WaitForDL on this instance. Otherwise a scheduled WaitForDL starts the
    // loop later.
    if (IsLoadDone() && m_proc.Func != WaitForDL) {
      PlayFromBegining();
    }
    else {
      // 描くデータがないので非表示になるように再生しておく
      anim.Play(BANNER_TOP_CLIP_NAME);
    }
  }

  bool IsLoadDone()
  {
    // Polling this also steps the model loaders, through GachaBannerModelView.IsLoadDone.
    if (!AssetBundleManager.IsDone) {
      return false;
    }

    if (m_3d_view == null || !m_3d_view.IsLoadDone()) {
      return false;
    }

    return true;
  }


  // 「ｶﾞﾁｬ開始(初回)」
  private void WaitForDL()
  {
    // Called every Update until loading ends; a missing model view also counts as not done.
    if (!IsLoadDone()) { return; }

    // モデルの表示形式等整える
    m_3d_view.InitModel();

    string path = loaded_textures[loaded_textures.Length - 1];
    if (!string.IsNullOrEmpty(path)) {
      // The background slot is the last entry; with no background bg keeps its texture.
      bg.mainTexture = ResourceLoader.Load(path) as Texture2D;
    }

    m_proc.Func = null;
    PlayFromBegining();
  }

  private void PlayFromBegining()
  {
    hero_index = 0;

    anim.Play(BANNER_TOP_CLIP_NAME);
    m_proc.Func = WaitForTopAnim;
  }

  private void WaitForTopAnim()
  {
    if (anim.IsPlaying(BANNER_TOP_CLIP_NAME)) {
      return;
    }

    m_proc.Func = null;

    PlayHeroAppealAnim(0);
  }

  private void PlayHeroAppealAnim(int index)
  {
    // With no pickups the step stays cleared, so the loop halts after the top clip.
    if (m_pickups == null || m_pickups.Length == 0) { return; }

    m_3d_view.BeginMotionAtIndex(index);

    hero_status.SetHero(m_pickups[index]);

    anim.Play(BANNER_HERO_ANIM_CLIP_NAME);

    m_proc.Func = WaitForHeroAppealAnim;
  }

  private void WaitForHeroAppealAnim()
  {
    if (anim.IsPlaying(BANNER_HERO_ANIM_CLIP_NAME)) {
      return;
    }
    m_proc.Func = null;

    hero_index++;

    // Example: with three pickups, indices 0, 1 and 2 play, then hero_index 3 reaches the length
    // and the exit clip starts.
    if (m_pickups.Length <= hero_index) {
      m_proc.Func = WaitForExitAnim;
      anim.Play(BANNER_EXIT);
    }
    else {
      PlayHeroAppealAnim(hero_index);
    }
  }

  private void WaitForExitAnim()
  {
    if (anim.IsPlaying(BANNER_EXIT)) {
      return;
    }

    m_proc.Func = null;

    // After the exit clip the whole sequence repeats while the banner is active.
    PlayFromBegining();
  }
}
