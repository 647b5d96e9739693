/*
 * Shows a slide-open list of time-limited banners whose images download in the background. Awake
 * keeps only banners inside their time window, sorts them by priority and builds one BannerCell
 * per banner, which starts that banner's image download. Update then ticks every cell and the
 * panel's own pending step each frame. Opening plays the panel animation forward, waits for it to
 * end, then creates any missing cells under the grid and shows those still in their window.
 * Closing plays the animation backward and hides the grid when it ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// バナーの一覧表示管理.
/// </summary>
public class SimBannerList : MonoBehaviour
{
	public enum BANNER_MODE {
		NORMAL	= 0,
		CROPRO	= 1,
	}

	[SerializeField] UIEventListener m_arrow_button	= null;
	[SerializeField] UIScrollView m_scroll			= null;
	[SerializeField] UIGrid m_grid					= null;
	[SerializeField] GameObject m_prefab			= null;

	private Procedure m_proc = new Procedure();
	private SvRotationBanner[] m_banner_list;
	private Texture2D[] m_textures;
	/// <summary>
	/// One entry per banner that passed the time check in Awake, in ascending priority order.
	/// </summary>
	private BannerCell[] m_cells;
	/// <summary>
	/// Pairs one banner with its downloaded texture and, once Set is called, its on-screen cell;
	/// its Procedure runs WaitBanner until the download finishes, then SetBanner until a texture
	/// target exists.
	/// </summary>
	public class BannerCell
	{
		public SimBannerListCell m_cell;
		public UITexture m_tex;
		public SvRotationBanner m_banner;
		private Texture2D m_texture_2d;
		private WWW m_www;
		
		private Procedure m_proc = new Procedure();
		
		public BannerCell(SvRotationBanner banner)
		{
			m_banner = banner;
			// The download starts at construction, so it runs during Awake even if the list is
			// never opened.
			m_www = new WWW(NetworkContext.bannerAssetURL + m_banner.banner_file_name + ".png");
			m_proc.Func = WaitBanner;
		}
		public void Exec()
		{
			m_proc.Execute();
		}
		private void WaitBanner()
		{
			if(m_www.isDone)
			{
				if(m_www.error == null)
				{
					m_texture_2d = m_www.textureNonReadable;
					m_www.Dispose();
					m_proc.Func = SetBanner;
				}
				else
				{
					// On error the texture stays null and the request is not disposed, so this
					// branch repeats each frame until a cell is attached, which then gets a null
					// texture.
					SetBanner();
				}
			}
		}
		private void SetBanner()
		{
			// This check also holds the step pending until SetList attaches a cell, so a finished
			// texture is applied on first open.
			if( m_tex == null )
			{
				// インスタンス破壊タイミングにあると,ここで落ち得る
				return;
			}

			m_tex.mainTexture = m_texture_2d as Texture;
			m_proc.Func = null;
		}
		public void Set(SimBannerListCell cell)
		{
			m_cell = cell;
			m_tex = cell.m_texture;
			cell.m_button.onClick = OnClickCell;
		}

		private void OnClickCell(GameObject go)
		{
			// Modes other than NORMAL and CROPRO do nothing on click.
			if( m_banner.mode == (int)BANNER_MODE.NORMAL )
			{
				InfoWindow.Open(null, NetworkContext.bannerWebURL + m_banner.action_url, false, false);
			}
			else if( m_banner.mode == (int)BANNER_MODE.CROPRO )
			{
				int campaignId = m_banner.extra_id;
				SvCroProCampaign campaignData = ParadeUtil.GetCampaignData( campaignId );

				ParadeInfoWindow.Open(()=>{}, campaignData);
			}
		}
	}

	private bool is_open = false;

	/// <summary>
	/// Assigned in Awake, so the most recently awakened list is the one returned.
	/// </summary>
	private static SimBannerList instance = null;
	public static SimBannerList Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
		
		m_arrow_button.onClick = OnClickArrowButton;
		m_arrow_button.onDrag = OnDragArrowButton;

		m_banner_list = BaseDataManager.GetRotationBanner(GameDef.BANNER_DISPLAY_GROUP_SIM_MAIN).ToArray();
		List<SvRotationBanner> list = new List<SvRotationBanner>();
		foreach(SvRotationBanner banner in m_banner_list)
		{
			if(CheckTime(banner))
			{
				list.Add (banner);
			}
		}

		int list_count = list.Count;
		m_cells = new BannerCell[list_count];
		SvRotationBanner[] sorted_list = list.ToArray();
		SortBannerCell( sorted_list );
		for(int i = 0; i < list_count; i++)
		{
			m_cells[i] = new BannerCell(sorted_list[i]);
		}
	}

	/// <summary>
	/// Sorts in place by ascending priority and swaps only on a strictly positive difference, so
	/// equal priorities keep their order; an empty array ends after one pass. Example [1,2,5,3]:
	/// the first pass swaps 5 and 3, the second finds no swap and stops.
	/// </summary>
	public static void SortBannerCell( SvRotationBanner[] list )
	{
		SvRotationBanner banner;
		int start_index = 0;
		int end_index = list.Length - 1;
		bool flg = true;

		while(flg)
		{
			flg = false;
			for(int si = start_index; si < end_index; si++)
			{
				if(list[si].priority - list[si+1].priority > 0)
				{
					banner = list[si];
					list[si] = list[si+1];
					list[si+1] = banner;
					flg = true;
				}
				else if(!flg) 
				{	// 1度も入れ替えが起こらなかった場合
					// While a pass has not swapped yet, the next pass starts one before this
					// point, skipping the prefix already in order.
					start_index = si == 0 ? 0 : si - 1;
				}


			}
		}
	}
	
	private void Update()
	{
		foreach(BannerCell banner_cell in m_cells)
		{
			banner_cell.Exec();
		}

		// Holds WaitOpen or WaitClose while an animation runs, and null otherwise.
		m_proc.Execute();
	}
	
	private void OnClickArrowButton(GameObject go)
	{
		// Taps are ignored while the open or close animation is still playing.
		if(this.GetComponent<Animation>().isPlaying)
		{
			return;
		}
		if(this.is_open)
		{
			Close ();
		}
		else
		{
			Open();
		}
	}
	private void OnDragArrowButton(GameObject go, Vector2 delta)
	{
		if(this.GetComponent<Animation>().isPlaying)
		{
			return;
		}
		// A drag with a y delta above 10 closes an open panel, and one below -10 opens a closed
		// panel.
		if(delta.y > 10 && this.is_open)
		{
			Close ();
		}
		if(delta.y < -10 && !this.is_open)
		{
			Open ();
		}
	}
	private void OnClickClose(GameObject go)
	{
		if(this.GetComponent<Animation>().isPlaying)
		{
			return;
		}
		Close ();
	}
	// 開く
	private void Open()
	{
		if(MultiButtonManager.Instance != null)
		{	// ボタンの同時起動対策
			MultiButtonManager.Instance.CloseAll ();
		}

		// フラグ更新
		this.is_open = true;
		// アニメーション
		PlayAnim(true);
		// リストを設定するまで待機
		m_proc.Func = WaitOpen;

		// UIイベントを反応させるとき、UIイベントを監視するオブジェクトを、設定してあげないと、上や、下にあるオブジェクトが反応してしまう。先頭になるように設定
		UICamera.fallThrough = gameObject;
	}
	private void WaitOpen()
	{
		if(this.GetComponent<Animation>().isPlaying)
		{	// 開くのを待つ
			return;
		}
		// Cells are created only after the opening animation has finished.
		m_proc.Func = null;
		SetList();
	}
	private void Close()
	{
		// 下に戻しておく
		m_scroll.ResetPosition();
		// アニメーション
		PlayAnim(false);
		// 閉じるアニメーションまで待機
		m_proc.Func = WaitClose;

		// Hands fall-through UI events back to the main camera when the main scene object exists.
		if( SimMain.GetSimMain() != null )
			UICamera.fallThrough = SimMain.GetSimMain().GetCamera.gameObject;
	}
	private void OnClick()
	{
		Close();
	}
	private void WaitClose()
	{
		if(this.GetComponent<Animation>().isPlaying)
		{
			return;
		}
		// is_open turns false only once the closing animation ends.
		m_proc.Func = null;
		// フラグ更新
		this.is_open = false;
		// リスト削除
		m_grid.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Uses the component's default clip for both directions: from time 0 at speed 1 to open, or
	/// from its end at speed -1 to close.
	/// </summary>
	private void PlayAnim(bool forward)
	{
		string clip = this.GetComponent<Animation>().clip.name;
		if(forward)
		{
			this.GetComponent<Animation>()[clip].time = 0;
			this.GetComponent<Animation>()[clip].speed = 1;
		}
		else
		{
			this.GetComponent<Animation>()[clip].time = this.GetComponent<Animation>()[clip].length;
			this.GetComponent<Animation>()[clip].speed = -1;
		}
		this.GetComponent<Animation>().Play (clip);
	}
	private void SetList()
	{
		m_grid.gameObject.SetActive (true);
		for(int i = 0; i < m_cells.Length; i++)
		{
			// セル作成
			if(m_cells[i].m_cell == null)
			{
				// Each cell is instantiated only on the first open and reused afterwards; Set
				// hooks up the texture target and the click handler.
				GameObject go = SceneManager.Instantiate(m_prefab) as GameObject;
				SimBannerListCell _cell = go.GetComponent<SimBannerListCell>();
				m_cells[i].Set (_cell);
				go.transform.parent = m_grid.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
			}
			
			// Rechecked on every open, so a banner whose window has ended since Awake is hidden.
			if(CheckTime(m_cells[i].m_banner))
			{
				m_cells[i].m_cell.gameObject.SetActive (true);
			}
			else
			{
				m_cells[i].m_cell.gameObject.SetActive (false);
			}

		}
		
		m_grid.repositionNow = true;
		// Scrollbars are refreshed after the grid finishes laying out its children.
		m_grid.onReposition = () => {
			m_scroll.UpdateScrollbars();
		};
	}
	private bool CheckTime(SvRotationBanner banner)
	{
		// A zero start_time or end_time means no limit on that side.
		if(banner.start_time != 0 && TimeUtil.Now < TimeUtil.GetDateTime(banner.start_time))
		{
			return false;
		}
		if(banner.end_time != 0 && TimeUtil.GetDateTime(banner.end_time) < TimeUtil.Now)
		{
			return false;
		}
		return true;
	}

	public void ForceClose()
	{
		if(instance == null)
		{
			return;
		}
		// Does nothing when the panel is already closed.
		if(this.is_open)
		{
			Close();
		}
	}

}
