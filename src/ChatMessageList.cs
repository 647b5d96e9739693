using System.Collections.Generic;

/// <summary>
/// チャットメッセージをカテゴリ毎に保持する
/// Each category keeps its messages in uid order, at most max_save_num of the chat master data
/// (the oldest go first). A server message is kept once per uid; a client-made message may share
/// the uid of the server message it follows and is placed after it.
/// </summary>
public class ChatMessageList
{
	private Dictionary<string, List<SSvChatMessage>> m_messages = new Dictionary<string, List<SSvChatMessage>>();
	private int m_max_save_num;

	public void Init()
	{
		m_messages.Clear();
		m_max_save_num = int.Parse( BaseDataManager.GetSvChatData().max_save_num );
	}

	public void Add( SSvChatMessage msg )
	{
		Insert( msg );
	}

	/// <summary>
	/// Returns true when a message was added or dropped.
	/// </summary>
	public bool Add( List<SSvChatMessage> list )
	{
		bool updated = false;
		foreach( var msg in list )
		{
			updated |= Insert( msg );
		}
		return updated;
	}

	public void Clear( string cat )
	{
		m_messages.Remove( cat );
	}

	/// <summary>
	/// 指定カテゴリの最新メッセージ（なければnull）
	/// </summary>
	public SSvChatMessage PrevMessage( string cat )
	{
		List<SSvChatMessage> list;
		if( !m_messages.TryGetValue( cat, out list ) || list.Count == 0 )
		{
			return null;
		}
		return list[ list.Count - 1 ];
	}

	/// <summary>
	/// 指定カテゴリのメッセージをuid順にまとめて返す
	/// </summary>
	public List<SSvChatMessage> GetMessages( params string[] cats )
	{
		var result = new List<SSvChatMessage>();
		foreach( var cat in cats )
		{
			List<SSvChatMessage> list;
			if( m_messages.TryGetValue( cat, out list ) )
			{
				foreach( var msg in list )
				{
					InsertSorted( result, msg );
				}
			}
		}
		return result;
	}

	private bool Insert( SSvChatMessage msg )
	{
		List<SSvChatMessage> list;
		if( !m_messages.TryGetValue( msg.cat, out list ) )
		{
			list = new List<SSvChatMessage>();
			m_messages.Add( msg.cat, list );
		}

		if( !( msg is ClChatMessage ) && list.Exists( m => !( m is ClChatMessage ) && m.uid == msg.uid ) )
		{
			return false;
		}

		InsertSorted( list, msg );
		while( list.Count > m_max_save_num )
		{
			list.RemoveAt( 0 );
		}
		return true;
	}

	// uidの昇順、同じuidなら後から来たものを後ろへ
	private static void InsertSorted( List<SSvChatMessage> list, SSvChatMessage msg )
	{
		int index = list.Count;
		while( index > 0 && list[ index - 1 ].uid > msg.uid )
		{
			index--;
		}
		list.Insert( index, msg );
	}
}
