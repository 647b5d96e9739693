/*
 * Abstract battle UI panel that shows the points gained on a win and on a loss, each with a title,
 * plus an icon. Init fills these only in PvP or GA battles. Subclasses supply the point strings
 * and the sprite name, and may override the localized titles.
 */
using UnityEngine;

/// <summary>
/// PvPポイント表示
/// </summary>
public abstract class UIPvPPointInfo : BtlUIComponent
{
	// 勝ちの報酬タイトル
	[SerializeField] protected UILabel m_win_title;

	// 負けの報酬タイトル
	[SerializeField] protected UILabel m_lose_title;

	// 勝ちのポイント
	[SerializeField] protected UILabel m_win_point;

	// 負けのポイント
	[SerializeField] protected UILabel m_lose_point;

	// アイコン
	[SerializeField] protected UISprite m_icon;

	protected abstract string GetWinPoint();
	protected abstract string GetLosePoint();
	protected abstract string GetIconSpriteName();

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Init()
	{
		// Outside PvP and GA battles the labels and icon keep whatever the prefab holds.
		if (BtlMain.GetBtlMain ().IsPvPBattle () || BtlMain.GetBtlMain ().IsGABattle ()) {
			m_win_title.text = GetWinTitle ();
			m_lose_title.text = GetLoseTitle ();
			m_win_point.text = GetWinPoint ();
			m_lose_point.text = GetLosePoint ();
			m_icon.spriteName = GetIconSpriteName ();
		}
	}

	public override void Exec()
	{
	}

	/// <summary>
	/// 表示非表示設定.
	/// </summary>
	/// <param name="is_active">If set to <c>true</c> is_active.</param>
	public void SetActive(bool is_active)
	{
		gameObject.SetActive(is_active);
	}

	protected virtual string GetWinTitle()
	{
		return Localization.Get("PVP_POINT_WIN");
	}

	protected virtual string GetLoseTitle()
	{
		return Localization.Get("PVP_POINT_LOSE");
	}
}
