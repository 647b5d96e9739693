/*
 * Loads the player's outgoing guild join requests and shows them as cells in a scrolling grid.
 * GetJoinRequestList fetches from the server only while no list is cached; otherwise it just
 * invokes the stored callback. The server response fills m_guild_list, SetJoinRequestList creates
 * one GuildJoinRequestCell per entry, and then the callback runs. ClearSearchResult destroys the
 * cells and drops the cache so the next call fetches again. Cells call DeleteRequestCell to remove
 * themselves and CloseJoinWindow to close the window.
 */
using System;
using UnityEngine;

public class GuildJoinRequestList : MonoBehaviour
{
	[SerializeField]
	public UIScrollView m_scroll_view;
	[SerializeField]
	public UIScrollBar m_scroll_bar;
	[SerializeField]
	public UIGrid m_ui_grid;
	[SerializeField]
	private GameObject m_cell_prefab;
	[SerializeField]
	private GameObject m_join_request_info = null;
	[SerializeField]
	private GuildJoinWindow m_join_window;

	private SvGuildSearchResult[] m_guild_list;
	/// <summary>
	/// Kept between calls: a later call without a callback still invokes the last one that was
	/// given.
	/// </summary>
	private System.Action m_request_callback = null;
	private ConnectBase m_Connector = new ConnectBase();

	public bool HasSearchResult
	{
		get
		{
			// False both before any fetch (null) and when the server returned an empty array.
			return ((this.m_guild_list != null) && (this.m_guild_list.Length > 0));
		}
	}

	// Use this for initialization
	private void Awake ()
	{
		m_scroll_view.disableDragIfFits = true;
	}

	public void SetActive(bool is_active)
	{
		this.gameObject.SetActive (is_active);
		m_scroll_bar.gameObject.SetActive (is_active);
		SetInfoActive(is_active);
	}

	public void SetInfoActive(bool is_active)
	{
		m_join_request_info.SetActive (is_active);
	}

	public void GetJoinRequestList(System.Action request_callback=null)
	{
		if (request_callback != null)
		{
			this.m_request_callback = request_callback;
		}
		// A non-null cache, even an empty array, skips the server request.
		if (m_guild_list != null)
		{
			if (m_request_callback != null)
			{
				m_request_callback();
			}
			return;
		}
		m_Connector.Request (GameGuildGetJoinRequestRequest.Create(), GetJoinRequestCallback);
	}

	public void DeleteRequestCell(GameObject obj)
	{
		// Unity's Destroy is deferred to the end of the frame, so the cell is detached first;
		// otherwise Reposition would still lay it out.
		obj.transform.parent = null;
		GameObject.Destroy (obj);
		m_ui_grid.Reposition();
		m_scroll_view.ResetPosition();
		m_scroll_view.UpdateScrollbars();
	}

	public void ClearSearchResult()
	{
		GuildJoinRequestCell[] search_lists = m_ui_grid.GetComponentsInChildren<GuildJoinRequestCell>(true);
		foreach (GuildJoinRequestCell list in search_lists)
		{
			m_ui_grid.RemoveChild(list.transform);
			GameObject.Destroy(list.gameObject);
		}
		m_ui_grid.Reposition();
		m_scroll_view.ResetPosition();
		m_scroll_view.UpdateScrollbars();
		// Clearing the cache forces the next GetJoinRequestList to request again.
		m_guild_list = null;
	}

	public void CloseJoinWindow()
	{
		if(m_join_window != null)
		{
			m_join_window.OnClose();
		}
	}

	private void GetJoinRequestCallback(bool success, ServerWebResponse response)
	{
		if (success)
		{
			GameGuildGetJoinRequestResponse request_response = response as GameGuildGetJoinRequestResponse;
			m_guild_list = request_response.guild_data;
			SetJoinRequestList();

			if(m_request_callback != null)
			{
				m_request_callback();
			}
		}
	}

	private void SetJoinRequestList()
	{
		// Cells are added in server order. The grid is not repositioned here; ResetJoinRequestList
		// in the window does that after the callback.
		for (int i = 0; i < m_guild_list.Length; i++)
		{
			GameObject searchResultCell = GameObject.Instantiate(m_cell_prefab);
			GuildJoinRequestCell guild_cell = searchResultCell.GetComponent<GuildJoinRequestCell>();
			guild_cell.SetJoinRequestCell(this, m_guild_list[i]);
			m_ui_grid.AddChild(searchResultCell.transform);
			// Resets the scale to one after parenting so the cell matches the grid.
			searchResultCell.transform.localScale = Vector3.one;
		}
		m_scroll_view.ResetPosition();
		m_scroll_view.UpdateScrollbars();
	}
}
