/*
 * Shows a hero's picture and background, loaded from asset bundles. Setup starts a loader for each
 * when the hero ID changes, and Update steps the loaders once per frame and assigns a texture when
 * a load finishes. Each new load unloads the bundle of the previous path, and OnDestroy unloads
 * the current ones. For awakened heroes, the change button swaps between the normal and awakened
 * pictures.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ヒーローテクスチャのセットアップ
/// </summary>
public class HeroInfoHeroTexture : MonoBehaviour
{
	/// <summary> ヒーローテクスチャ</summary>
	[SerializeField] private UITexture m_hero_texture;
	/// <summary>テクスチャ切り替えボタン</summary>
	[SerializeField] private UIEventListener m_tex_change_button;
	/// <summary>ヒーローテクスチャ背景</summary>
	[SerializeField] private UITexture m_hero_tex_bg;
	/// <summary> ヒーローフレームテクスチャ</summary>
	[SerializeField] private GameObject m_hero_tex_frame;

	/// <summary> 表示キャラのテクスチャのパス </summary>
	private string m_crnt_pict_path= string.Empty;
	/// <summary> 背景テクスチャのパス </summary>
	private string m_bg_path = string.Empty;
		/// <summary> テクスチャの非同期読み込み </summary>
	private IEnumerator<Texture2D> m_pict_loader;
	/// <summary> 背景テクスチャの読み込み </summary>
	private IEnumerator<Texture2D> m_bg_loader;
		/// <summary> キャラid </summary>
	private int m_hero_id;
		/// <summary> 現在のキャラの絵が覚醒キャラか </summary>
	private bool is_tex_awoken;
	
	private void Awake()
	{
		m_tex_change_button.onClick = OnChangeTexture;
		Init();
	}

	private void Init()
	{
		m_hero_id = 0;
		is_tex_awoken = false;
	}
	
	void Update()
	{
		if (m_pict_loader != null)
		{
			// When MoveNext returns false the load has finished, and Current is used as the
			// texture.
			if (!m_pict_loader.MoveNext())
			{
				m_hero_texture.mainTexture = m_pict_loader.Current;
			}
		}
		if (m_bg_loader != null)
		{
			if (!m_bg_loader.MoveNext())
			{
				m_hero_tex_bg.mainTexture = m_bg_loader.Current;
			}
		}
	}

		void OnDestroy()
	{
		if(!string.IsNullOrEmpty(m_crnt_pict_path))
		{
			AssetBundleData.Unload(m_crnt_pict_path, true);
		}
		if (!string.IsNullOrEmpty(m_bg_path))
		{
			AssetBundleData.Unload(m_bg_path, true);
		}
	}


	public void Setup(int hero_id)
	{
		//キャラが別ではない場合は処理しない
		if (m_hero_id != hero_id)
		{
			m_hero_id = hero_id;

			bool is_awoken = HeroUtil.IsAwoken(hero_id);
			
			SetHeroTex(m_hero_id, is_awoken);
			SetHeroBg(m_hero_id);
		}
	}

	/// <summary>
	/// 絵の表示関連の初期化
	/// </summary>
	/// <param name="hero_id"></param>
	/// <param name="is_awoken"></param>
	private void SetHeroTex(int hero_id, bool is_awoken)
	{
		//取り合えず今表示している絵を切り離しておく
		m_hero_texture.mainTexture = null;
		
		//覚醒画像の設定
		HeroAwakeningTypeDef type = HeroAwakeningTypeDef.Normal;

		if (is_awoken)
		{
			type = HeroAwakeningTypeDef.Awakening;
		}
		else
		{
			type = HeroAwakeningTypeDef.Normal;
		}

		// Stored so OnChangeTexture can flip to the other picture.
		is_tex_awoken = is_awoken;
			
		SvHeroData hd = BaseDataManager.GetBaseData().heroList[hero_id];

		string path = HeroUtil.GetTexturePath(hd.chara_id, CharacterData.CHARA_TEX_SIZE.LL_SIZE, type);
		
		//情報の読み込み
		if (!string.IsNullOrEmpty(path))
		{
			// The new loader replaces the old one, so an unfinished earlier load is no longer
			// stepped by Update.
			m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>(path, true);
		}

		//前のテクスチャを解放
		if (!string.IsNullOrEmpty(m_crnt_pict_path))
		{
			// The previous bundle is unloaded after the new load has started.
			AssetBundleData.Unload(m_crnt_pict_path, true);
		}

		m_crnt_pict_path = path;
	}


	/// <summary>
	/// ヒーロー背景画像を設定する
	/// </summary>
	private void SetHeroBg(int hero_id)
	{
		//取り合えず今表示している絵を切り離しておく
		m_hero_tex_bg.mainTexture = null;

		// The background path is looked up by hero_id, while the picture path uses the master
		// data's chara_id.
		string path = HeroUtil.GetTexturePath(hero_id, CharacterData.CHARA_TEX_SIZE.LL_BG);

		bool bg_exists = !string.IsNullOrEmpty(path);
		// An empty path hides both the frame and the background, and no background loader is
		// started.
		m_hero_tex_frame.gameObject.SetActive(bg_exists);
		m_hero_tex_bg.gameObject.SetActive(bg_exists);

		if (bg_exists)
		{
			m_bg_loader = AssetBundleManager.LoadAsset<Texture2D>(path, true);
		}

		//前のテクスチャを解放
		if (!string.IsNullOrEmpty(m_bg_path))
		{
			AssetBundleData.Unload(m_bg_path, true);
		}

		//パス情報の設定
		m_bg_path = path;
	}
	
	
	/// <summary>
	/// 通常絵と覚醒絵の切り替え
	/// </summary>
	/// <param name="go">切り替えボタンのGameObject</param>
	private void OnChangeTexture(GameObject go)
	{
		// Only heroes with an awakened form switch pictures; each press flips between the two.
		if (HeroUtil.IsAwoken(m_hero_id))
		{
			SetHeroTex(m_hero_id, !is_tex_awoken);
		}
	}
}
