/*
 * Shows the player's raid event rank and points from RaidWork and opens the player ranking when
 * the button is pressed. It also loads a banner texture from an asset bundle in Start and unloads
 * that bundle in OnDestroy, using the same path both times.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaidRankingInfo : MonoBehaviour {

	[SerializeField]
    protected UILabel m_my_point;
	[SerializeField]
	protected UILabel m_my_rank;
	[SerializeField]
	protected UIEventListener m_ranking_button;
	[SerializeField]
	protected UITexture m_banner;

	public static string ASSETBUNDLE_FILE_PATH = "Assets/Download/Textures/IpCollaboration/";

	// Use this for initialization
	void Start () {
		RaidWork raidWork = RaidWork.Data;
		m_my_rank.text = GetRankText( raidWork.EventMyRank );
		m_my_point.text = string.Format( Localization.Get("RAID_RANKING_POINT"), raidWork.EventMyPoint);
		m_ranking_button.onClick = OnClickRankingButton;
		StartCoroutine( LoadBanner() );
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void UnloadBanner() {
		string banner_file = "Ip_collaboration_00.png";
		AssetBundleManager.UnloadFile( ASSETBUNDLE_FILE_PATH + banner_file );
		AssetBundleManager.UnloadExec();
	}

	void OnDestroy() {
		UnloadBanner();
	}

	private IEnumerator LoadBanner() {
		string banner_file = "Ip_collaboration_00.png";
		// Waits for the bundle before loading the file. The "as" cast leaves the banner null if
		// the loaded asset is not a Texture2D.
		yield return StartCoroutine( AssetBundleManager.WaitForLoad( ASSETBUNDLE_FILE_PATH + banner_file , false) );

		Texture banner = ResourceLoader.Load( ASSETBUNDLE_FILE_PATH + banner_file ) as Texture2D;
		m_banner.mainTexture = banner;
	}

	private void OnClickRankingButton( GameObject go ) {
		RankingWindow.OpenPlayerRanking(RankingCountTypeDef.RAID_EVNET_POINT);
	}

	public static string GetRankText( int rank ) {
		// Any rank of zero or below shows the out-of-rank text instead of a number.
		if( rank > 0 ) {
			return string.Format( Localization.Get("RAID_RANKING_RANK"), rank );
		}
		return Localization.Get("LEAGUE_RANK_OUT");
	}
}
