/*
 * ChatMessageProcessor tags are built and parsed back, and ChatManager and ChatDummyCommData are
 * driven against a ReplyServer that answers from m_replies. Each request gets the value of the
 * first entry whose key ends its path, so the order of Reply calls matters. The constructor and
 * Dispose both reset EngineHost, so no engine objects carry over between tests. StartChatServer
 * must run before any chat request because it points NetworkContext.chatURL at the listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Tag = ChatMessageProcessor.Tag;

// Chat tags made and read back, and ChatManager's connection steps against a small chat server on
// 127.0.0.1 that answers each step with the test's own reply.
[Collection("Engine")]
public class ChatTests : IDisposable
{
	/// <summary>
	/// Stays null in tests that never call StartChatServer, which is why Dispose checks it first.
	/// </summary>
	ReplyServer m_listener;
	readonly List<KeyValuePair<string, string>> m_replies = new List<KeyValuePair<string, string>>();

	public ChatTests()
	{
		EngineHost.Reset();
		ChatColor.Setup();
	}

	public void Dispose()
	{
		if (m_listener != null) m_listener.Dispose();
		EngineHost.Reset();
	}

	void StartChatServer()
	{
		ClearAccessManagerSlots();
		// First throws when no key matches. "ChatEntry.do" also ends with ".do", so a catch-all
		// ".do" registered earlier would answer every request in its place.
		m_listener = new ReplyServer(request => m_replies.First(r => request.Url.AbsolutePath.EndsWith(r.Key)).Value);
		NetworkContext.chatURL = m_listener.RootURL + "socialsv/";
		new GameObject("network").AddComponent<ServerWebAccessInitializer>();
		EngineHost.RunFrames(2);
	}

	void Reply(string path_end, string json)
	{
		m_replies.Add(new KeyValuePair<string, string>(path_end, json));
	}

	static SSvChatMessage Message(string msg)
	{
		return new SSvChatMessage { uid = 1, cat = ChatCategoryName.INVITATION, user_id = 7, user = "Bob", msg = msg };
	}

	[Fact]
	public void InvitationTagIsMadeAndParsedBack()
	{
		string msg = "Join us " + ChatMessageProcessor.CreateInvitaionTag(12, new object[] { "a|b <c>" });

		Assert.True(ChatMessageProcessor.ContainsChatTag(msg));
		// The parse yields a User tag from user_id 7, the plain "Join us " text as None, then the
		// invitation with id 12.
		Assert.True(ChatMessageProcessor.TryParse(Message(msg), out Tag.ParseData[] tags));
		Assert.Equal(new[] { Tag.Type.User, Tag.Type.None, Tag.Type.Invitation }, tags.Select(t => t.tag_type));
		Assert.Equal(7, tags[0].id);
		Assert.Equal(12, tags[2].id);
		// The option holds '|', '<' and '>', the characters that delimit a tag, and still comes
		// back unchanged.
		Assert.Equal("a|b <c>", tags[2].options[0]);
		Assert.Equal(1, tags[2].cell_type);
	}

	[Fact]
	public void MalformedTagFailsTheParse()
	{
		// The closing '>' is missing, and the out array is left null on failure.
		Assert.False(ChatMessageProcessor.TryParse(Message("<invitation=12|open"), out Tag.ParseData[] tags));
		Assert.Null(tags);
		// The id is not a number.
		Assert.False(ChatMessageProcessor.TryParse(Message("<invitation=x|hi>"), out tags));
		// The options part after '|' is absent.
		Assert.False(ChatMessageProcessor.TryParse(Message("<invitation=12>"), out tags));
	}

	// The chat manager through entry, start (with its block list) and one message reply.
	ChatManager RunChat(string max_save_num, string black_list, string messages)
	{
		StartChatServer();
		// The tables SetBaseData reads without a check, empty; and the chat settings.
		BaseData base_data = NewBaseData();
		base_data.chatList = new[] { new SvChatData { max_message = 50, max_save_num = max_save_num } };
		BaseDataManager.SetBaseData(base_data);
		Reply("ChatEntry.do", "{\"res\":0,\"key\":\"k1\"}");
		Reply("Start.do", "{\"res\":0,\"room\":[],\"black_list\":" + black_list + "}");
		Reply("GroupRoomList.do", "{\"res\":0,\"group_room_array\":[]}");
		// The catch-all answers the message request, and it must come last so the specific paths
		// above match first.
		Reply(".do", "{\"res\":0,\"interval\":60,\"chat\":[" + messages + "]}");

		ChatManager chat = new GameObject("chat").AddComponent<ChatManager>();
		// A zero interval means the first message request is not held back.
		chat.m_CommIntervalNormal = 0f;
		bool updated = false;
		chat.OnMessageUpdated = () => updated = true;
		EngineHost.RunFrames(1);
		chat.Enable = true;

		Assert.True(EngineHost.RunUntil(() => updated, 200000));
		return chat;
	}

	[Fact]
	public void ChatReplyFillsTheMessageListByCategoryAndUid()
	{
		ChatManager chat = RunChat("2", "[]",
			"{\"uid\":7,\"cat\":\"wg\",\"user_id\":2,\"user\":\"B\",\"msg\":\"three\"},"
			+ "{\"uid\":3,\"cat\":\"wg\",\"user_id\":1,\"user\":\"A\",\"msg\":\"one\"},"
			+ "{\"uid\":4,\"cat\":\"w\",\"user_id\":1,\"user\":\"A\",\"msg\":\"all\"},"
			+ "{\"uid\":5,\"cat\":\"wg\",\"user_id\":2,\"user\":\"B\",\"msg\":\"two\"}");
		Assert.True(chat.IsAvaliable);
		// At most max_save_num (2) a category, the oldest dropped; categories merged by uid.
		Assert.Equal(new long[] { 5, 7 }, chat.GetMessageList(ChatCategoryName.CHANNEL).Select(m => m.uid));
		// In CHANNEL, uid 3 is the oldest of three and max_save_num is 2, so 5 and 7 remain.
		// Adding ALL's uid 4 and sorting by uid gives 4, 5, 7.
		Assert.Equal(new long[] { 4, 5, 7 }, chat.GetMessageList(ChatCategoryName.CHANNEL, ChatCategoryName.ALL).Select(m => m.uid));
		// Uid 7 is the highest uid kept in CHANNEL.
		Assert.Equal(7, chat.GetPrevMessage(ChatCategoryName.CHANNEL).uid);
	}

	[Fact]
	public void DummyChatCreatesAGroupRoomThroughTheChatServer()
	{
		StartChatServer();
		Reply("GroupRoomCreate.do", "{\"res\":0,\"group_room_array\":[{\"chan\":3,\"title\":\"crew\",\"user_num\":1}]}");
		ChatDummyCommData comm = new GameObject("chat").AddComponent<ChatDummyCommData>();
		// The value stays null until the create callback runs, so RunUntil can tell "not answered
		// yet" apart from a failure.
		bool? created = null;

		Assert.True(comm.RequestGroupRoomCreate(3, "crew", "", success => created = success));
		Assert.True(EngineHost.RunUntil(() => created != null, 200000));
		Assert.True(created);
		Assert.Equal(new[] { "crew" }, comm.GroupRoomList.Select(r => r.title));
	}

	[Fact]
	public void MessagesOfUsersOnTheChatStartBlackListAreDropped()
	{
		ChatManager chat = RunChat("5", "[2]",
			"{\"uid\":3,\"cat\":\"w\",\"user_id\":1,\"user\":\"A\",\"msg\":\"hello\"},"
			+ "{\"uid\":4,\"cat\":\"w\",\"user_id\":2,\"user\":\"B\",\"msg\":\"blocked\"}");
		// The user_id of uid 4 is 2, which is on the Start black list, so only uid 3 is kept.
		Assert.Equal(new long[] { 3 }, chat.GetMessageList(ChatCategoryName.ALL).Select(m => m.uid));
	}
}
