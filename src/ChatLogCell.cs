/*
 * Renders one chat message as a log row: plain text, or text split into tag segments with
 * clickable pieces laid over them. Setup stores the message, its parsed tags and a priority, then
 * Process looks up the room data for the message category and draws nothing if there is none. Tag
 * messages are measured segment by segment, wrapped, and covered by colliders or button labels
 * borrowed in order from serialized pools. Plain messages colour the user name and make it
 * clickable. Setup does not reset the pools, so Dispose must run between uses of the same cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ChatLogCell : MonoBehaviour {

	// 頭文字取得用
	const string SPACE			   = " ";

    /// <summary>
    /// Main label holding the full message text; it also supplies the font settings used to measure
    /// each segment.
    /// </summary>
    [SerializeField] UICustomLabel   m_label;
	/// <summary>
	/// Invisible click areas lent out in array order by GetCollider, counted by m_coll_index.
	/// </summary>
	[SerializeField] Collider[]		 m_colls;
	/// <summary>
	/// Labels with a button background, lent out in array order by GetButtonLabel for cell types 1
	/// and 2.
	/// </summary>
	[SerializeField] UICustomLabel[] m_btn_labels;

	SSvChatMessage					 m_chat_msg;
	ChatMessageProcessor.Tag.ParseData[] m_parse_datas;
	int m_priority;

	/// <summary>
	/// Next free slot in each pool; both grow by one per borrow and only Reset puts them back to 0.
	/// </summary>
	int m_coll_index;
	int m_btn_label_index;

	/// <summary>
	/// UID and priority are the two keys ChatLogWindow.ScrollList.SortItem orders cells by.
	/// </summary>
	public long UID { get { return m_chat_msg.uid; } }
	public int Prority { get { return m_priority; } }

	public void Setup(SSvChatMessage chat_msg, ChatMessageProcessor.Tag.ParseData[] parse_datas, int priority)
	{
		m_chat_msg = chat_msg;
		m_parse_datas = parse_datas;
		m_priority = priority;
		// メッセージ処理
		Process();
	}

	public void Dispose()
	{
		Reset();
	}

	/// <summary>
	/// Clears the main label and clears and hides every pooled piece, so a reused cell starts
	/// blank.
	/// </summary>
	private void Reset()
	{
		m_coll_index = 0;
		m_btn_label_index = 0;

		m_label.Clear();
		foreach (var l in m_colls) l.gameObject.SetActive(false);
		foreach (var l in m_btn_labels) {
			l.Clear();
			l.gameObject.SetActive(false);
		}
	}

	/// <summary>メッセージ処理</summary>
	private void Process()
	{
		// ルームデータ取得
		ChatRoomData room = ChatViewController.GetChatRoomData(m_chat_msg.cat);
		// With no room data for the category the cell is left as it was.
		if (room != null) {
			// チャットタグを含むか
			bool is_valid_tag = ChatMessageProcessor.ContainsChatTag(m_chat_msg.msg);
			if (is_valid_tag) {
				// チャットタグがある場合、メッセージの整形＆クリック可能領域の設定
				Process_TagMessage();
			} else {
				// ユーザー名と背景の色を変更する
				Process_SimpleMessage(room.color);
			}
		}
	}

	/// <summary>
	/// メッセージ処理(タグの場合)
	/// </summary>
	private void Process_TagMessage()
	{
		// Without parse data the tagged message is not drawn, and the label stays empty.
		if (m_parse_datas == null)
			return;
		string message = string.Empty;
		// Position of the next segment relative to the first: x grows by each printed width, y
		// drops by half the label height on each wrap.
		Vector2 offset_pos = Vector2.zero;

		List<GameObject> objects = new List<GameObject>(m_parse_datas.Length);
		foreach (var parse_data in m_parse_datas) {
			// A trailing space separates segments in the joined text, and it is included in the
			// measured width.
			string parsed_message = parse_data.message + SPACE;
			// Colour tags are resolved before measuring, so the width matches what is actually
			// printed.
			string trans_text = TranslateCustomLabel(parsed_message, m_label);
			var label_size = CalculatePrintedSize(trans_text, m_label);

			// 横幅を超えたら改行
			if (offset_pos.x + label_size.x > m_label.width) {
				// On overflow every piece placed so far is moved up by half the label height and
				// the next line starts that far down. For example, with a label height of 40,
				// earlier pieces rise by 20 and offset_pos.y becomes -20.
				float height = m_label.height * 0.5f; // グリッド計算が遅いので一時はみだしで回避
				for (int i = 0; i < objects.Count; i++) {
					Vector3 pos = objects[i].transform.position;
					pos.y += height;
					objects[i].transform.position = pos;
				}
				offset_pos.x = 0;
				offset_pos.y -= height;
			}

			// UIオブジェクト配置
			GameObject target = null;
			// 背景ありならボタンのタグ用コンポーネントを使用する
			if (parse_data.cell_type == 1
				|| parse_data.cell_type == 2) {
				// Cell type 1 gets the green frame and type 2 the red one.
				UICustomLabel l = GetButtonLabel();
				target = l.gameObject;
				SetButtonSprite(target, parse_data.cell_type == 1 ? ButtonSpriteName.Green : ButtonSpriteName.Red);
				// The trailing space is dropped from the button width: a measured 86 with a 6-wide
				// space gives a width of 80.
				l.width = Mathf.CeilToInt(label_size.x - GetSpaceWidth()); // 後の空白分は幅要らない

				Vector3 pos = target.transform.localPosition;
				pos.x += offset_pos.x;
				pos.y += offset_pos.y;
				target.transform.localPosition = pos;
				l.SetTagText(parsed_message);
			}
			else if (parse_data.cell_type == 0) {
				// Cell type 0 gets an invisible collider covering the full measured width,
				// trailing space included.
				Collider col = GetCollider();
				target = col.gameObject;
				UIWidget target_widget = target.GetComponent<UIWidget>();
				target_widget.width = Mathf.CeilToInt(label_size.x);

				Vector3 pos = target.transform.localPosition;
				pos.x += offset_pos.x;
				pos.y += offset_pos.y;
				target.transform.localPosition = pos;
			}

			if (target != null) objects.Add(target);

			UIEventListener listener = null;
			// User tags look for the listener on the piece itself; every other tag type searches
			// its children.
			switch (parse_data.tag_type) {
			case ChatMessageProcessor.Tag.Type.User:
				listener = target.GetComponent<UIEventListener>();
				SetDelegate(listener, OpenFriendDialog, parse_data.id, parse_data.options);
				SetScrollEvent(listener);
				break;
			case ChatMessageProcessor.Tag.Type.Hero:
				listener = target.GetComponentInChildren<UIEventListener>();
				SetDelegate(listener, OpenHeroDialog, parse_data.id, parse_data.options);
				SetScrollEvent(listener);
				break;
			case ChatMessageProcessor.Tag.Type.Quest:
				listener = target.GetComponentInChildren<UIEventListener>();
				SetDelegate(listener, OpenQuestDialog, parse_data.id, parse_data.options);
				SetScrollEvent(listener);
				break;
			case ChatMessageProcessor.Tag.Type.Invitation:
				listener = target.GetComponentInChildren<UIEventListener>();
				SetDelegate(listener, OpenGuildDialog, parse_data.id, parse_data.options);
				SetScrollEvent(listener);
				break;
			default:
				// タグない。
				break;
			}

			// オフセット座標を横幅分ずらす
			offset_pos.x += label_size.x;
			// The text is built up here and written to m_label once, after the loop, so that it
			// sits under the pieces placed above.
			message += parsed_message;
		}

		// 出力
		m_label.SetTagText(message);
	}

	private void Process_SimpleMessage(ChatColor.Type color_type)
	{
		// Both the user name and the message are tinted with the room colour.
		string user_text = SetColorTag(ChatUtil.GetUserNameText(m_chat_msg.user, color_type), color_type);
		string msg_text = SetColorTag(m_chat_msg.msg, color_type);

		// Only the user name is clickable: the collider width is the printed width of the coloured
		// name.
		Collider col = GetCollider();
		var user_widget = col.GetComponent<UIWidget>();

		var label_size = CalculatePrintedSize(user_text, m_label);
		user_widget.width = Mathf.CeilToInt(label_size.x);

		m_label.SetTagText(user_text + SPACE + msg_text);

		// タグ事
		UIEventListener listener = col.GetComponent<UIEventListener>();
		// A click on the name opens the friend dialog for the sender's user_id, with no options.
		SetDelegate(listener, OpenFriendDialog, m_chat_msg.user_id);
		// スクロールイベント
		SetScrollEvent(listener);
	}

	/// <summary>コライダ貸し出し</summary>
	private Collider GetCollider()
	{
		// The local position is zeroed so that the caller's added offset is measured from the cell
		// origin.
		Collider col = m_colls[m_coll_index];
		col.transform.localPosition = Vector3.zero;
		col.gameObject.SetActive(true);
		++m_coll_index;

		return col;
	}

	/// <summary>ボタン用ラベルの貸し出し</summary>
	private UICustomLabel GetButtonLabel()
	{
		UICustomLabel label = m_btn_labels[m_btn_label_index];
		label.transform.localPosition = Vector3.zero;
		label.gameObject.SetActive(true);
		++m_btn_label_index;

		return label;
	}

	/// <summary>ボタンのスプライト設定</summary>
	private void SetButtonSprite(GameObject obj, string sprite_name)
	{
		// Both the sprite and the button's normal sprite are set, so the idle state shows the
		// chosen colour. Any component that is missing is skipped.
		var sprite = obj.GetComponentInChildren<UISprite>();
		if (sprite) {
			sprite.spriteName = sprite_name;
		}
		var button = obj.GetComponentInChildren<UIButton>();
		if (button) {
			button.normalSprite = sprite_name;
		}
	}

	private void SetScrollEvent(UIEventListener listener)
	{
		// Press, drag and scroll are passed on to this GameObject via SendMessage, so whatever
		// receives them here still gets input that the listener captured. DontRequireReceiver
		// means there is no error when nothing receives them.
		listener.onPress = (go, state) => {
			SendMessage("OnPress", state, SendMessageOptions.DontRequireReceiver);
		};
		listener.onDrag = (go, delta) => {
			SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		};
		listener.onScroll = (go, delta) => {
			SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
		};
	}

	// ダイアログを開く系
	private void OpenFriendDialog(int user_id, object[] options)
	{
		SingletonBase<ChatViewController>.Instance.OpenFriendDialog(user_id);
	}

	private void OpenHeroDialog(int hero_id, object[] options)
	{
		// Options are read by position as boxed ints: evolution, level, skin, awakening,
		// friendship. An unboxing cast to a different type throws.
		int evolution = (int)options[0];
		int hero_lv = (int)options[1];
		int skin = (int)options[2];
		int awoken = (int)options[3];
		int friendship_level = (int)options[4];

		ChatHeroWindow.CreateAndOpen(hero_id, skin, evolution, hero_lv, HeroUtil.IsAwoken((HeroAwakeningTypeDef)awoken), friendship_level, false);
	}

	/// <summary>
	/// 共有クエストのメッセージをクリックしたときの処理</summary>
	private void OpenQuestDialog(int quest_id, object[] options)
	{
		var quest = QuestUtil.GetBaseQuestByID(quest_id);
		// options[0] is a boxed long end time; before it the quest hub opens, afterwards a time-up
		// dialog is shown.
		long limit_time = (long)options[0];
		if (TimeUtil.GetDateTime(limit_time, true) > TimeUtil.Now) {
			// まだ開催中
			QuestUtil.JumpFriendShareHub(quest.area_id, quest.position_id);
		} else {
			// 期限切れ
			DialogMessage.Open(DIALOG_KIND.FRIEND_SHARE_QUEST_TIMEUP);
		}
	}

	/// <summary>
	/// ギルドの招待メッセージをクリックしたときの処理</summary>
	private void OpenGuildDialog(int guild_id, object[] options)
	{
		var chat_vc = SingletonBase<ChatViewController>.Instance;

		chat_vc.OpenGuildProfileWindow(guild_id);
	}

	private static void SetDelegate(UIEventListener listener, Action<int, object[]> delg, int id, object[] options = null)
	{
		if (listener != null) {
			// Assigning rather than adding replaces any earlier handler, so a reused cell never
			// stacks clicks. The closure captures id and options.
			listener.onClick = go => { delg(id, options); };
		}
	}

	private static float GetSpaceWidth()
	{
		// Reads NGUIText's static state, which holds whichever label's settings were loaded last;
		// in Process_TagMessage that is m_label, loaded by the preceding measurement.
		return NGUIText.GetGlyphWidth(' ', 0);
	}

	private static string SetColorTag(string text, ChatColor.Type color_type)
	{
		return ChatMessageProcessor.SetColorTag(text, color_type);
	}

	private static string TranslateCustomLabel(string str, UICustomLabel label)
	{
		// <color> タグは専用の既存コンポーネントがあるのでこの方式で取得する
		if (str.Contains("<")) {
			// 文字列処理
			string ignore; // ProcessでNGUIshortcutタグは使われないため、結果は不変
			// The label passed in is cleared afterwards; Process_TagMessage sets m_label's text
			// only after all of these calls.
			string ret_str = StringTagProcessor.Process(str, label, out ignore);
			label.Clear();
			return ret_str;
		} else {
			// <color>以外の処理は通過させる
			return str;
		}
	}

	/// <summary>
	/// NGUITextから計算する</summary>
	private static Vector2 CalculatePrintedSize(string str, UICustomLabel label)
	{
		// Loads the label's font settings into NGUIText's shared static state, which the size
		// calculation reads.
		label.UpdateNGUIText();
		return NGUIText.CalculatePrintedSize(str);
	}

	private static class ButtonSpriteName
	{
		public const string Green = "common_frame_38";
		public const string Red   = "common_frame_67";
	}
}
