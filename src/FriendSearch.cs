/*
 * Runs the friend-code search panel. Awake localizes its labels, and the search button is enabled
 * only for a nine-character code that differs from the player's own. Pressing the button raises
 * eventSearch with the converted input. The caller performs the search, then reports back through
 * SetSearchResult and places any result cell with AddCell.
 */
using UnityEngine;
using System;

public class FriendSearch : MonoBehaviour {

  private const int FRIEND_CODE_LENGTH = 9;                //!< フレンドコードの桁数

  [SerializeField] private UILabel m_title;                //!< タイトル
  [SerializeField] private UILabel m_not_found;            //!< 見つからないメッセージ
  [SerializeField] private UILabel m_input_caption;        //!< 入力キャプション
  [SerializeField] private UIButton m_search_button;       //!< 検索ボタン
  [SerializeField] private UIInput m_input;                //!< 検索入力
  [SerializeField] private UILabel m_search_button_label;  //!< 検索ボタンのラベル
  [SerializeField] private UILabel m_my_id_caption;        //!< 自身のID
  [SerializeField] private UILabel m_my_id;                //!< 自身のID

  [SerializeField] private Transform m_cell_root;          //!< セルのルート

  ///<summary>
  /// 検索ボタンが押された時に呼ばれるアクション
  ///</summary>
  public event Action<int> eventSearch;

  int my_friend_code;

  // Use this for initialization
  void Awake () 
  {
    // 検索入力初期化
    m_input.label.text = string.Empty;

    // 見つからないメッセージを非表示
    m_not_found.gameObject.SetActive( false );

    // 検索ボタン無効化
    m_search_button.isEnabled = false;

    // デリゲートの初期化
    eventSearch = null;
    // Awake resets eventSearch just before this, so listeners must subscribe after Awake.
    EventDelegate.Add( m_search_button.onClick, new EventDelegate.Callback( OnClicked_Search ) );
    EventDelegate.Add( m_input.onChange, new EventDelegate.Callback( OnChanged_Input ) );

    // 文字の初期化
    m_title.text              = Localization.Get( "FRIEND_SEARCH_TITLE" );
    m_not_found.text          = Localization.Get( "FRIEND_SEARCH_NOT_FOUND_MESSAGE" );
    m_input_caption.text      = Localization.Get( "FRIEND_SEARCH_INPUT_CAPTION" );
    m_search_button_label.text= Localization.Get( "FRIEND_SEARCH_SEARCH_BTN" );
    m_my_id_caption.text      = Localization.Get( "FRIEND_SEARCH_MY_ID_CAPTION" );
  }

  /// <summary>
  /// 自身のフレンドコードをセット
  /// </summary>
  public void SetMyFriendCode( int my_friend_code ) {
    this.my_friend_code = my_friend_code;
    // my_friend_code stays 0 until this is called, and OnChanged_Input compares the typed code
    // against it.
    m_my_id.text = this.my_friend_code.ToString();
  }

  /// <summary>
  /// セルの登録
  /// </summary>
  public void AddCell( Transform cell ) {
    // The cell is reparented and its local transform reset, so it sits at the root's origin with
    // unit scale and no rotation.
    cell.parent   = m_cell_root;
    cell.localPosition = Vector3.zero;
    cell.localScale= Vector3.one;
    cell.localRotation = Quaternion.identity;
  }

  /// <summary>
  /// 検索が終わった時に見つかっているかを示すフラグを投げる
  /// </summary>
  public void SetSearchResult( bool is_find ) {
    // The not-found message is visible exactly when is_find is false.
    m_not_found.gameObject.SetActive( !is_find );
  }

  /// <summary>
  /// 検索ボタンが押された時の処理
  /// </summary>
  void OnClicked_Search() {
    if( eventSearch != null ){
      eventSearch( StringExtensions.ToInt( m_input.value ));
    }
  }

  /// <summary>
  /// 入力欄に何か入力された時
  /// </summary>
  void OnChanged_Input() {
    bool is_search = false;
    // Any other length keeps the button disabled; nine digits always fit in an int (at most
    // 999,999,999), so the parse cannot overflow.
    if( m_input.value.Length == FRIEND_CODE_LENGTH ) {
      int input_value = int.Parse(m_input.value);
      is_search = ( input_value == my_friend_code ) ? false : true ;
    }
    m_search_button.isEnabled = is_search;
  }
}
