/*
 * Renders the 3D models of a banner's pickup heroes into a UI texture. Initialize builds a scene
 * branch under SceneObject with a camera drawing into a new render texture and a hero anchor node,
 * then Refresh starts one HeroModel load per pickup. The owner polls IsLoadDone, which steps those
 * loaders, then calls InitModel to place the models. BeginMotionAtIndex shows one model, and
 * LateUpdate runs the pending ChangeAnim step until it switches that model to its attack motion.
 */
using System.Collections;
using UnityEngine;

public class GachaBannerModelView : MonoBehaviour
{
  private HeroModel[] models;

  private GameObject cam_3d;
  private GameObject hero_node;
  private GameObject view_parent_node;

  // static that stores current top position of setting up view
  public static Vector3 s_cam_pos = Vector3.up * -1000f;

  private IEnumerator[] itr_loader;
  /// <summary>
  /// Set when Initialize got no pickups; OnDisable and BeginMotionAtIndex then do nothing.
  /// </summary>
  private bool no_pickups;
  private AnimationState hero_node_anim_state;
  private float hero_node_anim_framerate;
  private float change_anim_time;

  private UITexture texture_target;

  private Procedure anim_change_proc = new Procedure();

  private int crnt_index, counter;

  public void Initialize(string gacha_name, SvGachaLineup[] pickups, UITexture texture_target)
  {
    // With no pickups nothing is built, so hero_node stays null and IsNeedInitialize keeps
    // returning true.
    if (pickups == null || pickups.Length == 0) { no_pickups = true; return; }
    no_pickups = false;

    this.texture_target = texture_target;

    itr_loader = new IEnumerator[pickups.Length];

    view_parent_node = new GameObject(gacha_name);
    view_parent_node.transform.parent = SceneObject.Instance.transform;
    view_parent_node.transform.position = s_cam_pos;
    // Moves the shared start 100 units down for the next view: the first branch sits at y = -1000,
    // the next at -1100.
    s_cam_pos += Vector3.down * 100;

    // カメラはなんかもう楽だから貼り付けで
    cam_3d = (GameObject)SceneManager.Instantiate(ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_banner_camera.prefab"));
    cam_3d.transform.parent = view_parent_node.transform;
    cam_3d.transform.localPosition = Vector3.zero;
    Camera target_cam = cam_3d.GetComponentInChildren<Camera>();
    SetRenderTexture(ref target_cam);

    // キャラの親
    hero_node = (GameObject)SceneManager.Instantiate(ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_banner_hero_pos.prefab"));
    hero_node.transform.parent = view_parent_node.transform;

    hero_node.transform.localPosition = Vector3.zero;

    Animation heroAnim = hero_node.GetComponent<Animation>();
    hero_node_anim_state = heroAnim[heroAnim.clip.name];
    // Frame rate of the anchor clip, used to turn a frame count from the data table into seconds.
    hero_node_anim_framerate = hero_node.GetComponent<Animation>().GetClip(hero_node.GetComponent<Animation>().clip.name).frameRate;

    // 表示しているもの、アニメを外に出しておく
    Refresh(pickups);

    // 隠す用のレイヤーを指定
    NGUITools.SetLayer(view_parent_node, 18);
  }

  public bool IsNeedInitialize()
  {
    return hero_node == null;
  }

  // ｶﾒﾗの表示先をつくる
  private void SetRenderTexture(ref Camera target_cam)
  {
    // to draw 3d view on ngui
    UITexture assigned_texture = texture_target;

    // Each call makes its own render texture instance; Destroy releases the one left on the
    // camera.
    RenderTexture assign_texture = Instantiate(ResourceLoader.Load("Assets/Resources/Textures/GachaBannerTex.renderTexture")) as RenderTexture;
    target_cam.targetTexture = assign_texture;
    assigned_texture.mainTexture = assign_texture as Texture;
  }

  private void OnApplicationPause(bool pause)
  {
    if (!pause) { // quitはしていない
      StartCoroutine(ReloadRenderTexture(5));
    }
  }

  // 数フレーム間、再取得を試みる
  private IEnumerator ReloadRenderTexture(int counter)
  {
    this.counter = counter;  // 終るまでの数
    // Per frame, a missing texture is replaced and the loop ends; otherwise an uncreated texture
    // is recreated, until the count runs out.
    while (counter != 0) {
      Camera target_cam = cam_3d.GetComponentInChildren<Camera>();
      if (target_cam.targetTexture == null) {
        SetRenderTexture(ref target_cam);
        break;
      }

      // 作られていないかもよ
      if (!target_cam.targetTexture.IsCreated()) {
        target_cam.targetTexture.Create();
      }

      counter--;
      yield return null;
    }
  }

  public void Refresh(SvGachaLineup[] pickups)
  {
    DestroyModels();
    // Old models are destroyed first; each new model is parented to the anchor node and its loader
    // stored for IsLoadDone to step.
    models = new HeroModel[pickups.Length];
    itr_loader = new IEnumerator[pickups.Length];

    for (int i = 0; i < models.Length; i++) {
      int hero_id = pickups[i].hero_data.hero_id;
      int current_num = 0;  // 記憶の欠片の枚数分を別途で扱うので、現在所持数は0にして飛ばす

      models[i] = new HeroModel(hero_node.transform, hero_id, HeroUtil.IsAwoken(hero_id), true, current_num);
      itr_loader[i] = models[i].LoadAssetBundle(true);
    }
  }

  public void OnDisable()
  {
    if (no_pickups) { return; }

    foreach (var model in models) {
      // Models whose assets have not finished loading have no m_mdl yet and are skipped.
      if (model.m_mdl != null) {
        model.SetActive(false);
      }
    }

    anim_change_proc.Func = null;  // アニメ切り替え待ち無効化
  }

  /// <summary> 仮の初期化 </summary>
  public void InitModel()
  {
    // Expects every loader to have finished, since m_mdl is dereferenced; GachaBanner_Rare calls
    // it after IsLoadDone returns true.
    if (models == null) {
      return;
    }

    foreach (var model in models) {
      ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(model.SvData.unit_type);

      // Scale is the unit type's banner scale times the model's own scale; models stay hidden
      // until BeginMotionAtIndex.
      model.m_mdl.transform.localScale = unit_type_data.gacha_banner_scale * model.SvData.scale;
      model.m_mdl.transform.localPosition = unit_type_data.gacha_banner_pos;
      model.m_mdl.transform.localRotation = Quaternion.Euler(unit_type_data.gacha_banner_rot);
      model.SetActive(false);
    }
  }

  public bool IsLoadDone()
  {
    if (itr_loader == null) { return true; }
    // Every iterator is stepped once per call, with no early exit; the result is true only if all
    // of them reported finished on this call.
    bool isDone = true;
    // ForEach の中の MoveNext は一度呼んで true だったら倒した後の状態になり、IEnumerator がリセットされないから、やりづらい。
    foreach (var itr in itr_loader) { isDone = !itr.MoveNext() ? isDone : false; }

    return isDone;
  }

  public void BeginMotionAtIndex(int index)
  {
    if (no_pickups) { return; }
    if (hero_node_anim_state == null) { return; }

    crnt_index = index;

    // Rewinds the anchor animation so change_anim_time is measured from this call.
    hero_node_anim_state.time = 0f;
    hero_node.GetComponent<Animation>().Play();


    foreach (var model in models) {
      model.SetActive(false);
    }
    // An out-of-range index leaves every model hidden and schedules no motion change.
    if (0 <= index && index < models.Length) {
      HeroModel model = models[index];
      model.SetActive(true);
      model.PlayMotion(BTL_MOTION.IDLE);

      ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(model.SvData.unit_type);
      // Example: 30 frames at a 30 fps clip gives 1 second.
      change_anim_time = unit_type_data.gacha_banner_frame * (1f / hero_node_anim_framerate);

      // アニメの切り替えタイミングの導入
      anim_change_proc.Func = ChangeAnim;

      return;
    }
  }

  private void LateUpdate()
  {
    anim_change_proc.Execute();
  }

  // 指定の時間になったら、現在再生中アニメの次に待機モーションを入れ込む。
  private void ChangeAnim()
  {
    // Runs each LateUpdate while scheduled; fires once, when the anchor clip reaches
    // change_anim_time, then unschedules itself.
    if (hero_node_anim_state != null && change_anim_time <= hero_node_anim_state.time) {
      // 攻撃モーションの再生
      HeroModel model = models[this.crnt_index];
      model.PlayMotion(BTL_MOTION.ATTACK_01);

      // その次に待機モーションを配置
      string next_motion = model.GetMotionName(BTL_MOTION.IDLE);
      model.m_mdl.GetComponent<Animation>().PlayQueued(next_motion);

      anim_change_proc.Func = null;
    }
  }

  ///<summary> 使っているリソースの開放 </summary>
  public void Destroy()
  {
    DestroyModels();

    // Without a scene branch there is no camera or texture left to release.
    if (view_parent_node == null) { return; }

    if (cam_3d != null) {
      Camera target_cam = cam_3d.GetComponentInChildren<Camera>();
      if (target_cam != null && target_cam.targetTexture != null) {
        RenderTexture rt = target_cam.targetTexture;
        target_cam.targetTexture = null;
        UnityEngine.Object.Destroy(rt);
      }
    }

    UnityEngine.Object.Destroy(view_parent_node);
    view_parent_node = null;
    cam_3d = null;
    hero_node = null;
    hero_node_anim_state = null;
  }

  private void DestroyModels()
  {
    // Clearing the pending step keeps ChangeAnim from touching destroyed models.
    anim_change_proc.Func = null;  // アニメ切り替え待ち無効化

    if (models == null) { return; }

    foreach (var model in models) {
      model.Destroy();
    }
  }
}
