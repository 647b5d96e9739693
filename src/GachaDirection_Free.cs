/*
 * Drives the free-gacha treasure box reveal as a UI dialog. Begin picks a target box tier from the
 * item rarities and plays the entry clip. It also picks the child layout of m_animation_set that
 * matches the item count and parents one icon onto each numbered node. m_proc then polls until the
 * clip stops before enabling the tap colliders. Each box tap either raises the box one tier
 * through HighRareDirection.PopTreasure or, once the current tier equals the target, reveals the
 * items. The OK button appears when the last node's one-shot tweens have finished, and OK leads
 * through a closing tween to Destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GachaDirection_Free : MonoBehaviour
{
    public event System.Action eventDirectionEnd;

    [SerializeField]
    private Transform m_root;

    [SerializeField]
    private Transform m_animation_set;

    [SerializeField]
    private BoxCollider[] m_tap_collider;

    [SerializeField]
    private Animation m_anim;

    [SerializeField]
    private UIEventListener[] m_open_tap;

    [SerializeField]
    private UIEventListener m_ok_btn;

    [SerializeField]
    private HighRareDirection m_high_rare_dir;

    [SerializeField]
    private GameObject m_icon_rare_eff_prefab;

    #region Inner Classes
    [Serializable]
    public class HighRareDirection
    {
        [SerializeField]
        private Animation animation;
        [SerializeField]
        private Animation legendAnimation;


        [SerializeField]
        private GameObject  tap_text;

        [SerializeField]
        private GameObject  box_enter_effect;

        [SerializeField]
        private UISprite    box_close_base;
        [SerializeField]
        private UISprite    box_close_lid;
        [SerializeField]
        private UISprite    box_open_base;
        [SerializeField]
        private UISprite    box_open_lid;

        [SerializeField]
        private GameObject  popup_treasure;
        [SerializeField]
        private UISprite    popup_base;
        [SerializeField]
        private UISprite    popup_lid;

        [SerializeField]
        private GameObject  popdown_treasure;
        [SerializeField]
        private UISprite    popdown_base;
        [SerializeField]
        private UISprite    popdown_lid;
        [SerializeField]
        private BoxCollider[]   tap_collider;
        [SerializeField]
        private GameObject      rare_open_effect;
        [SerializeField]
        private GameObject fireworks;
        [SerializeField]
        private GameObject  legend_twinkle;


        public void Init()
        {
            // Fireworks start hidden; PopTreasure turns them on only for the Legend tier.
            fireworks.SetActive(false);
        }

        public void PopItems(Treasure current_type)
        {
            // For Rare and Legend the dropped-down box is hidden before the items show; for Normal
            // it stays.
            if (current_type == Treasure.Rare || current_type == Treasure.Legend) {
                popdown_treasure.SetActive(false);
            }
        }

        /// <summary>
        /// Sets the sprites for the new tier and waits 0.3 s before showing the popup box. It waits
        /// either the GachaDiamondGet clip length for Legend or 0.4 s, then plays the drop-down.
        /// Taps and the tap text come back only at the end.
        /// </summary>
        public System.Collections.IEnumerator PopTreasure(Treasure currend_type)
        {
            popup_treasure.gameObject.SetActive(false);
            popdown_treasure.gameObject.SetActive(false);

            // Taps stay off for the whole sequence so the box cannot be tapped again mid-upgrade.
            foreach (var item in tap_collider) {
                item.enabled = false;
            }

            tap_text.SetActive(false);

            switch(currend_type)
            {
                case Treasure.Normal:
                    popup_base.spriteName = popdown_base.spriteName = "gacha_box_base";
                    popup_lid.spriteName = popdown_lid.spriteName = "gacha_box_close";
                    break;

                case Treasure.Rare:
                    popup_base.spriteName = popdown_base.spriteName = "gacha_gold_box_base";
                    popup_lid.spriteName = popdown_lid.spriteName = "gacha_gold_box_close";
                    break;

                case Treasure.Legend:
                    popup_base.spriteName = popdown_base.spriteName = "gacha_legend_box_base";
                    popup_lid.spriteName = popdown_lid.spriteName = "gacha_legend_box_close";
                    SeManager.PlayJingle("ME_06", false);
                    fireworks.SetActive(true);
                    legend_twinkle.SetActive(true);
                    break;
            }

            yield return new WaitForSeconds(0.3f);
            popup_treasure.GetComponent<AnimatedAlpha>().alpha = 1.0f;
            popup_treasure.SetActive(true);

            // Tweens are reset and enabled so the popup replays from its start on each upgrade.
            var tweens = popup_treasure.GetComponentsInChildren<UITweener>(true);
            foreach (var item in tweens) {
                item.ResetToBeginning();
                item.enabled = true;
            }

            if (currend_type == Treasure.Legend) {
                legendAnimation.Play("GachaDiamondGet");
                SeManager.PlaySE("SIM_14");
                yield return new WaitForSeconds(legendAnimation["GachaDiamondGet"].length);
            }
            else {
                yield return new WaitForSeconds(0.4f);
            }

            var tweenss = popdown_treasure.GetComponentsInChildren<UITweener>(true);

            foreach (var item in tweenss) {
                item.ResetToBeginning();
            }

            // The dropped-down box's buttons are disabled before it is shown.
            foreach (var button in popdown_treasure.GetComponentsInChildren<UIButtonColor>(true)) {
                button.isEnabled = false;
            }

            popdown_treasure.SetActive(true);

            animation.Play("LegendPointGachaDropDown");

            float anim_length = animation["LegendPointGachaDropDown"].length;
            float se_wait = 0.18f;

            yield return new WaitForSeconds(se_wait);
            if ((currend_type == Treasure.Rare)) {
                SeManager.PlaySE("BTL_15");
            }
            else if (currend_type == Treasure.Legend) {
                SeManager.PlaySE("BTL_40");
                rare_open_effect.SetActive(true);
            }
            // The two waits add up to the clip length: for a 1.0 s clip, 0.18 s before the tier
            // sound and 0.82 s after it.
            yield return new WaitForSeconds(anim_length - se_wait);

            tap_text.SetActive(true);
            foreach (var item in tap_collider) {
                item.enabled = true;
            }

            // The closed and open sprites are set to the tier just reached, so the next tap shows
            // the matching box.
            switch(currend_type)
            {
                case Treasure.Normal:
                    box_open_base.spriteName = box_close_base.spriteName = "gacha_box_base";
                    box_close_lid.spriteName = "gacha_box_close";
                    box_open_lid.spriteName = "gacha_box_open";
                    break;

                case Treasure.Rare:
                    box_open_base.spriteName = box_close_base.spriteName = "gacha_gold_box_base";
                    box_close_lid.spriteName = "gacha_gold_box_close";
                    box_open_lid.spriteName = "gacha_gold_box_open";
                    break;

                case Treasure.Legend:
                    box_open_base.spriteName = box_close_base.spriteName = "gacha_legend_box_base";
                    box_close_lid.spriteName = "gacha_legend_box_close";
                    box_open_lid.spriteName = "gacha_legend_box_open";
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// The order matters, because OnClick_Box moves up one tier by adding 1 to the int value:
    /// Normal, then Rare, then Legend.
    /// </summary>
    public enum Treasure
    {
        Normal,
        Rare,
        Legend
    }

    #region Member Properties
    /// <summary>
    /// Update runs m_proc.Execute every frame, and Begin sets its Func to WaitForAnimEnd_1, which
    /// clears it once done.
    /// </summary>
    private Procedure m_proc = new Procedure();

    private Transform m_animation_x;
    private List<IconBase> m_icons;
    /// <summary>
    /// Keyed by the integer names of the layout's child nodes, in ascending order.
    /// </summary>
    private SortedList<int, Transform> m_item_nodes;
    private List<Transform>     m_box_effect;

    private Treasure m_current;
    private Treasure m_dest;

    /// <summary>
    /// last_tween_num counts the one-shot tweens on the last slot, and finished_tween_num counts
    /// those that have finished.
    /// </summary>
    int last_tween_num;
    int finished_tween_num;
    #endregion

    #region MonoBehaviour member
    void Awake()
    {
        m_high_rare_dir.Init();

        foreach (var btn in m_open_tap) {
            btn.onClick = this.OnClick_Box;
        }
        m_ok_btn.onClick = this.OnClick_Ok;
        m_root.gameObject.SetActive(false);

        m_current = Treasure.Normal;
    }
    #endregion

    void Update()
    {
        m_proc.Execute();
    }

    public void Begin(SvItemData[] items, GachaDirectionDef type)
    {
        // The loop stops at the first item above rarity 6 and sets Legend; rarity 5 or 6 sets
        // Rare. So rarities 3, 5, 4 give Rare, and 5, 7 give Legend.
        m_current = Treasure.Normal;

        foreach(var item  in items) {
            int rarity = ItemUtil.GetItemRarity(item.category, item.id);

            if (6 < rarity)
            {
                m_dest = Treasure.Legend;
                break;
            }
            else if (5 <= rarity)
            {
                m_dest = Treasure.Rare;
            }
        }

        StaticManager.LockBackKey();
        m_root.gameObject.SetActive(true);

        // The TreasureBox type uses NormalGacha1, and every other type uses LegendPointGachaEnter.
        if(type == GachaDirectionDef.TreasureBox)
            m_anim.clip = m_anim.GetClip("NormalGacha1");
        else
            m_anim.clip = m_anim.GetClip("LegendPointGachaEnter");

        m_anim.Play();

        SeManager.PlaySE("BTL_42");	// [バトル]ガシャ出現

        // The order is needed: AssignIcon2Node reads the nodes found and the icons created by the
        // two calls before it.
        this.FindItemNodes(items.Length);
        this.CreateIcons(items);
        this.AssignIcon2Node();

        m_proc.Func = WaitForAnimEnd_1;

        // The colliders stay off until WaitForAnimEnd_1 sees the entry clip stop.
        foreach (var c in m_tap_collider) {
            c.enabled = false;
        }
    }

    #region Inner methods
    private void CreateIcons(SvItemData[] items)
    {
        m_icons = new List<IconBase>(items.Length);

        foreach(var item  in items) {
			// A crew shows a fixed placeholder crew icon, with every field set to 1, not the
			// drawn crew.
			if(item.category == ItemDef.CREW){
				CrewIcon icon = CrewIcon.Create();
				SvUserCrewData data = new SvUserCrewData();
				data.visual_id = 1;
				data.rarity = 1;
				data.level = 1;
				data.crew_id = 1;
				icon.SetCrew(data, false);
				icon.transform.parent = m_animation_set;

				icon.Extend_TouchInfoFrame();

				m_icons.Add(icon);
			}else if (item.category == ItemDef.HERO) {
                HeroIcon icon = HeroIcon.Create();
                var rarity = HeroUtil.GetInitRarity(item.id);
                var hero_data = HeroUtil.Convert2UserData(item.id, 1, rarity, 0, HeroUtil.GetInitSlotNum(item.id), HeroUtil.IsAwoken(item.id), 0);
				icon.SetHero(hero_data, HeroUtil.IsAwoken(item.id), HeroUtil.GetEventEffectValue_ItemDrop(hero_data.hero_id, false), HeroUtil.GetEventEffectValue_Exp(hero_data.hero_id, false), 0f, false);
                icon.transform.parent = m_animation_set;

                icon.Extend_TouchInfoFrame();

                m_icons.Add(icon);
            }
            else {
                ItemIcon icon = IconBase.Create<ItemIcon>(IconType.Item);
                icon.SetItem(item);
                icon.SetButtonStyle(false);
                icon.transform.parent = m_animation_set;

                icon.Extend_TouchInfoFrame();

                m_icons.Add(icon);
            }

            // The legend effect is parented to the icon just added for this item, at zero offset
            // and unit scale.
            if (item.category == ItemDef.HERO || item.category == ItemDef.HERO_WANTED_POSTER_LEGEND) {
                    if(	HeroUtil.IsLegendByHeroId(item.id)) {
						GameObject root_go = m_icons[m_icons.Count-1].gameObject;
						GameObject effect = GameObject.Instantiate(m_icon_rare_eff_prefab);

						effect.transform.parent = root_go.transform;
						effect.transform.localPosition = Vector3.zero;
						effect.transform.localScale = Vector3.one;
					}
			}
        }
    }

    private void FindItemNodes(int count)
    {
        // The layout child is taken by index count - 1, so 1 item uses child 0 and 10 items use
        // child 9; count must be at least 1.
        m_animation_x = m_animation_set.GetChild(count-1);

        List<Transform> other_nodes;
        // Children with numeric names are icon slots. The first child without one is searched
        // again, and its non-numeric children become m_box_effect.
        m_item_nodes = GetDigitalNameTransform(m_animation_x, out other_nodes);

        GetDigitalNameTransform(other_nodes[0], out m_box_effect);
    }

    private void AssignIcon2Node()
    {
        // The SortedList indexer looks up by key, so icon i goes to the node named i + 1, and
        // there must be an icon for each node.
        for(int i = 0; i < m_item_nodes.Count; ++i) {
            m_icons[i].transform.parent = m_item_nodes[i+1];

            m_icons[i].transform.localPosition = Vector3.zero;
            m_icons[i].transform.localScale = Vector3.one;
        }
    }

    private SortedList<int, Transform> GetDigitalNameTransform(Transform node, out List<Transform> others)
    {
        var o = new List<Transform>();
        var tbl = new SortedList<int, Transform>();

        foreach (Transform tr in node)
        {
            int num = -1;
            // A non-numeric name goes to others, and a duplicate numeric name makes SortedList.Add
            // throw.
            if (int.TryParse(tr.name, out num))
            {
                tbl.Add(num, tr);
            }
            else
            {
                o.Add(tr);
            }
        }

        others = o;
        return tbl;
    }

    private void WaitForAnimEnd_1()
    {
        if (m_anim.isPlaying == true)
        {
            return;
        }

        foreach (var c in m_tap_collider)
        {
            c.enabled = true;
        }

        m_proc.Func = null;
    }

    private void PlayEffects()
    {
        m_animation_x.gameObject.SetActive(true);

        // The key equal to the slot count is the highest slot when the slots are named 1 to n, for
        // example key 10 of 10.
        Transform t = m_item_nodes[m_item_nodes.Count];
        UITweener[] tweens = t.gameObject.GetComponents<UITweener>();

        foreach (var tween in tweens) {
            // Only one-shot tweens are counted, since looping ones would never report finishing.
            if (tween.style == UITweener.Style.Once) {
                ++last_tween_num;
                tween.SetOnFinished(new EventDelegate(this.CountupLastEffectTweenFinish));
            }
        }
    }

    private void CountupLastEffectTweenFinish()
    {
        ++finished_tween_num;

        // The OK button shows once every counted tween on the last slot has finished.
        if(finished_tween_num == last_tween_num) {
            m_ok_btn.gameObject.SetActive(true);
        }
    }
    #endregion

    #region Listeners
    private void OnClick_Box(GameObject go)
    {
        m_anim.clip = m_anim.GetClip("NormalGacha2");
        m_anim.Play();

        foreach(var c in m_tap_collider) {
            c.enabled = false;
        }

        // With a Legend target, the first tap raises Normal to Rare, the second raises Rare to
        // Legend, and the third reveals the items.
        if (m_current == m_dest) {

            m_high_rare_dir.PopItems(m_current);

            PlayEffects();
        }
        else {
            m_current = (Treasure)((int)m_current + 1);
            StartCoroutine(m_high_rare_dir.PopTreasure(m_current));
        }
    }

    private void OnClick_Ok(GameObject go)
    {
        // Needs a UIPlayTween on this object, and adds Closed to its finish callbacks before
        // playing it forward.
        var playTween = GetComponent<UIPlayTween>();

        playTween.onFinished.Add(new EventDelegate(this.Closed));
        playTween.Play(true);
        SeManager.PlaySelect();
    }

    private void Closed()
    {
        Destroy();
    }
    #endregion

    public static GachaDirection_Free Create()
    {
        // Instantiates the prefab as a centered UI dialog and returns its GachaDirection_Free
        // component.
        GameObject inst = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Gacha/normal_gacha.prefab", 
                                            PANEL_TYPE.UI_DIALOG, 
                                            UIAnchor.Side.Center,
                                            null);
	    
        return inst.GetComponent<GachaDirection_Free>();
    }

	public void Destroy()
	{
		// Unlocks the back key locked in Begin, and raises eventDirectionEnd before the dialog
		// object is destroyed.
		StaticManager.UnlockBackKey();

		if (eventDirectionEnd != null)
			eventDirectionEnd();

		UIManager.DestroyUIObject(this.gameObject);
    }
}
