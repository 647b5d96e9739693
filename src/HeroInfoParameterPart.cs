/*
 * Fills a hero detail panel with level text, type icon, job level, 3D model preview, name, rental
 * badge and parameter block. The data comes either from a user-owned hero record or from loose
 * hero id, rarity and level values. Both Setup overloads push their values through the same Set*
 * methods and then hand them on to m_hero_param. The model preview is rebuilt only when the hero
 * id or crew array changes, or while the preview is fading. m_hero_id and m_crews cache the last
 * built model, and ClearData resets that cache. Clicks on the character texture are forwarded to
 * CharaTexButtonDelegate.
 */
using UnityEngine;
using System;

public class HeroInfoParameterPart : MonoBehaviour {

	[SerializeField] UILabel m_hero_level;
	[SerializeField] UISprite m_hero_type_icon;
	[SerializeField] UILabel m_hero_job_level;
	[SerializeField] HeroParameter m_hero_param;
	[SerializeField] CharacterModelPreviewTexture m_model_tex;
	[SerializeField] UILabel m_hero_name;
	[SerializeField] HeroSellButton m_sell_button;
	[SerializeField] HeroPictureBookButton m_picture_button;
	[SerializeField] UnityEngine.GameObject m_rental;
	[SerializeField] UILabel m_rental_label;

	public HeroSellButton SellButton { get { return m_sell_button; } }
	public HeroPictureBookButton PictureBookButton { get {
			return m_picture_button; } }

	public UIEventListener m_chara_tex_button;
	public bool IsPreviewFading { get {return m_model_tex.IsFading;} }


	public Action CharaTexButtonDelegate;

	public CharacterModelPreviewTexture ModelTex{
	get{
			return m_model_tex;
		}
	}

	/// <summary>
	/// Starts at -1 so the first SetModel call with a different id builds the model; ClearData puts
	/// it back to -1.
	/// </summary>
	int m_hero_id = -1;
	SvUserCrewData [] m_crews;

	void Awake()
	{
		// Hooked up in Awake, so m_chara_tex_button must be assigned in the inspector before the
		// object wakes.
		m_chara_tex_button.onClick = OnClickCharaTexButton;

		if(m_hero_level != null)
		{
			m_hero_level.text = string.Empty;
		}

		if(m_hero_name != null)
		{
			m_hero_name.text = string.Empty;
		}

		// The rental badge stays hidden until SetRentalData decides to show it.
		m_rental.gameObject.SetActive(false);
	}

	public void Setup(SvUserHeroData user_hero_data, bool start_voice = true)
	{
		// The rarity indexes heroRarityList directly; unlike the other overload there is no
		// fallback when no entry is found.
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[user_hero_data.rarity];

		//レベル設定
		SetHeroLevel(user_hero_data.level, rarity_data.levelcap);

		//種別アイコン設定
		SetTypeIcon(user_hero_data.hero_id, HeroUtil.IsAwoken(user_hero_data.hero_id), user_hero_data.job_level);

		//転職レベル設定
		SetJobLevel(user_hero_data.job_level);

		//モデル表示設定
		SetModel(user_hero_data, start_voice);

		//キャラ名の設定
		SetHeroName(user_hero_data.hero_id);

		//レンタルの設定
		SetRentalData(user_hero_data.rental);

		//パラメータ設定
		m_hero_param.Setup(user_hero_data);
	}

	public void Setup(int hero_id, bool is_awaken, int job_level, 
		int level = 1, 
		int rarity = -1, int cannon_skill = -1, int cannon_interval = -1, 
		SvUserCrewData[] crews = null, bool start_voice = true)
	{
		int awake_rarity = 0;
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

		// A negative rarity means the hero's initial rarity. For example, with init_rarity 3,
		// passing -1 gives rarity 3 and awake_rarity 0, while passing 5 gives awake_rarity 2.
		if(rarity < 0)
		{
			rarity = hero_data.init_rarity;
		}

		awake_rarity = rarity - hero_data.init_rarity;

		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];

		//レベル上限
		int level_cap = rarity_data != null ? rarity_data.levelcap : 1;

		//レベル設定
		SetHeroLevel(level, level_cap);

		//種別アイコン設定
		SetTypeIcon(hero_id, is_awaken, job_level);

		//転職レベル設定
		SetJobLevel(job_level);

		//モデル表示設定
		SetModel(hero_id, job_level, crews, rarity, start_voice);

		//キャラ名の設定
		SetHeroName(hero_id);

		// This overload has no rental record, so the badge is always hidden.
		m_rental.gameObject.SetActive(false);

		m_hero_param.Setup(hero_id, level, awake_rarity, job_level, rarity, cannon_skill, cannon_interval);

	}
		
	public void SetHeroName(int hero_id)
	{
		m_hero_name.text = HeroUtil.GetName(hero_id);
	}

	public void SetHeroLevel(int level, int max_level)
	{
		string level_str = string.Empty;

		// The two localized formats both receive level and max_level. For example, level 50 with
		// cap 50 picks the max text, and level 30 with cap 50 picks the per-max text.
		if(level >= max_level)
		{
			level_str = Localization.Get("HERO_INFO_LEVEL_MAX");
		}
		else
		{
			level_str = Localization.Get("HERO_INFO_LEVEL_PER_MAX");
		}

		m_hero_level.text = string.Format(level_str, level, max_level);
	}

	public void SetTypeIcon(int hero_id, bool is_awoken, int job_level)
	{
		m_hero_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, is_awoken, job_level);
	}

	public void SetJobLevel(int job_level)
	{
		m_hero_job_level.text = HeroUtil.GetHeroJobLevelStr(job_level);
	}

	public void SetModel(SvUserHeroData user_hero_data, bool start_voice = true)
	{
		// Crews are looked up in UserDataManager.Soldiers by user_hero_id, not by hero_id.
		SetModel(user_hero_data.hero_id, user_hero_data.job_level, UserDataManager.Soldiers[user_hero_data.user_hero_id].crew_list, user_hero_data.rarity, start_voice);
	}

	public void SetModel(int hero_id, int job_level, SvUserCrewData[] crews, int rarity, bool start_voice = true)
	{
		// m_crews != crews compares array references, so a new array with the same contents still
		// rebuilds the model.
		if(m_model_tex.IsFading || m_hero_id != hero_id || m_crews != crews)
		{
			m_model_tex.CreateHero(hero_id, job_level, crews, rarity, start_voice);

			m_hero_id = hero_id;

			m_crews = crews;
		}
	}

	void SetRentalData(SvUserRentalData rental)
	{
		bool is_rental = false;
		string rental_text = string.Empty;

		if(HeroUtil.IsRental(rental))
		{
			// レンタル状態
			is_rental = true;

			rental_text = HeroUtil.GetRentedText(rental);
		}

		m_rental.gameObject.SetActive(is_rental);

		m_rental_label.text = rental_text;
	}

	public void DestroyModelPreview()
	{
		m_model_tex.Destroy();
	}

	void OnClickCharaTexButton(GameObject go)
	{
		if(CharaTexButtonDelegate != null)
		{
			CharaTexButtonDelegate();
		}
	}

	public void ClearData()
	{
		m_hero_id = -1;
		m_crews = null;
	}

}
