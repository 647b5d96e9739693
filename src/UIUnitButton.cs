/*
 * A selectable unit button that shows a unit icon, its remaining count and a skill mode. Load sets
 * the id and loads a normal texture and one named icon_name plus "_skill" from Resources, and
 * SetSkill switches between them and plays the highlight animations. The Count setter decides
 * whether the button can be pressed, and OnClick sends clicks without toggling selection while a
 * skill is active.
 */
using UnityEngine;

public class UIUnitButton : UISelectButton {
    /// <summary>
    /// アイコンを置いてある仮想フォルダ.
    /// </summary>
    public const string ICON_ASSET_BUNDLE = "UI/Battle/Units/";

    public UILabel labelCount;
    public AnimationPlayer enchantAnim;
    public AnimationPlayer skillAnim;
    public AnimationPlayer skillActivateAnim;
    public UIWidget skillObject;
    public CharaHero charaHero;

    private Texture2D activeTexture;    // 通常の表示テクスチャ
    private Texture2D skillTexture;     // スキル発動中のテクスチャ
    public bool skillActivate;          // スキル発動中通知
    /// <summary>
    /// Default label tint for a zero count: full red, with green and blue at about 0.196.
    /// </summary>
    public Color unitZeroLabelCol = new Color(1,50.0f/255,50.0f/255,1);

    private int count;  // ユニットの数
    /// <summary>
    /// ユニットの数.
    /// </summary>
    public int Count
    {
        get { return count; }
        set
        {
            count = value;
            // 数が0になったら押せないように
            if (count <= 0)
            {
                IsActive = false;
                IsSelected = false;
                count = 0;
                if (labelCount != null)
                {
                    labelCount.color = unitZeroLabelCol;
                }
            }
            else
            {
                // Any positive count makes the button pressable again.
                IsActive = true; 
            }

            if (labelCount != null)
            {
                labelCount.text = count.ToString();
            }
        }
    }

    private int unitId;
    public int UnitId
    {
        get { return unitId; }
    }

    public void Load(int id, string icon_name)
    {
        unitId = id;

        // 通常テクスチャ読み込み
        activeTexture = Resources.Load<Texture2D>(icon_name);
        sprite.mainTexture = activeTexture;
        sprite.MakePixelPerfect();
        sprActive.spriteName = "select_unit_leader";
        sprDeactive.spriteName = "select_off_unit_leader";

        // スキル時テクスチャ読み込み
        skillTexture = Resources.Load<Texture2D>(icon_name + "_skill");
        skillActivate = false;

        // The count label starts hidden after loading.
        labelCount.gameObject.SetActive(false);
        SetActive(IsActive);
    }

    // 破棄
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the texture references so the sprite and button hold none after destruction.
        sprite.mainTexture = null;
        activeTexture      = null;
        skillTexture       = null;
    }
    /// <summary>
    /// ユニットを有効/無効にして、表示/非表示する.
    /// </summary>
    /// <param name="sw">有効/無効.</param>
    protected override void SetActive(bool sw)
    {
        base.SetActive(sw);
    }

    /// <summary>
    /// 付与状態表示を有効にする.
    /// </summary>
    /// <param name="sw">有効/無効.</param>
    public void SetEnchanted(bool sw)
    {
        if (enchantAnim != null)
        {
            if (sw)
            {
                enchantAnim.Play();
            }
            else
            {
                enchantAnim.Stop();
            }
        }
    }

    /// <summary>
    /// スキル発動状態を切り替える.
    /// </summary>
    /// <param name="sw">有効/無効.</param>
    public void SetSkill( bool sw )
    {
        // Without skillAnim, nothing changes: not the textures, and not skillActivate.
        if ( skillAnim != null )
        {
            if ( sw )
            {
                // スキルハイライト再生
                skillAnim.Play();

                // 表示テクスチャをスキル発動時のものに変更
                skillObject.mainTexture = skillTexture;
                sprite.mainTexture = skillTexture;

                skillActivate = true;
                // Skill mode makes the button active even when the count is zero.
                IsActive = true;
            }
            else
            {
                // スキルハイライト終了
                skillAnim.Stop();
                skillActivateAnim.Play(); // 終了アニメーションの終了タイミングで SkillActivateAnimationFinished 呼ぶ

                skillActivate = false;

                // 表示テクスチャをスキル発動前のものに変更
                skillObject.mainTexture = null;
                sprite.mainTexture = activeTexture;

                isActive = false;
            }

        }
    }

    /// <summary>
    /// スキルボタンからユニットボタンに戻るアニメが終了したタイミングで呼ばれる
    /// </summary>
    private void SkillActivateAnimationFinished()
    {
        // スキル発動が解除されている時はユニットを戻す
        if (!skillActivate )
        {
            IsActive = false;
        }
    }

    /// <summary>
    /// 部隊使用可能になったら押せる様にする.
    /// </summary>
    protected override void OnClick()
    {
        // Inactive buttons ignore clicks.
        if ( !IsActive )
        {
            return;
        }

        // スキル使用中は自分の状態を変えずにクリック通知を送りたいので、NoTogle でコールする.
        if ( skillActivate )
        {
            base.OnClickNoToggle();
        }
        else
        {
            base.OnClick();
        }
    }
}
