using UnityEngine;
using System;


/// <summary>
/// パレードバナーセル
/// </summary>
public class ParadeBannerCell : MonoBehaviour
{
	/// <summary>
	/// The banner path is this folder plus banner_img plus ".png".
	/// </summary>
	public const string ASSETBUNDLE_FILE_PATH = "Assets/Download/Textures/Collaboration/";
	//--- inspector参照 ---
	//-------------------------------------------------
	/// <summary>
	/// バナー画像
	/// </summary>
	[SerializeField]
	private UITexture m_texture;

	/// <summary>
	/// セルボタン
	/// </summary>
	[SerializeField]
	private UIEventListener m_button;

	/// <summary>
	/// 日付
	/// </summary>
	[SerializeField]
	private UILabel m_date_label;


	/// <summary>
	/// パレードバナーセルデータ
	/// </summary>
	public SvCroProCampaign Data { get ; private set ; }

	/// <summary>
	/// セルボタン押下コールバック
	/// </summary>
	private System.Action<ParadeBannerCell> onClickCell;

	/// <summary>
	/// 先頭で一度だけ呼ばれます
	/// </summary>
	private void Start()
	{
		// The listener is added in Start, so clicks before Start are not handled. onClickCell may
		// still be null until Display runs.
		m_button.onClick += OnClickCell;
	}

	/// <summary>
	/// 値を表示に反映する
	/// </summary>
	public void Display(SvCroProCampaign data, Action<ParadeBannerCell> onClickCell)
	{
		this.Data = data;
		this.onClickCell = onClickCell;

		// If the load fails or the result is not a Texture2D, the texture is set to null.
		m_texture.mainTexture = ResourceLoader.Load(ASSETBUNDLE_FILE_PATH + data.banner_img + ".png") as Texture2D;

		m_date_label.text = GetPeriodString(data) ;
	}

	/// <summary>
	/// 開催期間の文言取得
	/// </summary>
	public string GetPeriodString(SvCroProCampaign data)
	{
		System.DateTime start_time = TimeUtil.GetDateTime(data.start_ts, true);
		System.DateTime end_time = TimeUtil.GetDateTime(data.end_ts, true);

		// The localized text takes {0} as the start time and {1} as the end time, both converted
		// by TimeUtil with flag true.
		return string.Format( Localization.Get( "PARADE_BANNER_CELL_TERM_TEXT" ), start_time, end_time ) ;
	}

	/// <summary>
	/// セルボタンを押した
	/// </summary>
	/// <param name="go">GameObject.</param>
	private void OnClickCell(GameObject go)
	{
		if (onClickCell != null)
		{
			onClickCell(this);
		}
	}
}
