/*
 * Builds the asset list for the compose scene: one key, the large texture path of TOP_CHARA_ID,
 * paired with a null argument.
 */
using System.Collections.Generic;

/// <summary>
/// 合成シーンで読み込むアセット (AssetBundleManager.Load("compose", args) のキー).
/// </summary>
public class ComposeAssets
{
	// トップのキャラクター
	const int TOP_CHARA_ID = 10100020;

	public static KeyValuePair<string, object>[] GetPaths()
	{
		return new KeyValuePair<string, object>[] {
			new KeyValuePair<string, object>( HeroUtil.GetTexturePath( TOP_CHARA_ID, CharacterData.CHARA_TEX_SIZE.L_SIZE ), null ),
		};
	}
}
