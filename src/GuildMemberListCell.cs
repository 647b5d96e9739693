/*
 * Renders one row of the guild member list. Setup stores the member, shows the rank number, fills
 * the profile, creates or reuses the hero icon and wires the buttons. The present button appears
 * only when CanPresent allows it. A successful send updates guild points and the shared
 * sent_user_ids array, then calls m_PresentedDelegate. Tapping the row opens the member's profile
 * window, whose close callback is forwarded through m_EditClosedDelegate.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ギルドメンバーリストのセル
/// </summary>
public class GuildMemberListCell : MonoBehaviour
{
	[SerializeField]			private UILabel				m_ranking;
	[SerializeField]			private GuildMemberProfile	m_profile;
	[SerializeField]			private GameObject			m_present_button;
	[SerializeField]			private Transform			m_hero_icon_root;
	[SerializeField]			private UIEventListener		m_button;
	[SerializeField]			private UISprite			m_icon_bg;
	private						HeroIcon					m_hero_icon;
	private						SvGuildMember				m_member;
	public						Action						m_PresentedDelegate = null;
	public						Action<int>					m_EditClosedDelegate = null;

	private ConnectBase m_Connector = new ConnectBase();

	/// <summary>
	/// メンバーデータ
	/// </summary>
	public SvGuildMember MemberData { get { return m_member; } }

	/// <summary>
	/// 設定
	/// </summary>
	public void Setup( int ranking, SvGuildMember member )
	{
		m_member 			= member;

		m_ranking.text		= ranking.ToString();
		m_profile.Setup(member);
		SetHeroIcon(member);
		SetPresentButton(member);
	}

	/// <summary>
	/// 贈り物ボタンの設定
	/// </summary>
	public void SetPresentButton(SvGuildMember member)
	{
		if (CanPresent(member.user_id))
		{
			m_present_button.SetActive(true);
			UIEventListener.Get(m_present_button).onClick = OnClickPresent;
		}
		else
		{
			m_present_button.SetActive(false);
		}
		// The row click is wired on every call, whether or not the present button is shown.
		m_button.onClick				= OnClickButton;
	}

	/// <summary>
	/// sent_user_ids works as fixed slots: non-zero entries are members already sent to, and 0
	/// marks a free slot. For [12, 0, 0], member 12 returns false and member 7 returns true (two
	/// free slots). For [12, 34], anyone else returns false because count is 0.
	/// </summary>
	private bool CanPresent(int member_id)
	{
		// 自分なら不可
		if (member_id == Guild.MyGuildMemberData.user_id) return false;

		// サーバーレスポンスと一致してたら投げてない（不可）
		int count = 0;
		foreach(int id in Guild.GuildData.sent_user_ids)
		{
			if (member_id == id) return false;
			if (id == 0) count++;
		}

		// 送っていない数が0より多ければ可能
		return 0 < count;
	}

	/// <summary>
	/// ヒーローアイコンの作成
	/// </summary>
	private void SetHeroIcon(SvGuildMember member)
	{
		// The icon is created once per cell, and later Setup calls only update it.
		if ( m_hero_icon == null )
		{
			m_hero_icon						= HeroIcon.Create();
			m_hero_icon.transform.parent	= m_hero_icon_root;
			m_hero_icon.transform.localPosition = Vector3.zero;
			m_hero_icon.transform.localScale= new Vector3(1.0f, 1.0f, 1.0f);
			m_hero_icon.SetDepth(m_icon_bg);				// しっかり深度を合わせる.
		}

		m_hero_icon.SetHeroGuild(member.hero_id, member.hero_level, member.hero_rarity, member.hero_job_level, member.hero_awakening_type == (int)HeroAwakeningTypeDef.Awakening, member.roll_status, HeroUtil.GetEventEffectValue_ItemDrop(member.hero_id, false), HeroUtil.GetEventEffectValue_Exp(member.hero_id, false), false);
	}

	/// <summary>
	/// カードを贈る（Clicked）
	/// </summary>
	private void OnClickPresent(GameObject go)
	{
		m_Connector.Request(
			GameGuildSendPresentRequest.Create(m_member.user_id),
			(bool success, ServerWebResponse response) => {
				if (success) {
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get("GUILD_WINDOW_TOP_SEND_PRESENT"), ColorType.InstMessage_Accept );
					// The defined present bonus is added both to the player's own points and to
					// the guild header total.
					Guild.MyGuildMemberData.guild_point += (long)BaseDataManager.GetDefineData(DefineDataType.GUILD_POINT_SEND_PRESENT);
					Guild.GuildData.guild_header.guild_point += (long)BaseDataManager.GetDefineData(DefineDataType.GUILD_POINT_SEND_PRESENT);
					// The array is rebuilt with the member written into the first 0 slot and every
					// other entry copied. Sending to 7 turns [12, 0, 0] into [12, 7, 0]. With no 0
					// slot, the contents stay the same.
					List<int> list = new List<int>();
					bool flag = false;
					foreach(int id in Guild.GuildData.sent_user_ids)
					{
						if (id == 0 && !flag)
						{
							list.Add(m_member.user_id);
							flag = true;
						}
						else
						{
							list.Add(id);
						}
					}
					Guild.GuildData.sent_user_ids = list.ToArray();

					// Called only on success. Failures go to Guild.GuildErrorHandler instead.
					if (m_PresentedDelegate != null) m_PresentedDelegate();
					return;
				}
			},
			false, true, Guild.GuildErrorHandler);
	}

	/// <summary>
	/// ボタンクリック
	/// </summary>
	private void OnClickButton(GameObject go)
	{
		// 各活動記録を見る
		GuildMemberProfileWindow.Open(m_member, EditClosed);
	}

	/// <summary>
	/// メンバー編集を閉じた
	/// </summary>
	private void EditClosed(int change_user_id)
	{
		// Forwards the user id passed back by the profile window, if anything has subscribed.
		if (m_EditClosedDelegate != null) m_EditClosedDelegate(change_user_id);
	}
}
