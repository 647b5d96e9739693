using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// チャットタグの生成と解析
/// A chat tag follows the &lt;tag=value&gt; form of StringTagProcessor: &lt;hero=ID|opt|...&gt;, where
/// the value is the id and then the options, each option escaped so it holds no '|', '&lt;' or '&gt;'.
/// TryParse splits a message into the sender and the text and tag pieces that the chat log lays out.
/// </summary>
public static class ChatMessageProcessor
{
	public class Tag
	{
		public enum Type
		{
			None,		// タグなしの文字列
			User,		// 発言者
			Hero,		// ヒーロー獲得
			Job,		// 転職
			Quest,		// フレンド貢献クエスト
			Invitation,	// ギルド招待
		}

		/// <summary>
		/// One piece of a parsed message. cell_type: 0 = clickable text, 1 = green button,
		/// 2 = red button, -1 = plain text.
		/// </summary>
		public class ParseData
		{
			public Type tag_type;
			public int id;
			public object[] options;
			public string message;
			public int cell_type;
		}
	}

	// タグ名（Tag.Type の小文字）
	private static readonly Dictionary<string, Tag.Type> s_tag_types = new Dictionary<string, Tag.Type>
	{
		{ "hero",		Tag.Type.Hero },
		{ "job",		Tag.Type.Job },
		{ "quest",		Tag.Type.Quest },
		{ "invitation",	Tag.Type.Invitation },
	};

	private const string TAG_NAMES = "hero|job|quest|invitation";
	private static readonly Regex s_open_regex = new Regex( "<(" + TAG_NAMES + ")=" );
	private static readonly Regex s_tag_regex = new Regex( "<(?<tag>" + TAG_NAMES + ")=(?<val>[^<>]*)>" );
	private const char SEPARATOR = '|';

	// ----------------------------------------------------------------
	//	Create

	public static string CreateHeroTag( int hero_id, object[] options )
	{
		return CreateTag( "hero", hero_id, options );
	}

	public static string CreateJobTag( int hero_id, object[] options )
	{
		return CreateTag( "job", hero_id, options );
	}

	public static string CreateQuestTag( int quest_id, object[] options )
	{
		return CreateTag( "quest", quest_id, options );
	}

	public static string CreateInvitaionTag( int guild_id, object[] options )
	{
		return CreateTag( "invitation", guild_id, options );
	}

	private static string CreateTag( string tag, int id, object[] options )
	{
		var val = id.ToString( CultureInfo.InvariantCulture );
		foreach( var option in options )
		{
			val += SEPARATOR + Uri.EscapeDataString( Convert.ToString( option, CultureInfo.InvariantCulture ) );
		}
		return "<" + tag + "=" + val + ">";
	}

	// ----------------------------------------------------------------
	//	Parse

	public static bool ContainsChatTag( string msg )
	{
		return s_open_regex.IsMatch( msg );
	}

	/// <summary>
	/// False when a tag is malformed: not closed, an id that is no number or names no hero/quest,
	/// or options that do not fit its type (hero/job: 5 ints, quest: the deadline as a long,
	/// invitation: the message).
	/// </summary>
	public static bool TryParse( SSvChatMessage chat_msg, out Tag.ParseData[] datas )
	{
		datas = null;
		var room = ChatViewController.GetChatRoomData( chat_msg.cat );
		var color = ( room != null ) ? room.color : ChatColor.Type.System;

		var list = new List<Tag.ParseData>();
		list.Add( new Tag.ParseData() { tag_type = Tag.Type.User, id = chat_msg.user_id, message = ChatUtil.GetUserNameText( chat_msg.user, color ), cell_type = 0 } );

		var msg = chat_msg.msg;
		var pos = 0;
		for( var m = s_tag_regex.Match( msg ); m.Success; m = m.NextMatch() )
		{
			if( !AddText( list, msg.Substring( pos, m.Index - pos ), color ) )
			{
				return false;
			}
			var data = ParseTag( s_tag_types[ m.Groups[ "tag" ].Value ], m.Groups[ "val" ].Value, color );
			if( data == null )
			{
				return false;
			}
			list.Add( data );
			pos = m.Index + m.Length;
		}
		if( !AddText( list, msg.Substring( pos ), color ) )
		{
			return false;
		}

		datas = list.ToArray();
		return true;
	}

	// タグ以外の文字列（閉じていないタグが残っていたら不正）
	private static bool AddText( List<Tag.ParseData> list, string text, ChatColor.Type color )
	{
		if( ContainsChatTag( text ) )
		{
			return false;
		}
		text = text.Trim();
		if( text.Length > 0 )
		{
			list.Add( new Tag.ParseData() { tag_type = Tag.Type.None, message = SetColorTag( text, color ), cell_type = -1 } );
		}
		return true;
	}

	private static Tag.ParseData ParseTag( Tag.Type type, string val, ChatColor.Type color )
	{
		var values = val.Split( SEPARATOR );
		int id;
		if( !int.TryParse( values[ 0 ], NumberStyles.Integer, CultureInfo.InvariantCulture, out id ) )
		{
			return null;
		}

		var data = new Tag.ParseData() { tag_type = type, id = id, options = new object[ values.Length - 1 ] };
		for( int i = 1; i < values.Length; ++i )
		{
			var text = Uri.UnescapeDataString( values[ i ] );
			switch( type )
			{
			case Tag.Type.Hero:
			case Tag.Type.Job:
				{
					int n;
					if( !int.TryParse( text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n ) ) return null;
					data.options[ i - 1 ] = n;
				}
				break;
			case Tag.Type.Quest:
				{
					long n;
					if( !long.TryParse( text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n ) ) return null;
					data.options[ i - 1 ] = n;
				}
				break;
			default:
				data.options[ i - 1 ] = text;
				break;
			}
		}

		switch( type )
		{
		case Tag.Type.Hero:
		case Tag.Type.Job:
			var name = HeroUtil.GetName( id );
			if( data.options.Length != 5 || name == null ) return null;
			data.message = SetColorTag( name, color );
			data.cell_type = ( type == Tag.Type.Hero ) ? 0 : -1;
			break;
		case Tag.Type.Quest:
			var quest = QuestUtil.GetBaseQuestByID( id );
			if( data.options.Length != 1 || quest == null ) return null;
			data.message = SetColorTag( quest.name_text, ChatColor.Type.BtnRed );
			data.cell_type = 2;
			break;
		case Tag.Type.Invitation:
			if( data.options.Length != 1 ) return null;
			data.message = SetColorTag( (string)data.options[ 0 ], ChatColor.Type.BtnGreen );
			data.cell_type = 1;
			break;
		}
		return data;
	}

	// ----------------------------------------------------------------

	public static string SetColorTag( string text, ChatColor.Type color_type )
	{
		return ChatColor.GetTextColorCode( text, color_type );
	}
}
