/*
 * Rotates the banners given by BaseDataManager in a single frame-driven state machine. m_proc.Func
 * holds the current step, and Update runs it every frame. GetBanner checks the banner's time
 * window and texture cache. WaitBanner downloads the PNG. SetBanner plays the transition on the
 * temp texture, and WaitAnimation copies it to the main texture. WaitTimer counts the display
 * time, then moves to the next index. Downloaded textures are cached per index and destroyed in
 * OnDestroy.
 */
using UnityEngine;

/// <summary>
/// ローテーションするためのバナー管理クラス
/// </summary>
public class RotationBanner : MonoBehaviour
{

	[SerializeField]
	protected UITexture m_texture;

	[SerializeField]
	protected UITexture m_texture_tmp;

	[SerializeField]
	protected GameObject m_tmp_object;

	[SerializeField]
	protected Animation m_animation;

	[SerializeField]
	protected UIEventListener m_event;

	[SerializeField]
	protected BoxCollider m_collider;

	private SvRotationBanner[] m_banner_list;

	private Procedure m_proc = new Procedure();
	private float m_timer;
	private int m_index;

	private WWW m_www;

	private bool m_pause;
	private Texture2D[] m_textures;

	private static System.Action cno;

	private void Start()
	{
		m_banner_list = BaseDataManager.GetRotationBanner(1).ToArray();

		if (m_banner_list == null
			|| m_banner_list.Length == 0)
		{
			// With no banners the object is deactivated, so Update never runs and nothing rotates.
			gameObject.SetActive(false);
			return;
		}

		SimBannerList.SortBannerCell(m_banner_list);

		m_textures = new Texture2D[m_banner_list.Length];

		m_tmp_object.SetActive(false);
		m_event.onPress = OnPressBanner;
		m_event.onClick = OnClickBanner;

		m_proc.Func = GetBanner;
	}

	private void Update()
	{
		m_proc.Execute();
	}

	private void OnDestroy()
	{
		if (m_textures != null)
		{
			foreach (var elem in m_textures)
			{
				if (elem != null)
				{
					GameObject.Destroy(elem);
				}
			}
		}
	}

	private void GetBanner()
	{
		// A time of 0 means no bound. An out-of-window banner loads m_timer with its own timer, so
		// the next WaitTimer frame goes past it: timer 5 gives 5 plus deltaTime, which is more
		// than 5, so the index moves on.
		if ((m_banner_list[m_index].start_time != 0
			&& TimeUtil.Now < TimeUtil.GetDateTime(m_banner_list[m_index].start_time))
			|| (m_banner_list[m_index].end_time != 0
				&& TimeUtil.GetDateTime(m_banner_list[m_index].end_time) < TimeUtil.Now))
		{
			m_timer = (float)m_banner_list[m_index].timer;
			m_proc.Func = WaitTimer;
		}
		else
		{
			// While the collider is off, clicks can't reach OnClickBanner, which reads m_index;
			// the index already points to the incoming banner. WaitAnimation turns it back on.
			m_collider.enabled = false;

			if (m_textures[m_index] == null)
			{
				m_www = new WWW(NetworkContext.bannerAssetURL + m_banner_list[m_index].banner_file_name + ".png");
				m_proc.Func = WaitBanner;
			}
			else
			{
				m_proc.Func = SetBanner;
			}
		}
	}

	private void WaitBanner()
	{
		if (m_www.isDone)
		{
			if (m_www.error == null)
			{
				m_textures[m_index] = m_www.textureNonReadable;
				m_www.Dispose();
				m_proc.Func = SetBanner;

			}
			else
			{
				// On a download error the transition still plays with the empty texture slot, so
				// rotation goes on; the slot stays null, and the next pass over this index
				// downloads it again.
				SetBanner();
				m_timer = 0f;
			}
		}
	}

	private void SetBanner()
	{
		m_texture_tmp.mainTexture = m_textures[m_index];
		m_tmp_object.SetActive(true);
		// Rewinds the clip so each change plays the animation from its start.
		m_animation[m_animation.clip.name].time = 0f;
		m_animation.Play();
		m_proc.Func = WaitAnimation;
	}

	private void WaitAnimation()
	{
		if (!m_animation.isPlaying)
		{
			m_texture.mainTexture = m_texture_tmp.mainTexture;
			m_tmp_object.SetActive(false);
			m_timer = 0f;
			m_collider.enabled = true;
			m_proc.Func = WaitTimer;
		}
	}

	private void WaitTimer()
	{
		// Pressing pauses only this countdown; downloads and animations already running still
		// finish.
		if (m_pause)
		{
			return;
		}

		m_timer += Time.deltaTime;
		if (m_timer > m_banner_list[m_index].timer)
		{
			m_index++;
			// Wraps to index 0 after the last banner, so the rotation loops forever.
			m_index %= m_banner_list.Length;
			m_proc.Func = GetBanner;
		}
	}

	private void OnPressBanner(GameObject go, bool b)
	{
		m_pause = b;
	}

	private void OnClickBanner(GameObject go)
	{
		// Mode 0 opens a web page and mode 1 opens campaign info; any other mode makes the click
		// do nothing.
		if (m_banner_list[m_index].mode == 0)
		{
			InfoWindow.Open(null, NetworkContext.bannerWebURL + m_banner_list[m_index].action_url, false, false);
		}
		else if (m_banner_list[m_index].mode == 1)
		{
			var _id = m_banner_list[m_index].extra_id;
			var data = ParadeUtil.GetCampaignData(_id);
			ParadeInfoWindow.Open(() => { }, data);
		}
	}
}
