/*
 * Provides a full-screen frame that hosts window content under m_bg_root. Its header shows
 * stamina, gold, food and gem counts, plus optional guild points. Update calls SetStatus every
 * frame, and SetStatus rewrites a label only when the current data differs from its cached value.
 * Opening and closing play the fader in and out. The close button plays a cancel sound and
 * forwards to an assignable delegate. An optional background texture is loaded from an asset
 * bundle by a coroutine, and that bundle is unloaded when the object is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

public class FullWindow : MonoBehaviour
{
	[Serializable]
	public class BackButtonSystem
	{
		public GameObject backButtonRoot;

		public UIEventListener backButton;

		public GameObject deactivateGo;

		public void Apply(UIEventListener.VoidDelegate backButtonCallback = null)
		{
			// Assigns rather than adds, so any earlier handler is replaced, and a null callback
			// clears it.
			backButton.onClick = backButtonCallback;
			if (!backButtonRoot.activeSelf)
			{
				backButtonRoot.SetActive(true);
			}
			if (deactivateGo.gameObject.activeSelf)
			{
				deactivateGo.gameObject.SetActive(false);
			}
		}
	}

	[SerializeField]
	public Transform m_bg_root;

	[SerializeField]
	public UIEventListener m_close_button;

	[SerializeField]
	private UILabel m_stamina_label;

	[SerializeField]
	private UILabel m_gold_label;

	[SerializeField]
	private UILabel m_food_label;

	[SerializeField]
	private UILabel m_gem_label;

	[SerializeField]
	public UISprite m_bg;

	[SerializeField]
	private UITexture m_bg_texture;

	[SerializeField]
	private GameObject m_guild_point_root;

	[SerializeField]
	private UILabel m_common_gp_label;

	[SerializeField]
	private UILabel m_personal_gp_label;

	[SerializeField]
	private UIEventListener m_noah_banner;

	[SerializeField]
	public BackButtonSystem m_backbutton;

	[SerializeField]
	public UIHintButton m_hint_button;

	public UIComponentFader m_fader;

	private Action<GameObject> m_CloseButtonDelegate;

	/// <summary>
	/// The cached values start at -1, so the first SetStatus writes each label unless the source
	/// value is itself -1.
	/// </summary>
	private int m_crnt_gold = -1;

	private int m_crnt_food = -1;

	private int m_crnt_gem = -1;

	private int m_crnt_stamina = -1;

	private long m_crnt_gp = -1L;

	private long m_crnt_mgp = -1L;

	/// <summary>
	/// Holds the last requested texture path so OnDestroy can unload it. It stays null if no
	/// texture was ever requested.
	/// </summary>
	private string m_bg_texture_path;

	public Action<GameObject> CloseButtonDelegate
	{
		get
		{
			return m_CloseButtonDelegate;
		}
		set
		{
			m_CloseButtonDelegate = value;
		}
	}

	public bool BgVisible
	{
		get
		{
			return m_bg.enabled;
		}
		set
		{
			m_bg.enabled = value;
		}
	}

	public static FullWindow Create()
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab";
		UnityEngine.Object original = ResourceLoader.Load(path);
		GameObject window_object = (GameObject)UnityEngine.Object.Instantiate(original);
		return window_object.GetComponent<FullWindow>();
	}

	private void Awake()
	{
		// Registered in Awake, so the button responds before CloseButtonDelegate is assigned;
		// until then it only plays the cancel sound.
		m_close_button.onClick += (UIEventListener.VoidDelegate)OnClickCloseButton;
		m_fader = GetComponent<UIComponentFader>();
		m_noah_banner.gameObject.SetActive(false);
		// Init hides the guild point block. SetGuildPoint is what shows it again.
		Init();
	}

	private void Update()
	{
		SetStatus();
	}

	public virtual void Init()
	{
		if (m_guild_point_root != null)
		{
			m_guild_point_root.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		m_CloseButtonDelegate = null;
		if (!string.IsNullOrEmpty(m_bg_texture_path))
		{
			AssetBundleManager.UnloadFile(m_bg_texture_path);
		}
	}

	public void SetStatus()
	{
		// Each label is skipped when its reference is null, so a frame without a given counter
		// still refreshes the others.
		if (m_stamina_label != null && UserDataManager.Param.stamina != m_crnt_stamina)
		{
			m_crnt_stamina = UserDataManager.Param.stamina;
			m_stamina_label.text = m_crnt_stamina.ToString();
		}
		if (m_gold_label != null && UserDataManager.Param.gold != m_crnt_gold)
		{
			m_crnt_gold = UserDataManager.Param.gold;
			m_gold_label.text = SimFunc.GetResourcesStr(m_crnt_gold);
		}
		if (m_food_label != null && UserDataManager.Param.food != m_crnt_food)
		{
			m_crnt_food = UserDataManager.Param.food;
			m_food_label.text = SimFunc.GetResourcesStr(m_crnt_food);
		}
		if (m_gem_label != null && UserDataManager.Cp.cp_total != m_crnt_gem)
		{
			m_crnt_gem = UserDataManager.Cp.cp_total;
			m_gem_label.text = SimFunc.GetResourcesStr(m_crnt_gem);
		}
		// Guild point labels refresh only while the block has been shown through SetGuildPoint and
		// guild data exists; otherwise the method returns here.
		if (!(m_guild_point_root != null) || !m_guild_point_root.activeSelf || Guild.GuildData == null)
		{
			return;
		}
		if (Guild.GuildData.guild_header.guild_point != m_crnt_gp)
		{
			m_crnt_gp = Guild.GuildData.guild_header.guild_point;
			m_common_gp_label.text = SimFunc.GetResourcesStr(m_crnt_gp);
		}
		// The personal count also needs the player's member data, while the shared guild count
		// above does not.
		if (Guild.MyGuildMemberData != null && Guild.MyGuildMemberData.guild_point != m_crnt_mgp)
		{
			m_crnt_mgp = Guild.MyGuildMemberData.guild_point;
			m_personal_gp_label.text = SimFunc.GetResourcesStr(m_crnt_mgp);
		}
	}

	public void SetGuildPoint()
	{
		if (m_guild_point_root != null)
		{
			m_guild_point_root.SetActive(true);
		}
	}

	public void SetBgTexture(string tex_name)
	{
		StartCoroutine(LoadAndSetBgTexture(tex_name));
	}

	private IEnumerator LoadAndSetBgTexture(string tex_name)
	{
		m_bg_texture.gameObject.SetActive(true);
		string path = "Assets/Download/Textures/Drama/Bg/" + tex_name;
		m_bg_texture_path = path;
		// The bundle load enumerator is stepped by hand, yielding one frame per step, rather than
		// being yielded as a nested coroutine.
		IEnumerator itr = AssetBundleManager.WaitForLoad(path, false);
		while (itr.MoveNext())
		{
			yield return null;
		}
		// The texture is loaded only after both the bundle and the data tables have finished
		// loading.
		while (DataTableManager.IsLoading())
		{
			yield return null;
		}
		Texture2D main_texture = (Texture2D)ResourceLoader.Load(path);
		m_bg_texture.mainTexture = main_texture;
		// Once the texture is set, hiding the sprite background leaves only the texture visible.
		BgVisible = false;
	}

	public void PlayAnim(bool forward)
	{
		if (forward)
		{
			m_fader.StartFade(UIComponentFader.DIRECTION.IN);
		}
		else
		{
			m_fader.StartFade(UIComponentFader.DIRECTION.OUT);
		}
	}

	public void OpenFullWindow()
	{
		PlayAnim(true);
		// Refreshes the header right away instead of waiting for the next Update.
		SetStatus();
	}

	public void CloseFullWindow()
	{
		PlayAnim(false);
	}

	private void OnClickCloseButton(GameObject go)
	{
		SeManager.PlayCancel();
		if (m_CloseButtonDelegate != null)
		{
			m_CloseButtonDelegate(go);
		}
	}

	public void HideHeaderParams()
	{
		m_stamina_label.parent.gameObject.SetActive(false);
		m_gold_label.parent.gameObject.SetActive(false);
		m_food_label.parent.gameObject.SetActive(false);
		m_gem_label.parent.gameObject.SetActive(false);
		m_guild_point_root.SetActive(false);
	}
}
