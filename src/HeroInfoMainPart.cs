/*
 * Fills the top-left hero panel with the name, rarity stars, caption marquee and hero picture, and
 * holds the lock toggle that HeroInfoContent uses. Setup sets all four from a hero ID, a rarity
 * and a job level. PlayCharaTexTween shows or hides the whole panel with a tween.
 */
using UnityEngine;

/// <summary>
/// ステータス情報上部（名前、星）
/// </summary>
public class HeroInfoMainPart : MonoBehaviour
{
	private const string RarityIcon = "icon_rarity";
	private const string RarityIconJobChange = "icon_rarity_jc";
	private const string RarityIconLegend = "icon_rarity_legend";
	private const string RarityIconLegendJC = "icon_rarity_legend_jc";
	
	[SerializeField] private UILabel m_hero_name;		// 名前
	[SerializeField] private UISprite m_hero_rarity;	// レアリティ
	[SerializeField] private UIMarqee m_marqee;			// マルキー
	[SerializeField] private UITweener m_chara_tex_tween;
	[SerializeField] private UIToggle m_lock_button;
	[SerializeField] private HeroInfoHeroTexture m_hero_texture;
	
	private int m_init_rarity_width;
	bool m_texture_is_awoken;
	
	private int m_hero_id;

	public UIToggle LockButton
	{
		get {return m_lock_button;}
	}
	
	void Awake()
	{
		if (m_hero_rarity != null)
		{
			// The width of a single star, saved before any SetRarity call changes it.
			m_init_rarity_width = m_hero_rarity.width;
		}
	}
	
	// セッティング
	public void Setup(int hero_id, int rarity, int job_level, bool button_active)
	{
		m_hero_id = hero_id;

		SetName(hero_id);
		SetRarity(rarity, job_level);
		SetMarqee(hero_id);
		m_hero_texture.Setup(hero_id);
	}

	// 名前設定
	public void SetName(int hero_id)
	{
		m_hero_name.text = HeroUtil.GetNickname(hero_id) + "\n" + HeroUtil.GetName(hero_id);
	}

	// レア設定
	public void SetRarity(int rarity, int job_level)
	{
		// Legend rarity and job change together choose one of four sprites. For example, legend
		// with job change gives the legend_jc icon, and neither gives the plain icon.
		if (HeroUtil.IsLegend(rarity))
		{
			if (HeroUtil.IsJobChanged(job_level))
			{
				m_hero_rarity.spriteName = RarityIconLegendJC;
			}
			else
			{
				m_hero_rarity.spriteName = RarityIconLegend;
			}
		}
		else if (HeroUtil.IsJobChanged(job_level))
		{
			m_hero_rarity.spriteName = RarityIconJobChange;
		}
		else
		{
			m_hero_rarity.spriteName = RarityIcon;
		}

		int count = HeroUtil.RarityStarCount(rarity);
		// Example: a saved width of 30 and a star count of 4 make the sprite 120 wide.
		m_hero_rarity.width = m_init_rarity_width * count;
	}

	
	public void SetMarqee(int hero_id)
	{
		m_marqee.SetText(HeroUtil.GetCaption(hero_id));
	}

	
	public void SetMarqee(string text)
	{
		m_marqee.SetText(text);
	}


	/// <summary>
	/// 絵のアニメーション
	/// </summary>
	public void PlayCharaTexTween()
	{
		//キャラの絵がオンだったらオフ
		if (this.gameObject.activeSelf)
		{
			m_chara_tex_tween.SetOnFinished(CloseCharaTex);
			// Playing in reverse closes the picture, and CloseCharaTex deactivates the panel when
			// the tween ends.
			m_chara_tex_tween.PlayReverse();
		}
		//キャラの絵がオフならオンにしてアニメーション
		else
		{
			// The panel is activated before the forward tween plays, so it is visible while it
			// animates in.
			this.gameObject.SetActive(true);
			m_chara_tex_tween.SetOnFinished(OpenCharaTex);
			m_chara_tex_tween.PlayForward();
		}
	}


	private void OpenCharaTex(){}


	private void CloseCharaTex()
	{
		this.gameObject.SetActive(false);
	}
}
