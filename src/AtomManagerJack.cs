/*
 * Claims the reward for a URL scheme through one ConnectBase, then tells the base class whether
 * the scheme is finished. AtomReward returns true as soon as the request is issued. Its callback
 * later gets true on success, after a confirmation dialog, and for every listed or unlisted error
 * code except 107011 and -4, which give false. In AtomManager a false result leaves the scheme
 * stored. IsRewardProcessReady allows sending only outside the tutorial, in the home sim's PLAY
 * sequence, and with no request in flight.
 */
using System;
using UnityEngine;


/// <summary>
/// ジャック用Atomマネージャー
/// </summary>
public class AtomManagerJack : AtomManager
{
	/// <summary>
	/// 通信管理
	/// </summary>
	private ConnectBase m_connect = new ConnectBase();


	/// <summary>
	/// 報酬付与
	/// </summary>
	/// <param name="urlScheme">URLスキーム</param>
	/// <param name="resultCallback">処理後実行コールバック</param>
	/// <returns></returns>
	public override bool AtomReward(string urlScheme, Action<bool> resultCallback)
	{
		LoginUtil.LoginInfo loginInfo = new LoginUtil.LoginInfo(string.Empty, 0);
		string noah_id = string.Empty;
		// The ID sent stays empty unless the handler behaviour is enabled and returns a non-null
		// ID.
		if (((Behaviour)NoahHandler.Instance).enabled)
		{
			noah_id = NoahUnity.Noah.Instance.GetNoahID();
			if (noah_id == null) noah_id = string.Empty;
		}
		m_connect.Request(
			AtomAtomRewardRequest.Create(urlScheme, loginInfo.platform_id, noah_id),
			(bool success, ServerWebResponse resp) =>
		{
			if(success)
			{
				DialogMessage.Open(
					DialogBase.Type.Confirm,
					Localization.Get("ATOM_REWARD_CONTEXT"),
					Localization.Get("ATOM_REWARD_TITLE"),
					Localization.Get("DIALOG_BUTTON_OK"),
					string.Empty,
					null,
					null,
					NGUIText.Alignment.Left,
					UIAnchor.Side.Center,
					PANEL_TYPE.UI_DIALOG,
					true);

				resultCallback(true);
			}
			else
			{
				switch(resp.res_code)
				{
				case 107030:	// 正常に処理されました。
				case 107032:	// 招待者への報酬受取済み
					resultCallback(true);
					break;
				case 107040:	// 招待コードにユーザが紐づいていません。
				case 107041:	// 指定された招待者を超える指示書を得ていません。
				case 107042:	// この招待者の報酬を受け取っています。
				case 107043:	// 招待者の招待コードがありません。
				case 107044:	// アトム・コードが不正です。
					resultCallback(true);
					break;

				case 107011:	// 不正なリクエストです。
					resultCallback(false);
					break;

				case 107031:	// 招待対象が見つかりませんでした。
					resultCallback(true);
					break;

				case 107000:	// サーバーエラーが起こりました。
				case 107001:	// 無効なパラメータが検知されました。
				case 107010:	// 認証処理でエラーが発生しました。
				case -2:		// 通信失敗
				case -1:		// 予期せぬエラー
					resultCallback(true);
					break;

				case -4:		// クライアントのエラー状態。
					resultCallback(false);
					break;

				// Codes not listed also count as finished, so the base class erases the scheme.
				default:
					resultCallback(true);
					break;
				}
			}
		});

		// 処理要求済み
		return true;
	}

	/// <summary>
	/// リクエスト処理中か
	/// </summary>
	/// <returns>リクエスト処理中ならtrue</returns>
	public override bool IsRequestBusy()
	{
		return m_connect.IsConnecting;
	}

	/// <summary>
	/// 報酬送信処理の準備完了か
	/// <para>サーバーへの送信条件を満たしているかどうかの判定に使用する。</para>
	/// </summary>
	/// <returns></returns>
	public override bool IsRewardProcessReady()
	{
		// チュートリアル中は送らない
		if(TutorialManager.IsTutorial)	return false;
		
		// ホーム港にいなかったら送らない
		if(SimMain.GetSimMain() == null || SimMain.GetSimMain().CrntSequence != SIM_SEQ.PLAY)	return false;

		return ! m_connect.IsConnecting;
	}
}
