/*
 * Plays the "hero obtained" presentation. Create builds it from a prefab, and Begin resets the
 * visuals and starts loading the large character texture in a coroutine. Begin also installs an
 * m_proc function that Update runs each frame; it waits for loading to finish, then calls _Begin,
 * which builds the stars and starts the Direction coroutine. Direction reveals effects, stars and
 * the new icon over time, then clears IsPlaying. A screen-covering collider routes taps to
 * OnClick, which fires eventEnd and fades out; the fade-out handler destroys the stars and hides
 * root.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class HeroGetDirection : MonoBehaviour
{
	Procedure m_proc = new Procedure();

	public Action eventEnd;

	[SerializeField]
	Transform root;

	[SerializeField]
	GameObject newIcon;

	[SerializeField]
	GameObject starOriginalIcon;
	/// <summary>
	/// Star instances built by _Begin; destroyed and cleared when the fade-out ends, so each Begin
	/// starts with an empty list.
	/// </summary>
	List<GameObject> m_stars = new List<GameObject>();

	[SerializeField]
	UITexture charaTexture;
	/// <summary>
	/// Bundle file currently held for charaTexture; unloaded before a new load and in OnDestroy.
	/// </summary>
	string tex_path;

	[SerializeField]
	UIGrid starGrid;

	[SerializeField]
	UILabel charaNameLabel;

	[SerializeField]
	UISprite typeIcon;

	[SerializeField]
	UISprite typeBg;

	/// <summary>
	/// 読み込み中かどうか
	/// </summary>
	public bool IsLoading { get { return is_loading; } }
	/// <summary>
	/// True only while _Load waits on AssetBundleManager.IsDone. The m_proc function installed by
	/// Begin polls it.
	/// </summary>
	bool is_loading = false;

	/// <summary>
	/// 演出中かどうか
	/// </summary>
	public bool IsPlaying { get; private set; }

	UITweener[] m_tweens;

	/// <summary>
	/// タップした場合の当たり判定用コンポーネント
	/// </summary>
	BoxCollider m_tap_collider;

	UIComponentFader m_fader;

	[SerializeField]
	Transform legend_eff;

	[SerializeField]
	GameObject confetti; // 紙吹雪

	[SerializeField]
	GameObject bg;

	[SerializeField]
	GameObject fireworks;

	/// <summary>
	/// Set in Begin; chooses the star sprite, the rarity clamp and the extra effects.
	/// </summary>
	bool is_legend_hero = false;

	bool m_is_new = false;

	GameObject skipButton; // スキップボタン

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Awake ()
	{
		fireworks.SetActive(false);
		bg.SetActive(false);
		legend_eff.gameObject.SetActive(false);

		confetti.SetActive(false);

		is_legend_hero = false;

		m_tap_collider = gameObject.AddComponent<BoxCollider>();
		// The collider is 1.5 times the screen size with zero depth, for example 1920x1080 on a
		// 1280x720 screen, so taps anywhere reach OnClick. It stays disabled until Begin.
		m_tap_collider.size = new Vector3(Screen.width * 1.5f, Screen.height * 1.5f, 0.0f);
		m_tap_collider.enabled = false;

		// Includes inactive children, and must run before Init, which resets these tweens.
		m_tweens = gameObject.GetComponentsInChildren<UITweener>(true);

		IsPlaying = false;
		Init();
	}

	void Start()
	{
		// Begin also creates the fader when it is missing, because Create calls Begin before Start
		// has run.
		if (m_fader == null) m_fader = gameObject.AddComponent<UIComponentFader>();
	}

	void OnDestroy()
	{
		if(!string.IsNullOrEmpty(tex_path))
		{
			AssetBundleManager.UnloadFile(tex_path);
			tex_path = null;
		}
	}

	void Init()
	{
		charaNameLabel.text = string.Empty;
		charaTexture.mainTexture = null;
		root.gameObject.SetActive(false);
		newIcon.SetActive(false);

		foreach(var tween in m_tweens)
		{
			tween.ResetToBeginning();
		}

		var all_anims = gameObject.GetComponentsInChildren<Animation>(true);
		foreach(var a in all_anims)
		{
			// Rewinds each Animation's clip state to its start so a replay begins from frame zero.
			a [a.clip.name].time = 0.0f;
			a [a.clip.name].normalizedTime = 0.0f;
		}
	}

	public void Load(int hero_id)
	{
		// StartCoroutine cannot run on an inactive object. Here is_loading stays false and the
		// presentation proceeds without a texture.
		if(!this.gameObject.activeSelf)
		{
			return;
		}

		if(!string.IsNullOrEmpty(tex_path))
		{
			AssetBundleManager.UnloadFile(tex_path);
		}

		SetTypeAndColor(hero_id);

		tex_path = HeroUtil.GetTexturePath(hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE);
		StartCoroutine(_Load(tex_path));
	}

	void SetTypeAndColor(int hero_id)
	{
		typeIcon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, HeroUtil.IsAwoken(hero_id), 0);

		var hero = BaseDataManager.GetBaseData().heroList[hero_id];
		// The color suffix is appended to the prefix; for example, GREEN gives "gacha_plate_g".
		// Other colors keep the bare prefix.
		var prefix_str = "gacha_plate";

		switch((ColorTypeDef)hero.color)
		{
		case ColorTypeDef.BLUE: prefix_str += "_b"; break;
		case ColorTypeDef.GREEN: prefix_str += "_g"; break;
		case ColorTypeDef.RED: prefix_str += "_r"; break;
		case ColorTypeDef.WHITE: prefix_str += "_w"; break;
		default: break;
		}
		typeBg.spriteName = prefix_str;

	}

	IEnumerator _Load(string path)
	{
		// When LoadFile returns false, there is no wait and the texture is read at once.
		if(AssetBundleManager.LoadFile(path, false))
		{
			// The coroutine runs synchronously up to its first yield, so is_loading is already
			// true when Begin installs its poll.
			is_loading = true;
			while(!AssetBundleManager.IsDone)
			{
				yield return null;
			}
			is_loading = false;
		}

		var tex = ResourceLoader.Load(path) as Texture;
		charaTexture.mainTexture = tex;
	}

	public void SetSkipButton(GameObject go)
	{
		skipButton = go;
	}

	/// <summary>
	/// 開始
	/// </summary>
	public void Begin(int hero_id, int rare, bool is_new)
	{
        is_legend_hero = HeroUtil.IsLegendByHeroId(hero_id);
        if (!is_legend_hero)
        {
            bg.SetActive(false);
            fireworks.SetActive(false);
            legend_eff.gameObject.SetActive(false);
        }

		if (m_fader == null) m_fader = gameObject.AddComponent<UIComponentFader>();
		// Restores full opacity after the previous End faded the panel out.
		m_fader.SetAlpha(1.0f);

		m_tap_collider.enabled = true;
		IsPlaying = true;
		m_is_new = is_new;

		Init();
		Load(hero_id);

		// Each Update returns here until loading ends, then calls _Begin once and clears
		// m_proc.Func.
		m_proc.FuncExec = ()=>
		{
			if(is_loading)
			{
				return ;
			}
			
			_Begin(hero_id, rare);
			m_proc.Func = null;
		};
	}

	/// <summary>
	/// 終わる
	/// </summary>
	public void End()
	{
		m_fader.StartFade(UIComponentFader.DIRECTION.OUT, 0.2f);
		// The handler removes itself when the fade-out finishes, so repeated End calls do not
		// stack handlers past one fade.
		m_fader.eventFadeEnd += this.m_fader_eventFadeEnd;
	}

	void m_fader_eventFadeEnd (UIComponentFader.DIRECTION obj)
	{
		// Fade-in notifications are ignored.
		if(obj != UIComponentFader.DIRECTION.OUT)
		{
			return ;
		}

		m_fader.eventFadeEnd -= this.m_fader_eventFadeEnd;

        m_tap_collider.enabled = false;

		foreach(var s in m_stars)
		{
			starGrid.RemoveChild(s.transform);
			GameObject.Destroy(s.gameObject);
		}
		m_stars.Clear();

		root.gameObject.SetActive(false);
    
        confetti.SetActive(false);
	}

	/// <summary>
	/// 演出
	/// </summary>
	void _Begin(int hero_id, int rare)
	{
		HeroUtil.PlayHeroVoice(hero_id, HERO_VOICE_ID.NEW_COMMER);

		root.gameObject.SetActive(true);

        // 最大レアリティ制限
        if (is_legend_hero)
        {
            // Only legend heroes are clamped: with a maximum of 5, a rarity of 7 shows 5 stars,
            // and 0 shows 1.
            rare = Mathf.Clamp(rare, 1, (int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_RARITY_LEGEND));
        }


        for (int i = 0; i < rare; i++ )
        {
            GameObject obj = GameObject.Instantiate(starOriginalIcon);
            // 伝説キャラの場合は専用スタアイコンを使います。
            if (is_legend_hero)
            {
                var spr = obj.GetComponent<UISprite>();
                spr.spriteName = "gacha_legend";
            }

            obj.SetActive(true);
            starGrid.AddChild(obj.transform);
            m_stars.Add(obj);
		}

        // Positions are laid out while every star is active; the stars are then hidden so
        // Direction can reveal them one by one.
        starGrid.Reposition();

		foreach(var s in m_stars)
		{
			s.gameObject.SetActive(false);
		}

		charaNameLabel.text = HeroUtil.GetName(hero_id);

		StartCoroutine(Direction());
	}

	IEnumerator Direction()
	{
		foreach(var item in m_tweens)
		{
			item.PlayForward();
		}

		// Timing example: three stars and not new gives 0.8 + 3 × 0.13 + 0.4 = 1.59 seconds before
		// taps are accepted.
		yield return new WaitForSeconds(0.8f);

		if(is_legend_hero)
		{
			SeManager.PlaySE("DRM_14");
			confetti.SetActive(true);
			bg.SetActive(true);
			fireworks.SetActive(true);
			legend_eff.gameObject.SetActive(true);
		}

		if(skipButton != null) skipButton.SetActive(false);

		foreach(var star in m_stars)
		{
			SeManager.PlaySE("BTL_34", 0.5f);
			star.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.13f);
		}

		if(m_is_new)
		{
			yield return new WaitForSeconds(0.2f);
			SeManager.PlaySE("SIM_19");

			newIcon.SetActive(true);
		}

		yield return new WaitForSeconds(0.4f);

		// Clearing this lets OnClick end the presentation.
		IsPlaying = false;
	}

	void OnClick()
	{
		if(m_fader.IsFading)
		{
			return ;
		}

		// Taps are ignored until the texture has loaded and Direction has finished.
		if(IsLoading || IsPlaying)
		{
			return ;
		}

		if(eventEnd != null)
		{
			eventEnd();
		}

		End();
	}

	void Update()
	{
		m_proc.Execute();
	}

	public static HeroGetDirection Create(UIAnchor.Side side)
	{
		var obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/hero_get_direction.prefab", PANEL_TYPE.UI_DRAMA, side);

		if(side == UIAnchor.Side.Right)
		{
			// A right-anchored panel is moved 320 units left.
			obj.transform.localPosition += Vector3.right * -320;
		}
		else if(side == UIAnchor.Side.Left)
		{
		}
		return obj.GetComponent<HeroGetDirection>();
	}

	public static HeroGetDirection Create(int hero_id, int rare, bool is_new, UIAnchor.Side side)
	{
		var cmp = Create(side);

		// Starts the presentation immediately after creation.
		cmp.Begin(hero_id, rare, is_new);

		return cmp;
	}
}
