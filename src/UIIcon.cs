/*
 * Sets a sprite icon from a name with a size suffix, switching atlas for "ab_" names and keeping
 * the aspect ratio. In Start it can join an ancestor's color inheritance and otherwise disables
 * itself.
 */
using UnityEngine;
using System.Text.RegularExpressions;

[RequireComponent(typeof(UISprite))]
public class UIIcon : MonoBehaviour
{
	/// <summary>
	/// \w+ is greedy, so "ab_star_64" gives the name "ab_star" and the size 64.
	/// </summary>
	private const	string PATTERN	= @"(?<name>\w+)_(?<size>\d+)";
	public			UISprite	m_sprite;
	public			bool		followParentColor = true;

	// -------------------------------------------------
	// unity event

	private void Awake()
	{
		// Disabled before Start, the component skips its color-inheritance setup until it is
		// enabled again.
		if ( false == followParentColor ) this.enabled = false;

		m_sprite = GetComponent<UISprite>();															// このUIIconの描画オブジェクトを保持しておく。（色設定用）
	}
	
	private void Start () 
	{
		NGUIColorInheritance p = NGUITools.FindInParents<NGUIColorInheritance>( transform.parent );		// 先祖をチェックして、色は引き受ける。
		if ( p != null )
		{
			m_sprite.color	= Color.white;	// 色は親に任せる。
			p.AddChild	( transform );																	// プロクシ対象になる。
			p.enabled	= true;																			// 'color 継承を機能させる（あるいは継続させる）
		}
		else
		{
			this.enabled = false;																		// 色継承から除外する（間違ってプレハブに付けた時とか）
		}
	}

	// -------------------------------------------------

	// 設定対象UIのスプライトを s にしたものに置き換える。→アトラスの切り替え、
	// 設定されているレシオに於いてサイズを拡大縮小を行う

	public void SetIcon( string name )
	{
		Regex	regex	= new Regex	( PATTERN );
		Match	m		= regex.Match( name );
		// A name that does not match gives size 0 and an empty sprite name.
		int		size	= m.Groups["size"].Value.ToInt( 0 );
		string	s		= m.Groups["name"].Value;
		
		// Names starting with "ab_" are looked up in the asset-bundle icon atlas, which has to be
		// assigned before the sprite is set.
		if ( s.IndexOf("ab_") == 0 ) ReasignAssetBundleAtlas();
		
		// アイコンをアトラスから、設定
		m_sprite.spriteName	= s;

		// さいずとスプライトの設定
		UISpriteData sprite = m_sprite.atlas.GetSprite ( s );
		if ( sprite != null )
		{
			// The height is the size and the width follows the aspect ratio: a 100x50 sprite at
			// size 64 becomes 128x64.
			float ratio			= (float)sprite.width / (float)sprite.height;
			m_sprite.width		= (int)( size * ratio );
		}
		else
		{
			m_sprite.width		= size;
		}
		
		m_sprite.height			= size;
	}
	
	private void ReasignAssetBundleAtlas()
	{	
		GameObject prefab	= (GameObject)ResourceLoader.Load("Assets/Download/Textures/Common/Icon/AbIcon.prefab");
		
		// 差し替え
		m_sprite.atlas		= prefab.GetComponent<UIAtlas>();
	}
	
	public void SetDepth ( int depth )
	{
		m_sprite.depth = depth;
	}
}
