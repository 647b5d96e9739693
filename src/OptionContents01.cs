/*
 * Fills the options page with the player name, rank, experience toward the next rank, paid and
 * free CP, transfer id, build revision and leader hero icon, and wires up its buttons. The
 * download button hides this page while the download scene runs additively. The Google button
 * toggles sign-in, and the achievements button is visible only while signed in. A completed rename
 * sets IsChanagedUserName.
 */
using UnityEngine;

public class OptionContents01 : MonoBehaviour
{
	[SerializeField] private UILabel m_player_name;
	[SerializeField] private UILabel m_player_rank;
	[SerializeField] private UILabel m_next_rank;
	[SerializeField] private UILabel m_hero_name;
	[SerializeField] private UILabel m_cp_charge;
	[SerializeField] private UILabel m_cp_free;
	[SerializeField] private GameObject m_hero_icon_grid;
	[SerializeField] private UILabel m_transfer_id;
	[SerializeField] private UILabel m_revision;
	[SerializeField] private UIEventListener m_picturebook_button;
	[SerializeField] private UIEventListener m_download_button;
	[SerializeField] private UIEventListener m_username_button;
	[SerializeField] private UIEventListener m_google_plus_button;
	[SerializeField] private UIEventListener m_google_achievement;
	private static System.Action dgw = null;

	public bool IsChanagedUserName { get; private set; }

	public void Awake()
	{
		SetText();
		m_picturebook_button.onClick = OnClickPicutreBook;
		m_download_button.onClick = OnClickDownload;
		m_username_button.onClick = OnClickUserName;
		m_google_plus_button.onClick = OnClickGooglePlus;
		if(GooglePlayGameServiceUtil.IsSignIn())
		{
			m_google_achievement.onClick = OnClickGoogleAchievement;
		}
		else
		{
			m_google_achievement.gameObject.SetActive(false);
		}

		IsChanagedUserName = false;
	}

    public void OnDestroy()
    {
		DownloadEnd();
    }

    public void OnDisable() 
	{
		DownloadEnd();
	}
	
	void Update () 
	{
		// A sign-out made elsewhere is caught each frame by hiding the achievements button; only
		// the sign-in callback in OnClickGooglePlus shows it again.
		if(!GooglePlayGameServiceUtil.IsSignIn())
		{
			m_google_achievement.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 渡されたデプスを設定します。
	/// </summary>
	/// <param name="depth"></param>
	public void SetPanelDepth(int depth)
	{
		var panel = m_hero_icon_grid.GetComponent<UIPanel>();
		// If the grid has no UIPanel, the depth is left unchanged.
		if( panel )
		{
			panel.depth = depth;
		}
	}


	private void SetText()
	{
		m_player_name.text = UserDataManager.Param.name;
		m_player_rank.text = UserDataManager.Param.level.ToString();
		m_next_rank.text = Localization.Get("OPTION_NEXT_RANK");
		// The localized text uses {0} for current experience and {1} for the experience needed for
		// the next level, filled in by plain string replacement.
		m_next_rank.text = m_next_rank.text.Replace("{0}", UserDataManager.Param.exp.ToString());
		m_next_rank.text = m_next_rank.text.Replace("{1}", GetNextLevelExp().ToString());
		m_cp_charge.text = SimFunc.GetResourcesStr(UserDataManager.Cp.cp_buy);
		m_cp_free.text = SimFunc.GetResourcesStr(UserDataManager.Cp.cp_free);
		// The transfer id is read from the "account_id" player preference, and GetString gives an
		// empty string when that key is absent.
		m_transfer_id.text = string.Format(Localization.Get("OPTION_TRANSFER_ID"), PlayerPrefs.GetString("account_id"));
		m_revision.text = "ver.3.4.0 rev." + BuildTime.BUILD_REVISION;

		//ヒーロー
		SetHeroIcon();
	}

	private int GetNextLevelExp()
	{
		// Uses the next level's req_exp, falls back to the current level's when the next level has
		// no data, and returns 0 when neither exists. At level 10 it reads level 11 first, then
		// level 10.
		var next_level = UserDataManager.Param.level + 1;
		var svuserlevel = BaseDataManager.GetSvUserLevelData(next_level);
		var prev_svuserlevel = BaseDataManager.GetSvUserLevelData(UserDataManager.Param.level);
		if (svuserlevel != null)
		{
			return svuserlevel.req_exp;
		}
		else if(prev_svuserlevel != null)
		{
			return prev_svuserlevel.req_exp;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// マザーシップのプレイヤーHeroのユーザデータを取得します。
	/// </summary>
	/// <returns>The mother ship user hero data.</returns>
	private SvUserHeroData GetMotherShipUserHeroData()
	{
		// Returns the first soldier's hero on the first MOTHER-type ship that has a soldier list;
		// ships with no table data are skipped, and null means no ship matched.
		foreach (var value in UserDataManager.Ships.Values)
		{
			ClShipData csdata = DataTableManager.GetData<ClShipData>(value.ship_id);
			if (csdata == null)
			{
				continue;
			}
			if( csdata.ship_type == BTL_SHIP_TYPE.MOTHER)
			{
				if (value.soldiers == null)
				{
					continue;
				}

				return value.soldiers[0].hero;
			}
		}

		return null;
	}

	/// <summary>
	/// ヒーローアイコンの設定.
	/// </summary>
	private void SetHeroIcon()
	{
		var svuhd = HeroUtil.GetLeaderHeroData();
		if( svuhd == null )
		{
			//リーダー無しの時何も表示しない。
			return;
		}
		//ヒーローアイコン作成
		var heroIcon = HeroIcon.Create();
		heroIcon.SetHero(svuhd, HeroUtil.IsAwoken(svuhd.hero_id), HeroUtil.GetEventEffectValue_ItemDrop(svuhd.hero_id, false), HeroUtil.GetEventEffectValue_Exp(svuhd.hero_id, false), 0f, false);
		// The icon is parented under the grid with unit scale and zero offset, so it sits at the
		// grid origin.
		heroIcon.gameObject.transform.parent = m_hero_icon_grid.gameObject.transform;
		heroIcon.gameObject.transform.localScale = Vector3.one;
		heroIcon.gameObject.transform.localPosition = Vector3.zero;
		m_hero_name.text = HeroUtil.GetName(svuhd.hero_id);
	}
	
	private void OnClickPicutreBook(GameObject go)
	{
		UIManager.BeginGroup("picture_book");
		var instance = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/picture_book.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		UIManager.EndGroup();
		
		var pictureBook = instance.GetComponent<PictureBookWebView>();
		// The picture book's UI group is cleared only when its eventClose fires.
		pictureBook.eventClose = () =>
		{
			UIManager.ClearGroup("picture_book");
		};
	}

	private void OnClickDownload(GameObject go)
	{
		// This page is hidden while the download UI is shown under its parent, and the completion
		// delegate shows it again.
		this.gameObject.SetActive(false);
		UIManager.BeginGroup("download_ui");
		UIManager.Create("Assets/Resources/Prefabs/Interfaces/Option/option_download.prefab", this.transform.parent);
		UIManager.EndGroup();

		var download = SceneManager.LoadAdditive("download");
		var main = download.GetComponent<DownloadMain>();
		main.m_call_from_option = true;
		main.m_complete_delegate = () =>
		{
			DownloadEnd();
			this.gameObject.SetActive(true);
		};
	}

	private void DownloadEnd()
	{
		// Called on completion, on disable and on destroy, so it can run more than once; each call
		// aborts the download, clears the UI group and removes the download scene.
		AssetBundleDownload.Instance.Abort();
		UIManager.ClearGroup("download_ui");
		SceneManager.RemoveScene("download");
	}

	private void OnClickGooglePlus(GameObject go)
	{
		if(!GooglePlayGameServiceUtil.IsSignIn())
		{
			// The achievements button is shown and wired only when sign-in calls back.
			GooglePlayGameServiceUtil.SignIn(() =>
			{
				m_google_achievement.gameObject.SetActive(true);
				m_google_achievement.onClick = OnClickGoogleAchievement;
			});
		}
		else
		{
			GooglePlayGameServiceUtil.SignOut();
			m_google_achievement.gameObject.SetActive(false);
		}
	}

	private void OnClickGoogleAchievement(GameObject go)
	{
		GooglePlayGameServiceUtil.ShowAchievements();
	}

	private void OnClickUserName(GameObject go)
	{
		UserNameInputWindow window = UserNameInputWindow.CreateAndOpen();
		// When the name window finishes, this label and the shared player panel are refreshed from
		// stored user data, and the change is recorded.
		window.eventFinished += () =>
		{
			m_player_name.text = UserDataManager.Param.name;
			UIPlayerParameter.Instance.SetName();
			IsChanagedUserName = true;
		};
	}
}
