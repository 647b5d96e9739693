/// <summary>
/// Maps chat categories to their category codes and color types to markup tags loaded from the data
/// table, and describes one chat room tab. ChatColor.Setup must run before GetTextColorCode,
/// because TAGS is filled only there. ChatRoomData chooses a room's title and tells which category
/// codes the room displays.
/// </summary>
public static class ChatCategoryName
{
	/// <summary>
	/// The array is indexed by the ChatCategory value, so its order must match that enum.
	/// </summary>
	private static readonly string[] NAMES = 
	{
		"s",	// SYSTEM      システム
		"wg",	// CHANNEL     チャンネル
		"w",	// ALL         全体チャット
		"wa",	// ALLIANCE    ギルド
		"wgvg",	// GVG
		"wgi",	// INVITATION  招待
	};

	public static readonly string SYSTEM = NAMES[(int)ChatCategory.System];
	public static readonly string CHANNEL = NAMES[(int)ChatCategory.Channel];
	public static readonly string ALL = NAMES[(int)ChatCategory.All];
	public static readonly string ALLIANCE = NAMES[(int)ChatCategory.Alliance];
	public static readonly string GVG = NAMES[(int)ChatCategory.GvG];
	public static readonly string INVITATION = NAMES[(int)ChatCategory.Invitation];

	public static string TypeToName(ChatCategory type)
	{
		return NAMES[(int)type];
	}
}

public static class ChatColor
{
	public enum Type
	{
		System = 0,  // システム
		Channel,     // チャンネル 
		All,         // 全体
		Alliance,    // ギルド
		BtnGreen,    // テキストに埋め込むボタン緑
		GvG,         // GvG
		Invitation,  // 招待
		BtnRed,      // テキストに埋め込むボタン赤

		Max,
	};

	private static readonly int[] TAG_KEY =
	{
		1020051,  // カテゴリ：システム
		1020052,  // カテゴリ：チャンネル
		1020053,  // カテゴリ：全体
		1020054,  // カテゴリ：ギルド
		1020055,  // ボタン緑
		1020056,  // カテゴリ：GvG
		1020057,  // カテゴリ：招待
		1020058,  // ボタン赤
	};
	private static string[] TAGS;

	private const string COLOR_CODE_FORMAT = "[{0}]{1}[-]";

	public static void Setup()
	{
		// TAGS is sized by Type.Max but filled from TAG_KEY, so TAG_KEY needs one key per Type, in
		// enum order.
		TAGS = new string[(int)Type.Max];
		for (int i = 0; i < TAG_KEY.Length; ++i)
		{
			TAGS[i] = DataTableManager.GetText(TAG_KEY[i]);
		}
	}

	public static string GetTextColorCode(string source, Type type)
	{
		if (!string.IsNullOrEmpty(source))
		{
			int typeIdx = (int)type;
			// Wraps source as [tag]source[-]. For example, tag X and source hi give [X]hi[-]. A
			// null or empty source comes back unchanged.
			return string.Format(COLOR_CODE_FORMAT, TAGS[typeIdx], source);
		}
		return source;
	}
}


public class ChatRoomData
{
	public ChatCategory cat_type;
	public string		name_key;
	public ChatColor.Type    color;
	public int			tab_index;
	public string[]		disp_cats;

	public string GetRoomName(int ch = 0)
	{
		// Only Channel rooms take their name from the channel number. Every other room looks up
		// name_key and ignores ch.
		if (cat_type == ChatCategory.Channel)
		{
			return ChatUtil.GetChannelText(ch);
		}
		else
		{
			return Localization.Get(name_key);
		}
	}
	public bool IsDispOK(string cat)
	{
		// Matches exact category codes one by one. disp_cats has to be set before this is called,
		// since foreach over a null array throws.
		foreach(string s in disp_cats)
		{
			if (s == cat)
			{
				return true;
			}
		}
		return false;
	}
}
