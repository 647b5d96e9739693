/*
 * Drives the panel for the base hero picked for a compose, in either training or evolve mode.
 * SetMode stores the type and the click callback. SetHero then builds a HeroIcon from the chosen
 * list icon's user data and moves it into the root. It then redraws either the exp preview
 * (SetAdditiveExp) or the rarity preview (SetEvolve), depending on that stored type. Reset
 * animates the icon back to its list slot, destroys it and blanks every label. m_sv_user_hero,
 * m_icon and m_list_icon are shared by all methods, so SetMode should run before SetHero, and the
 * preview methods do nothing until a hero is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Compose;

public class ComposeBaseHero : MonoBehaviour
{
		/// <summary>
		/// Setting this directly skips the SelectedNum bookkeeping that SetHero and Reset do on the
		/// list icon.
		/// </summary>
		public Compose.ComposeHeroIcon ListIcon { set { m_list_icon = value; } get { return m_list_icon; } }
		[SerializeField]
		private UILabel			m_title;
		[SerializeField]
		private UILabel			m_no_hero;
		[SerializeField]
		Transform		m_hero_icon_root;
		[SerializeField]
		UILabel			m_hero_name;
		[SerializeField]
		GameObject		m_cursor;
		[SerializeField]
		HeroParameter	m_parameter;
		[SerializeField]
		UILabel			m_canon_skill;
		[SerializeField]
		UILabel			m_canon_skill_add;
		[SerializeField]
		UILabel			m_canon_interval;		
		[SerializeField]
		UILabel			m_canon_interval_add;		
		[SerializeField]
		HeroCrewSlot	m_crew_slot;
		[SerializeField]
		GameObject		m_training_root;
		[SerializeField]
		UILabel			m_level_now;
		[SerializeField]
		UILabel			m_level_next;
		[SerializeField]
		GameObject		m_next_cursor;		
		[SerializeField]
		GameObject		m_evolve_root;
		[SerializeField]
		UILabel			m_level_max_now;
		[SerializeField]
		UILabel			m_level_max_next;
		[SerializeField]
		GameObject		m_level_max_cursor;		
		[SerializeField]
		ExpGauge		m_exp_gauge;
		[SerializeField]
		ComposeLevelUp	m_level_up;
		/// <summary>
		/// Written only by SetMode; SetHero and RefreshHero read it to choose between the training
		/// and evolve previews.
		/// </summary>
		ComposeSelectType m_type;

		HeroIcon		m_icon;
		Compose.ComposeHeroIcon	m_list_icon;
		SvUserHeroData	m_sv_user_hero;
		SvHeroLevelData m_sv_level_next;
		/// <summary>
		/// Set by SetMode and run when the displayed hero icon is clicked.
		/// </summary>
		System.Action	m_callback;
		System.Action<IconBase>	m_hero_list_callback;

		// Use this for initialization
		void Start()
		{
        // The level-up effect stays hidden until LevelUp's per-level callback turns it on.
        m_level_up.gameObject.SetActive(false);
		}

		void OnClickedHeroIcon(IconBase icon)
		{
				// The long-press handler is detached before the callback runs, so after a click a
				// long press does nothing until SetHero or SetButtonEnable wires it again.
				m_icon.eventLongPush = null;
        if (m_callback != null) {
            m_callback();
        }
		}

		/// <summary>
		/// With hero_icon null, the current hero's data is re-read by its user_hero_id, so a hero
		/// must already be set. The non-immediate path also reads m_list_icon, so a null hero_icon
		/// needs immediate true.
		/// </summary>
		public void SetHero(Compose.ComposeHeroIcon hero_icon, Action<Compose.ComposeIconBase> hero_list_callback, bool immediate = false)
		{
        if (hero_icon != null) {
            // The previously selected list icon loses its marker, and the new one is marked as the
            // single selection with number 1.
            if (m_list_icon != null) {
                m_list_icon.SelectedNum = 0;
            }
            hero_icon.SelectMode = HeroIcon.Marker.Single;
            hero_icon.SelectedNum = 1;
            m_list_icon = hero_icon;
            m_sv_user_hero = hero_icon.UserData;
        } else {
            m_list_icon = null;
            m_sv_user_hero = UserDataManager.Heroes[m_sv_user_hero.user_hero_id];
        }

        if (m_icon != null) {
            // The old icon is destroyed at once here, unlike Reset, which flies it back first.
            Destroy(m_icon.gameObject);
        }

        m_icon = HeroIcon.Create();
        m_icon.SetHero(m_sv_user_hero, 
				HeroUtil.IsAwoken(m_sv_user_hero.hero_id), 
				HeroUtil.GetEventEffectValue_ItemDrop(m_sv_user_hero.hero_id));
        var t = m_icon.transform;
        t.parent = m_hero_icon_root;
        t.localScale = Vector3.one;

        if (immediate) {
            t.localPosition = Vector3.zero;
        } else {
            // The new icon starts at the list icon's world position and auto-moves to the root.
            t.position = m_list_icon.icon.transform.position;
            ComposeSelect.AutoMoveIcon(m_icon, m_hero_icon_root.transform.position, false);
        }

        m_icon.eventClicked = OnClickedHeroIcon;
        // The long-press lambda reads m_sv_user_hero when pressed, not when assigned, and wraps it
        // in a fresh ComposeHeroIcon for the list callback.
        m_icon.eventLongPush = icon => {
            var list_icon = new Compose.ComposeHeroIcon();
            list_icon.UserData = m_sv_user_hero;
            if (hero_list_callback != null)
            {
                hero_list_callback(list_icon);
            }
        };		
		m_icon.SetDepth(5);
        m_hero_name.text = HeroUtil.GetName(m_sv_user_hero.hero_id);

        // Training previews zero added exp; evolve previews the not-ready state, with no deltas.
        if (m_type == ComposeSelectType.Training) { 
			SetAdditiveExp(0);
		}
		else {
			SetEvolve(false);
		}
    }

    // Refresh the hero icon. Call it when already acquires the hero.
    public void RefreshHero()
    {
        // Does nothing when no icon is shown; otherwise it reloads the data and redraws the same
        // icon in place.
        if (m_icon == null) { return; }
        m_sv_user_hero = UserDataManager.Heroes[m_sv_user_hero.user_hero_id];
        m_icon.SetHero(m_sv_user_hero,
				HeroUtil.IsAwoken(m_sv_user_hero.hero_id),
				HeroUtil.GetEventEffectValue_ItemDrop(m_sv_user_hero.hero_id));
        if (m_type == ComposeSelectType.Training) {
            SetAdditiveExp(0);
        } else {
            SetEvolve(false);
        }
    }

    // Enable/Disable the Icon button
    // b : True=Enable / False=Disable
    public void SetButtonEnable(bool b, Action<Compose.ComposeIconBase> hero_list_callback = null)
		{
        if (m_icon == null) { return; }
        m_icon.SetButtonStyle(b);
        // Enabling wires the same handlers as SetHero, but hero_list_callback defaults to null, so
        // a long press then calls nothing.
        if (b) {
            m_icon.eventClicked = OnClickedHeroIcon;
            m_icon.eventLongPush = icon => {
                var list_icon = new Compose.ComposeHeroIcon();
                list_icon.UserData = m_sv_user_hero;
                if (hero_list_callback != null) {
                    hero_list_callback(list_icon);
                }
            };
        } else {
            m_icon.eventClicked = null;
				m_icon.eventLongPush = null;
        }
    }

    public void Reset()
    {
        if (m_icon != null) {
            m_icon.eventClicked = null;
				m_icon.eventLongPush=null;
            // The object is captured before m_icon is cleared, so the completion lambda destroys
            // the right icon.
            var go = m_icon.gameObject;

            // Moving back to the select icon then destroying it.
            if (m_list_icon != null) { 
                // If the list icon's icon is gone, Unity's bool test fails, and the fly-back aims
                // at the world origin.
                var target_pos = Vector3.zero;
                if (m_list_icon.icon) {
                    target_pos = m_list_icon.icon.transform.position;
                }

                ComposeSelect.AutoMoveIcon(m_icon, target_pos, false, () => {
                    GameObject.Destroy(go);
                });
            } 
            // Immediately destroy.
            else {
                GameObject.Destroy(go);
            }
            
            m_icon = null;
        }

        // 選択ベースのカーソルを消す.
        if (m_list_icon != null) {
            m_list_icon.SelectedNum = 0;
            m_list_icon = null;
		}

        // With the hero cleared, SetEvolve and SetAdditiveExp return at once until SetHero runs.
        m_sv_user_hero = null;
        m_parameter.SetHide();
        m_hero_name.text = string.Empty;
        m_canon_skill.text = string.Empty;
        m_canon_skill_add.text = string.Empty;
		m_canon_interval	 .text =  string.Empty; 
        m_canon_interval_add.text = string.Empty;
        m_crew_slot.Init();
        m_crew_slot.SetButtonEnable(false);
        m_level_now.text = string.Empty;
        m_next_cursor.SetActive(false);
        m_level_next.gameObject.SetActive(false);
		
        m_level_max_now.text = string.Empty;
        m_level_max_next.text = string.Empty;
        m_level_max_cursor.SetActive(false);
        m_exp_gauge.DisableExp();
    }

    /// <summary>
    /// ready previews the next rarity. When false, the deltas are 0 and the labels show current
    /// values.
    /// </summary>
    public void SetEvolve(bool ready, int add_crew_slot=0)
    {
		if(m_sv_user_hero == null){
			return;
		}
		
		// HP.
        int before_hp = m_sv_user_hero.hp;
        // With ready, the next rarity is looked up; e.g. rarity 3 becomes 4.
        int rarity = ready ? m_sv_user_hero.rarity + 1 : m_sv_user_hero.rarity;
		// 合成用が対象になっているので跳ねる.
		if( rarity < 1 || 7 <= rarity){
			return;
		}
        // The HP delta is the max HP at the target rarity minus the current HP.
        m_parameter.SetHp(
				m_sv_user_hero.hero_id, 
				rarity,
				m_sv_user_hero.job_level,
        	    before_hp, 
				ready ? HeroUtil.GetMaxHP(m_sv_user_hero.hero_id, rarity, m_sv_user_hero.job_level) - before_hp : 0, 
				Localization.Get("EVOLUTION_MAX"));
		// ATK.
        int before_atk = m_sv_user_hero.atk;
        m_parameter.SetAtk(
				m_sv_user_hero.hero_id, 
				rarity,
				m_sv_user_hero.job_level,
        	    before_atk, 
				ready ? HeroUtil.GetMaxATK(m_sv_user_hero.hero_id, rarity, m_sv_user_hero.job_level) - before_atk : 0,
				Localization.Get("EVOLUTION_MAX"));
        //スキル加算.
        SvHeroRarityData cur_rarity_data = BaseDataManager.GetBaseData().heroRarityList[m_sv_user_hero.rarity]; 
        // This is the same row as cur_rarity_data when ready is false.
        SvHeroRarityData next_rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
        int skill = m_sv_user_hero.cannon_skill;
		// The skill gain is computed at the target rarity's level cap, passing the current rarity,
		// minus the current skill.
		int skill_add = ready ? ( 
				HeroUtil.GetHeroCannonSkillValue( m_sv_user_hero.hero_id, 
						next_rarity_data.levelcap, m_sv_user_hero.rarity, 
						m_sv_user_hero.evolve_count, m_sv_user_hero.job_level ) 
				- skill ) : 0;
        m_canon_skill.text = (Localization.Get("EVOLUTION_MAX") +
                HeroUtil.GetHeroCannonSkillText(skill,0));
        // Only a positive difference shows "+N"; zero or negative leaves the label empty.
        m_canon_skill_add.text = skill_add > 0 ? "+" + skill_add : string.Empty;
        //インターバル短縮加算.
        int interval = m_sv_user_hero.cannon_interval;
		int interval_add = ready ? (HeroUtil.GetHeroCannonIntervalValue( m_sv_user_hero.hero_id, next_rarity_data.levelcap, 
				m_sv_user_hero.rarity, m_sv_user_hero.evolve_count, m_sv_user_hero.job_level ) - interval) : 0;
        m_canon_interval.text = (Localization.Get("EVOLUTION_MAX") +
				HeroUtil.GetHeroCannonIntervalText(m_sv_user_hero.cannon_interval,0)); 
		m_canon_interval_add.text = interval_add > 0 ? "+" + interval_add : string.Empty;
        // レベル.
        m_level_max_now.text = "Lv." + cur_rarity_data.levelcap;
        m_level_max_next.text = ready ? "Lv." + next_rarity_data.levelcap : string.Empty;
        m_level_max_cursor.SetActive(ready);
        // 枠数.
        m_crew_slot.SetHero(m_sv_user_hero, true);
        AddCrewSlot(add_crew_slot);
    }

    /// <summary>
    /// Previews what adding exp would do without changing the hero data. exp 0 shows the current
    /// state.
    /// </summary>
    public void SetAdditiveExp(int exp, int add_crew_slot = 0)
    {
		if(m_sv_user_hero == null){
			return;
		}
        int after_exp = m_sv_user_hero.exp + exp;
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[m_sv_user_hero.rarity]; 
        SvHeroData base_hero = BaseDataManager.GetBaseData().heroList[m_sv_user_hero.hero_id];

        int after_level = m_sv_user_hero.level;
        Dictionary<int, SvHeroLevelData> tbl = BaseDataManager.GetHeroLevelDataList(base_hero.growth_type);
        // Walks levels above the current one up to the cap and stops at the first one whose
        // req_exp exceeds the total exp. E.g. level 5, total 150, tbl[6]=100, tbl[7]=200 gives
        // level 6. Reaching the cap gives the cap. At the cap the loop is skipped and the level
        // stays.
        for (int lvl = m_sv_user_hero.level + 1; lvl <= rarity_data.levelcap; ++lvl) {
            if (after_exp < tbl[lvl].req_exp) {
                after_level = (lvl-1);
                break;
            }
            if (lvl == rarity_data.levelcap) {
                after_level = rarity_data.levelcap;
                break;
            }
        }

        m_exp_gauge.gameObject.SetActive(true);
        m_level_now.text = "Lv." + m_sv_user_hero.level;
        if (after_level > m_sv_user_hero.level) {
            m_next_cursor.SetActive(true);
            m_level_next.gameObject.SetActive(true);
            m_level_next.text = "Lv." + after_level;
        } else { 
            m_next_cursor.SetActive(false);
            m_level_next.gameObject.SetActive(false);
        }
        // The gauge gets the predicted level together with the new total exp.
        m_exp_gauge.SetExp(m_sv_user_hero.hero_id, after_level, m_sv_user_hero.rarity, after_exp);


        // HP.
        int before_hp = m_sv_user_hero.hp;
        // Before and after are both the current HP, so the delta is the HP at the predicted level
        // minus the current HP.
        int after_hp = m_sv_user_hero.hp;
        m_parameter.SetHp(
				m_sv_user_hero.hero_id,
				m_sv_user_hero.rarity,
				m_sv_user_hero.job_level,
				before_hp, 
				HeroUtil.GetHP(m_sv_user_hero.user_hero_id, after_level) - after_hp, string.Empty);
        // ATK.
        int before_atk = m_sv_user_hero.atk;
        int after_atk = m_sv_user_hero.atk;
        m_parameter.SetAtk(
				m_sv_user_hero.hero_id,
				m_sv_user_hero.rarity,
				m_sv_user_hero.job_level,
				before_atk,
				HeroUtil.GetATK(m_sv_user_hero.user_hero_id, after_level) - after_atk, string.Empty);
        //スキル加算
        int skill = m_sv_user_hero.cannon_skill;
        int skill_add = (HeroUtil.GetHeroCannonSkillValue(m_sv_user_hero.hero_id, after_level,
				m_sv_user_hero.rarity, m_sv_user_hero.evolve_count, m_sv_user_hero.job_level )
		        - skill);
        // Unlike SetEvolve, these labels carry no localized prefix.
        m_canon_skill.text = HeroUtil.GetHeroCannonSkillText(skill,0);
        m_canon_skill_add.text = skill_add > 0 ? "+" + skill_add : string.Empty;
        //インターバル短縮加算
        int interval = m_sv_user_hero.cannon_interval;
        int interval_add = (HeroUtil.GetHeroCannonIntervalValue(m_sv_user_hero.hero_id, after_level,
				m_sv_user_hero.rarity, m_sv_user_hero.evolve_count, m_sv_user_hero.job_level) - interval);
        m_canon_interval.text = HeroUtil.GetHeroCannonIntervalText(m_sv_user_hero.cannon_interval,0);
        m_canon_interval_add.text = interval_add > 0 ? "+" + interval_add : string.Empty;
        //枠数
        AddCrewSlot(add_crew_slot);
    }

    /// <summary>
    /// Redraws the crew slots with add_crew_slot extra and makes the added range blink. The stored
    /// slot count stays unchanged.
    /// </summary>
    void AddCrewSlot(int add_crew_slot)
    {
        // 選択者の枠総数変更.
        var crew_icons = m_crew_slot.GetCrewIcons();
        // The first icon's color is the base color restored on non-added slots; at least one crew
        // icon must exist.
        Color col = crew_icons[0].color;
        // The count is raised only for the SetHero redraw, then put back, so the user data keeps
        // its value.
        m_sv_user_hero.slot_num += add_crew_slot;
        m_crew_slot.SetHero(m_sv_user_hero, true);
        m_sv_user_hero.slot_num -= add_crew_slot;
        // The slot limit is looked up by rarity minus evolve_count.
        int rarity = m_sv_user_hero.rarity - m_sv_user_hero.evolve_count;
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];

        var tbl = crew_icons;
        // Bounded by both the rarity's max_slot_num and the number of icons, whichever is smaller.
        for (int i = 0; i < rarity_data.max_slot_num; ++i) {
            if (i >= tbl.Count) {
                break;
            }
            // Slots outside [slot_num, slot_num + add) get their tweens stopped and the base
            // color; e.g. slot_num 2 with add 1 makes only index 2 blink.
            if (i < m_sv_user_hero.slot_num ||
                i >= m_sv_user_hero.slot_num + add_crew_slot) {


                var tween_list = crew_icons[i].GetComponents<UITweener>();
                foreach (var tween in tween_list)
                {
                    tween.enabled = false;
                }

                crew_icons[i].color = col;
            } else {

                // 既に居るものを点滅させる.
                var tween_alpha = TweenAlpha.Begin(tbl[i].gameObject, 0.2f, 1.0f);
                tween_alpha.from = 0f;
                tween_alpha.style = UITweener.Style.PingPong;

                crew_icons[i].color = Color.white;
            }
        }

    }

    // レベルアップ演出開始.
    public void LevelUp(int before_level, int after_level, int exp, System.Action finish_callback)
    {
        // The gauge runs the animation and calls the lambda while levels rise. The lambda raises
        // its captured before_level, so the label counts up from before_level + 1. finish_callback
        // is handed to the gauge.
        m_exp_gauge.LevelUpDirection( m_sv_user_hero.hero_id, before_level, after_level, 
					m_sv_user_hero.rarity, m_sv_user_hero.exp, exp, () => {
            // レベル上昇中.
            before_level++;
            m_level_now.text = "Lv." + before_level;
            m_next_cursor.SetActive(false);
            m_level_next.gameObject.SetActive(false);
            m_level_up.gameObject.SetActive(true);
        }, finish_callback);
    }

    // 限界突破完了時にスキップで飛ばすやつ.
    // LevelUp中にラストで呼ぶ想定.
    public void LevelUpSkip(int after_level)
    {
        // Jumps the gauge to its end and writes the final level, which the animation would have
        // reached.
        m_exp_gauge.LevelUpSkip();
        m_level_now.text = "Lv." + after_level;
    }

    public void SetMode(ComposeSelectType type, ComposeSelectMode mode, System.Action callback)
    {
        m_type = type;
        m_callback = callback;

        // Only Base mode shows the cursor and toggles the training and evolve roots; Material and
        // HeroInfo just hide the cursor and leave the roots as they were.
        switch (mode) {
        case ComposeSelectMode.Base:
            m_cursor.gameObject.SetActive(true);
            m_training_root.SetActive(type == ComposeSelectType.Training);
            m_evolve_root.SetActive(type == ComposeSelectType.Evolve);
            break;
        case ComposeSelectMode.Material:
            m_cursor.gameObject.SetActive(false);
            break;
        case ComposeSelectMode.HeroInfo:
            m_cursor.gameObject.SetActive(false);
            break;
        }
    }
    
    public void SetTitle(ComposeSelectType type)
    {
        // 合成用のタイトル.
        m_title.text = type == ComposeSelectType.Evolve ? Localization.Get("EVOLUTION_BASE") : Localization.Get("COMPOSE_BASE");
        // 合成用の対象なし.
        m_no_hero.text = type == ComposeSelectType.Evolve ? Localization.Get("EVOLUTION_NO_HERO_BASE") : Localization.Get("COMPOSE_NO_HERO_BASE");
    }

	public Vector3 GetIconPos(){
		// World position of the root that SetHero moves the icon to.
		return m_hero_icon_root.position;
	}
}
