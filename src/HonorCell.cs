/*
 * A single honor-title cell in a scrolling list. Setup fills the background sprite, the term and
 * rank labels, and the new and equipped icons from one honor record. The owner sets Index and
 * ClickedDelegate, and clicks are reported back with that index. Selected and SetInUse toggle
 * markers without re-running Setup.
 */
using UnityEngine;


public class HonorCell : MonoBehaviour
{

	/// <summary>称号アトラスパス</summary>
		public const string ASSETBUNDLE_ATLAS = "Assets/Download/Textures/Honor/honor.prefab";

	/// <summary>ボタン</summary>
		public UIEventListener m_button = null;
	
	/// <summary>背景ボタン</summary>
		[SerializeField] private UIButton m_ui_button = null;

	/// <summary>数量</summary>
		[SerializeField] private UILabel m_number = null;
	
	/// <summary>ランク</summary>
		[SerializeField] private UILabel m_rank = null;
		
	/// <summary>選択中アイコン</summary>
		[SerializeField] private GameObject m_selected = null;

	/// <summary>NEWアイコン</summary>
		[SerializeField] private GameObject m_new_icon = null;

	/// <summary>装備中アイコン</summary>
		[SerializeField] private GameObject m_in_use_icon = null;	

	/// <summary>称号背景</summary>
		[SerializeField] private UISprite m_sprite = null;


	/// <summary>Idx</summary>
		private int m_index;

	/// <summary>クリックハンドラ</summary>
		private System.Action<int> m_clicked_delegate; 


			// 称号ID
			public int Index
			{
				get { return m_index; }
				set { m_index = value; }
			}

			// クリックハンドラ
			public System.Action<int> ClickedDelegate
			{
				// Setting the handler also wires the button's click to OnClicked, which forwards
				// Index. Index must therefore be assigned before the cell is clicked.
				set { 
					m_button.onClick = OnClicked;
					m_clicked_delegate = value;
				}
			}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

		/// <summary>Initialize</summary>
			public void Setup(SvHonorInfo data ,bool show_icon = false)
			{
				// A null record hides only the background object. The labels and icons keep
				// whatever a previous Setup left.
				if (data == null)
				{
					m_sprite.gameObject.SetActive(false);
					return;
				}

				m_sprite.gameObject.SetActive(true);

				// The label is shown whenever honor_term is positive, but its text changes only
				// when prefix_honor_name is present; that string is used as the format, with the
				// term as its argument.
				m_number.gameObject.SetActive(data.honor_term > 0);
				if(data.honor_term > 0 && data.prefix_honor_name != null)
				{
					m_number.text = string.Format(data.prefix_honor_name , data.honor_term);
				}
					
				m_rank.gameObject.SetActive(data.honor_rank > 0);
				if(data.honor_rank > 0 && data.honor_name != null)
				{
					m_rank.text = string.Format(data.honor_name , data.honor_rank);
				}

				// Both markers require show_icon, so a cell set up with the default false never
				// shows them, whatever the record says.
				m_new_icon.SetActive(show_icon && data.is_new == 1);
				m_in_use_icon.SetActive(show_icon && data.is_equip == 1);
				
				SetBackground(data.bg_name);
			}

		/// <summary>クリック</summary>
			private void OnClicked( GameObject go)
			{
				m_clicked_delegate(Index);
			}

		/// <summary>選択中</summary>
			public void Selected(bool selected)
			{
				m_selected.SetActive(selected);
			}

		/// <summary>装備中</summary>
			public void SetInUse(bool in_use)
			{
				m_in_use_icon.SetActive(in_use);
			}

		/// <summary>称号数量を設定</summary>
			public void SetNumber(string number)
			{
				m_number.text = number;
			}

		/// <summary>称号ランクを設定</summary>
			public void SetRank(string rank)
			{
				m_rank.text = rank;      
			}

		/// <summary>背景設定</summary>
			public void SetBackground(string name)
			{
				// The atlas is loaded on every call. If the load fails, the sprite keeps its
				// previous atlas and name.
				GameObject atlas = (GameObject)ResourceLoader.Load(ASSETBUNDLE_ATLAS);
				if (atlas == null)
				{
					return;
				}
				
				m_sprite.atlas = atlas.GetComponent<UIAtlas>();
				m_sprite.spriteName = name;
				// The button's normal sprite is kept equal to the background, so the button state
				// changes do not swap it back to an older sprite.
				if(m_ui_button != null){
					m_ui_button.normalSprite = name;
				}
			}
}
