/*
 * A full-screen window listing the player's honor titles and letting one be set as the current
 * title. CreateAndOpen wires the handlers, opens the window and requests the list. When the
 * response arrives, a dynamic scroll list is built whose cells are bound on scroll-in and dropped
 * on scroll-out. The selection is kept as a data index, so recycled cells show the right
 * highlight. The set button sends the chosen title and, on success, reports it and closes.
 */
using UnityEngine;


public class HonorWindow : ScrollListWindow
{

	/// <summary>ボタン</summary>
		public UIEventListener m_button_event = null;

	/// <summary>称号設定ボタン</summary>
		[SerializeField] private UIButton m_set_button = null;

	/// <summary>称号リスト</summary>
		[SerializeField]private UIDynamicContent	m_honorary_title_list = null;
	
	/// <summary>デバックデータ使用フラグ</summary>
		[SerializeField] private bool m_use_debug_data = false;

	/// <summary>デバックデータ用の称号背景</summary>
		[SerializeField] private string[] m_debug_texture_list;

	/// <summary>デバックデータ用の数</summary>
		[SerializeField] private int m_debug_data_num;


	/// <summary>称号変更イベント</summary>
		private System.Action<SvHonorInfo> m_honorChangeEvent = null;

	/// <summary>WEB通信</summary>
		private ConnectBase m_Connector = new ConnectBase();
	
	/// <summary>データリスト</summary>
		private SvHonorInfo[] m_datas = null;

	/// <summary>セルリスト</summary>
		private HonorCell[] m_cells = null;

	/// <summary>選択インデックス</summary>
		private int m_selected_index = -1;


	/// <summary>インスタンス生成</summary>
		public static HonorWindow CreateAndOpen(System.Action<SvHonorInfo> honorChanged = null)
		{
			// Setup must run before Open so that the close handler and button are wired. The set
			// button starts disabled until a title is picked.
			HonorWindow wnd = (HonorWindow)FullWindowBase.CreateContentAndFullWindow(
				"Assets/Resources/Prefabs/Interfaces/Honor/honor_window.prefab" ,
				PANEL_TYPE.UI_DIALOG
			);
			wnd.SetDelegate();
			wnd.m_honorChangeEvent = honorChanged;
			wnd.Setup();
			wnd.Open();
			wnd.SetActiveFullWindow(true);

			// The list is empty until this request returns, because SetupList needs m_datas.
			wnd.ServerRequest();
			
			return wnd;
		}

		public void ServerRequest()
		{
			m_Connector.Request(
				GameGetHonorListRequest.Create(),
				(bool success , ServerWebResponse response) =>
				{
					// A failed request leaves the window open with no list.
					if (success)
					{
						m_datas = ((GameGetHonorListResponse)response).honorObjs;
						SetupList();
					}
				}
			);
		}

		/// <summary>
		/// Setup
		/// </summary>
		public void Setup()
		{
			ClosedDelegate += OnClose;
			m_button_event.onClick = OnClickHonorSet;
			m_set_button.isEnabled = false;
		}

		/// <summary>
		/// Setup
		/// </summary>
		public void SetupList()
		{
			// With no titles, m_cells stays null and the scroll list is not initialized.
			if (m_datas == null || m_datas.Length <= 0)
			{
				return;
			}
			// リストを生成.
			m_cells = new HonorCell[m_datas.Length];
			m_honorary_title_list.Initialize(m_datas.Length , ScrollInEvent , ScrollOutEvent);
		}


		/// <summary>ScrollInイベント</summary>
			private void ScrollInEvent(int index, Transform parent)
			{
				// The slot is cleared first, so it stays null if the row has no child or no
				// HonorCell. The cell is looked up on the parent transform itself.
				m_cells[index] = null;
				if (parent.childCount > 0)
				{
					HonorCell cell = parent.GetComponent<HonorCell>();
					if (cell != null)
					{
						cell.Index = index;
						cell.Setup(m_datas[index] , true);
						cell.Selected(index == m_selected_index);
						cell.ClickedDelegate = OnSelect;
						m_cells[index] = cell;
					}
				}
			}

		/// <summary>ScrollOutイベント</summary>
			private void ScrollOutEvent(int index, Transform parent)
			{
				// Scrolled-out rows are forgotten, so OnSelect must tolerate null entries.
				HonorCell cell = m_cells[index];
				m_cells[index] = null;
			}
	
		/// <summary>クローズ時</summary>
			protected override void OnClose()
			{
				// Any pending request is aborted before the window is destroyed, so its callback
				// does not run against a destroyed window.
				if (m_Connector.IsConnecting)
				m_Connector.Abort();
				
				StopAllCoroutines();
				RemoveChildAll();
				UIManager.DestroyUIObject(gameObject);
				DestroyFullWindow();
			}

		/// <summary>選択した時の処理</summary>
			private void OnSelect(int index)
			{
				// Picking the already selected row does nothing.
				if (index == m_selected_index){
					return;
				}

				// 他の所在確認メニューに合わせ、選択時は即時に色反映させる
				// （選択して決定してから色反映では、色切り替えが見えないため）
				HonorCell cell = m_cells[index];
				if (cell  != null){
					cell.Selected(true);
				}

				// The old highlight is cleared only if that row is currently on screen. Off-screen
				// rows pick up the right state when they scroll back in.
				if (m_selected_index != -1)
				{
					HonorCell last_cell = m_cells[m_selected_index];
					if (last_cell != null) {
						last_cell.Selected(false);
					}
				}
				m_selected_index = index;
				m_set_button.isEnabled = true;
			}

		/// <summary>称号設定ボタンを押した時</summary>
			protected void OnClickHonorSet(GameObject go)
			{
				SeManager.PlaySelect();
				// The select sound plays even when nothing is selected and the method returns.
				if (m_selected_index < 0)
				{
					return;
				}

				// The title is sent by its uniq_id. On success the listener gets the selected
				// record before the window closes.
				m_Connector.Request(
					GameSetHonorRequest.Create(m_datas[m_selected_index].uniq_id),
					(bool success, ServerWebResponse response) =>
					{
						if(success)
						{
							if(m_honorChangeEvent != null)
							{
								m_honorChangeEvent(m_datas[m_selected_index]);
							}
							Close();
						}
					}
				);
			}

}
