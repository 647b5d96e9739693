/*
 * Builds crew avatar visuals from per-crew prefabs: a base texture plus hair and up to three
 * accessories layered in front of or behind it. AvatarPlacer holds the layering rules shared by
 * the sprite-based SizeS and texture-based SizeL placers, which load assets, fill each slot and
 * clone extra accessory widgets when several accessories share a position. The static Create
 * overloads instantiate a crew prefab and give its placer data to a CrewTextureHandler and call
 * LoadRequest; AttachTo additionally reparents the handler's parts under an existing UITexture,
 * scales them to it and destroys the temporary instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



/// <summary>
/// 緑隊員テクスチャ制御クラス
/// </summary>
public class CrewTexture : UITexture
{
	/// <summary>
	/// Chooses both the prefab table and which placer AttachTo copies; Create returns null for any
	/// other value.
	/// </summary>
	public enum Size {
		S,
		L,
	}

	/// <summary>
	/// アバター構成パーツを配置、保持するクラス
	/// </summary>
	public abstract class AvatarPlacer
	{
		/// <summary>
		/// 前階層のテクスチャから見たhair(襟足)の深度増加値
		/// </summary>
		public const int HAIR_DEPTH = 9;

		/// <summary>
		/// サイズ毎に設定されていた深度
		/// </summary>
		public int base_depth;

		/// <summary>
		/// パーツのロード
		/// </summary>
		public abstract void Load( CrewVisual data );

		/// <summary>
		/// Returns what Load stored for the base layer, so it only has meaning after Load has run.
		/// </summary>
		public abstract Texture2D GetBaseTexture();

		/// <summary>
		/// 使用するパーツのTransformを集める
		/// </summary>
		/// <returns>パーツのTransform一覧.</returns>
		public List<Transform> CorrectPartsWidgets( CrewVisual data )
		{
			// Hair is always added, but accessories are added only when GetAccessory returns a
			// transform, that is, when the accessory is non-null and positioned TOP or UNDER.
			var parts = new List<Transform>();
			System.Action<Transform> add_part = ( trs ) =>
			{
				if( trs != null )
					parts.Add( trs );
			};

			// 毛
			parts.Add( GetHair() );

			// アクセサリー１
			add_part( GetAccessory( data.Accessory_1, 0 ) );

			// アクセサリー２
			//	1つ目と位置の種別が同じかチェック
			int dupe_check = GetSamePositionCount( data.Accessory_2, data.Accessory_1 );
			// The slot index is the count of earlier accessories at the same position. For
			// example, TOP, UNDER, TOP gives slots 0, 0, 1. For slots 1 and 2, GetTop or GetUnder
			// clones the slot-0 widget.
			add_part( GetAccessory( data.Accessory_2, dupe_check ) );

			// アクセサリー３
			//	1つ目2つ目と位置の種別が同じかチェック
			dupe_check = GetSamePositionCount( data.Accessory_3, data.Accessory_1, data.Accessory_2 );
			add_part( GetAccessory( data.Accessory_3, dupe_check ) );

			return parts;
		}

		/// <summary>
		/// Recomputes the same slot indices as CorrectPartsWidgets, because slots 1 and 2 only
		/// reference widgets once GetTop/GetUnder has cloned them or CopyFrom has copied them.
		/// </summary>
		public void Set( CrewVisual data )
		{
			// 毛
			SetHair( data.CrewType, data.BaseVisual );
			// アクセサリー１
			SetAccessory( data.Accessory_1, 0 );
			// アクセサリー２
			//	1つ目と位置の種別が同じかチェック
			int dupe_check = GetSamePositionCount( data.Accessory_2, data.Accessory_1 );
			SetAccessory( data.Accessory_2, dupe_check );
			// アクセサリー３
			//	1つ目2つ目と位置の種別が同じかチェック
			dupe_check = GetSamePositionCount( data.Accessory_3, data.Accessory_1, data.Accessory_2 );
			SetAccessory( data.Accessory_3, dupe_check );
		}

		/// <summary>
		/// 指定したアクセサリと同位置のアクセサリをいくつ持っているかチェック
		/// </summary>
		/// <returns>0～2</returns>
		int GetSamePositionCount( CrewAccessoryData acce, params CrewAccessoryData[] targets )
		{
			// A null accessory counts 0 and null targets are skipped, so the result ranges from 0
			// to the number of targets passed, which is at most 2 in the callers here.
			if( acce == null )
				return 0;

			int ret = 0;
			foreach( var target in targets )
			{
				if( target == null )
					continue;

				if( target.pos == acce.pos )
					++ret;
			}

			return ret;
		}

		/// <summary>
		/// アクセサリーの画像設定
		/// </summary>
		protected void SetAccessory( CrewAccessoryData acce, int index )
		{
			if( acce == null )
				return;

			// Positions other than TOP and UNDER are ignored, so no image is set for them.
			if( acce.pos == CREW_ACCESSORY_POS.TOP )
			{
				SetTop( acce, index );
			}
			else if( acce.pos == CREW_ACCESSORY_POS.UNDER )
			{
				SetUnder( acce, index );
			}
		}

		/// <summary>
		/// アクセサリーParts取得
		/// </summary>
		protected Transform GetAccessory( CrewAccessoryData acce, int index )
		{
			// Returns null for a null accessory or for an unhandled position; CorrectPartsWidgets
			// drops such nulls.
			Transform ret = null;
			if( acce == null )
				return ret;

			if( acce.pos == CREW_ACCESSORY_POS.TOP )
			{
				ret = GetTop( index );
			}
			else if( acce.pos == CREW_ACCESSORY_POS.UNDER )
			{
				ret = GetUnder( index );
			}

			return ret;
		}

		/// <summary>
		/// 襟足テクスチャ読み込み
		/// </summary>
		/// <param name="crew_type">0～3</param>
		/// <param name="base_visual_id">0,1</param>
		protected abstract void SetHair( int crew_type, int base_visual_id );

		/// <summary>
		/// 前面アクセテクスチャ読み込み
		/// </summary>
		/// <param name="index">0～2</param>
		protected abstract void SetTop( CrewAccessoryData acce, int index );

		/// <summary>
		/// 背面アクセテクスチャ読み込み
		/// </summary>
		/// <param name="index">0～2</param>
		protected abstract void SetUnder( CrewAccessoryData acce, int index );

		/// <summary>
		/// 保持する襟足Partsを取得
		/// </summary>
		protected abstract Transform GetHair();

		/// <summary>
		/// 前面アクセPartsを取得
		/// </summary>
		/// <param name="index">0～2</param>
		protected abstract Transform GetTop( int index );

		/// <summary>
		/// 背面アクセPartsを取得
		/// </summary>
		/// <param name="index">0～2</param>
		protected abstract Transform GetUnder( int index );
	}

	/// <summary>
	/// S
	/// </summary>
	[Serializable]
	public class SizeS : AvatarPlacer
	{
		/// <summary>
		/// Joined with CrewVisual.AccessoryAtlasName both in Load and in GetAssetPathes, so the
		/// listed path matches the one loaded.
		/// </summary>
		public const string ATLAS_PATH = "Assets/Download/Textures/Crew/Atlas/";

		//================================
		public UISprite m_hair;

		public UISprite m_top_acce;
		/// <summary>
		/// Slot 0 is assigned in the inspector; slots 2 and 3 are hidden and are filled by
		/// GetTop/GetUnder clones or by CopyFrom.
		/// </summary>
		[HideInInspector]
		public UISprite m_top_acce_2;
		[HideInInspector]
		public UISprite m_top_acce_3;

		public UISprite m_under_acce;
		[HideInInspector]
		public UISprite m_under_acce_2;
		[HideInInspector]
		public UISprite m_under_acce_3;

		//-------------------------------

		public UIAtlas m_atlas;

		/// <summary>
		/// The base is the only standalone texture here; hair and accessories are sprites taken
		/// from m_atlas.
		/// </summary>
		private Texture2D m_base_tex;

		public override void Load( CrewVisual data )
		{
			// The atlas is loaded only when none is set, so an atlas assigned in the inspector or
			// copied by CopyFrom is kept even when data names another one.
			if( m_atlas == null )
			{
				var acce_res = ResourceLoader.Load( ATLAS_PATH + data.AccessoryAtlasName ) as GameObject;
				var atlas = acce_res.GetComponent<UIAtlas>();
				m_atlas = atlas;
			}

			m_base_tex = ResourceLoader.Load( GetBasePath( data.CrewType, data.BaseVisual ) ) as Texture2D;
		}

		/// <summary>
		/// Lists the same two assets that Load reads. For example, crew type 2 with base visual 1
		/// gives the atlas prefab path and .../S/s_crew_base_2_1.png.
		/// </summary>
		public static List<string> GetAssetPathes( CrewVisual data )
		{
			return new List<string>()
			{
				ATLAS_PATH + data.AccessoryAtlasName,
				GetBasePath( data.CrewType, data.BaseVisual )
			};
		}

		/// <summary>
		/// Copies references to the atlas and widgets only, not m_base_tex or base_depth, so both
		/// placers point at the same sprite objects.
		/// </summary>
		public void CopyFrom( SizeS target )
		{
			m_atlas = target.m_atlas;

			m_hair = target.m_hair;
			m_top_acce = target.m_top_acce;
			m_under_acce = target.m_under_acce;

			m_top_acce_2 = target.m_top_acce_2;
			m_under_acce_2 = target.m_under_acce_2;

			m_top_acce_3 = target.m_top_acce_3;
			m_under_acce_3 = target.m_under_acce_3;
		}

		public static string GetBasePath( int crew_type, int base_visual_id )
		{
			return string.Format( "Assets/Download/Textures/Crew/S/s_crew_base_{0}_{1}.png", crew_type, base_visual_id );
		}

		public override Texture2D GetBaseTexture()
		{
			return m_base_tex;
		}


		//================================
		// ここから先はSerialize使わない。

		protected override void SetHair( int crew_type, int base_visual_id )
		{
			// For example, crew type 1 with base visual 0 looks up the sprite s_crew_hair_1_0 in
			// m_atlas.
			var sprite_name = string.Format( "s_crew_hair_{0}_{1}", crew_type, base_visual_id );
			SetImage( m_hair, sprite_name, HAIR_DEPTH );
		}

		protected override void SetTop( CrewAccessoryData acce, int index )
		{
			var sprite_name = string.Format( "s_crew_acces_top_{0}_{1}", acce.crew_type, acce.number );
			UISprite target_sprite;
			switch( index )
			{
				case 0: target_sprite = m_top_acce; break;
				case 1: target_sprite = m_top_acce_2; break;
				case 2: target_sprite = m_top_acce_3; break;
				default: target_sprite = null; break;
			}
			// The accessory's priority is added to base_depth, which orders it against the hair
			// drawn at HAIR_DEPTH (9).
			SetImage( target_sprite, sprite_name, acce.priority );
		}

		protected override void SetUnder( CrewAccessoryData acce, int index )
		{
			string sprite_name = string.Format( "s_crew_acces_under_{0}_{1}", acce.crew_type, acce.number );
			UISprite target_sprite;
			switch( index )
			{
				case 0: target_sprite = m_under_acce; break;
				case 1: target_sprite = m_under_acce_2; break;
				case 2: target_sprite = m_under_acce_3; break;
				default: target_sprite = null; break;
			}
			SetImage( target_sprite, sprite_name, acce.priority );
		}

		protected override Transform GetHair()
		{
			return m_hair.transform;
		}

		protected override Transform GetTop( int index )
		{
			if( index == 0 )
			{
				return m_top_acce.transform;
			}
			else if( index == 1 )
			{
				// The clone shares the slot-0 widget's parent and local transform, and is stored
				// so SetTop can later write the sprite into it.
				var tex = Duplicate<UISprite>( m_top_acce.gameObject );
				m_top_acce_2 = tex;
				return tex.transform;
			}
			else if( index == 2 )
			{
				var tex = Duplicate<UISprite>( m_top_acce.gameObject );
				m_top_acce_3 = tex;
				return tex.transform;
			}
			return null;
		}

		protected override Transform GetUnder( int index )
		{
			if( index == 0 )
			{
				return m_under_acce.transform;
			}
			else if( index == 1 )
			{
				var tex = Duplicate<UISprite>( m_under_acce.gameObject );
				m_under_acce_2 = tex;
				return tex.transform;
			}
			else if( index == 2 )
			{
				var tex = Duplicate<UISprite>( m_under_acce.gameObject );
				m_under_acce_3 = tex;
				return tex.transform;
			}
			return null;
		}

		private void SetImage( UISprite target, string spr_name, int prio )
		{
			// With base_depth 10, the hair ends up at depth 19 and an accessory with priority 3 at
			// depth 13.
			target.atlas = m_atlas;
			target.spriteName = spr_name;
			target.depth = base_depth + prio;
		}


	}


	//===============================================================
	[Serializable]
	public class SizeL : AvatarPlacer
	{
		//----------------------------
		public UITexture m_hair;
		public UITexture m_top_acce;
		public UITexture m_under_acce;
		/// <summary>
		/// Key of the base texture in m_textures, stored so that GetBaseTexture can find it.
		/// </summary>
		private string m_base_path;

		[HideInInspector]
		public UITexture m_top_acce_2;
		[HideInInspector]
		public UITexture m_under_acce_2;

		[HideInInspector]
		public UITexture m_top_acce_3;
		[HideInInspector]
		public UITexture m_under_acce_3;

		//----------------------------
		public Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();

		//----------------------------
		public override void Load( CrewVisual data )
		{
			// Each path is also the dictionary key that SetHair/SetTop/SetUnder rebuild, so only
			// the accessories present in this data have textures.
			var paths = GetAssetPathes( data );
			foreach( var path in paths )
			{
				m_textures[path] = ResourceLoader.Load( path ) as Texture2D;
			}
			m_base_path = GetBasePath( data.CrewType, data.BaseVisual );
		}

		/// <summary>
		/// Paths come out in the order base, hair, then each non-null TOP/UNDER accessory. For
		/// example, type 0, visual 1 with a TOP accessory number 3 gives l_crew_base_0_1,
		/// l_crew_hair_0_1 and l_crew_acces_top_0_3 (.png under .../L/).
		/// </summary>
		public static List<string> GetAssetPathes( CrewVisual data )
		{
			List<string> ret = new List<string>();
			System.Action<CrewAccessoryData> acce_path_get = ( cad ) =>
			{
				if( cad != null )
				{
					if( cad.pos == CREW_ACCESSORY_POS.TOP )
					{
						ret.Add( GetTopPath( cad.crew_type, cad.number ) );
					}else if( cad.pos == CREW_ACCESSORY_POS.UNDER )
					{
						ret.Add( GetUnderPath( cad.crew_type, cad.number ) );
					}
				}
			};

			ret.Add( GetBasePath( data.CrewType, data.BaseVisual ) );
			ret.Add( GetHairPath( data.CrewType, data.BaseVisual ) );

			acce_path_get( data.Accessory_1 );
			acce_path_get( data.Accessory_2 );
			acce_path_get( data.Accessory_3 );

			return ret;
		}

		/// <summary>
		/// This is the file name without folder or extension; GetBasePath wraps it.
		/// </summary>
		public static string GetBaseName( int crew_type, int base_visual_id )
		{
			return string.Format( "l_crew_base_{0}_{1}", crew_type, base_visual_id );
		}

		public static string GetBasePath( int crew_type, int base_visual_id )
		{
			return "Assets/Download/Textures/Crew/L/" + GetBaseName( crew_type, base_visual_id ) + ".png";
		}

		private static string GetHairPath( int crew_type, int base_visual_id )
		{
			return string.Format( "Assets/Download/Textures/Crew/L/l_crew_hair_{0}_{1}.png", crew_type, base_visual_id );
		}

		private static string GetTopPath( int crew_type, int acce_number )
		{
			return string.Format( "Assets/Download/Textures/Crew/L/l_crew_acces_top_{0}_{1}.png", crew_type, acce_number );
		}

		private static string GetUnderPath( int crew_type, int acce_number )
		{
			return string.Format( "Assets/Download/Textures/Crew/L/l_crew_acces_under_{0}_{1}.png", crew_type, acce_number );
		}

		public override Texture2D GetBaseTexture()
		{
			// The dictionary indexer throws KeyNotFoundException when Load has not stored this
			// path.
			return m_textures[m_base_path];
		}

		/// <summary>
		/// Copies widget references only; m_textures and m_base_path are not copied.
		/// </summary>
		public void CopyFrom( SizeL target )
		{
			m_hair = target.m_hair;
			m_top_acce = target.m_top_acce;
			m_under_acce = target.m_under_acce;

			m_top_acce_2 = target.m_top_acce_2;
			m_under_acce_2 = target.m_under_acce_2;

			m_top_acce_3 = target.m_top_acce_3;
			m_under_acce_3 = target.m_under_acce_3;
		}

		protected override void SetHair( int crew_type, int base_visual_id )
		{
			var path = GetHairPath( crew_type, base_visual_id );
			// The same data must have gone through Load, otherwise the dictionary lookup throws.
			SetImage( m_textures[path], m_hair, HAIR_DEPTH );
		}

		protected override void SetTop( CrewAccessoryData acce, int index )
		{
			var path = GetTopPath( acce.crew_type, acce.number );
			UITexture target;
			switch( index )
			{
				case 0: target = m_top_acce; break;
				case 1: target = m_top_acce_2; break;
				case 2: target = m_top_acce_3; break;
				default: target = null; break;
			}
			SetImage( m_textures[path], target, acce.priority );
			
		}

		protected override void SetUnder( CrewAccessoryData acce, int index )
		{
			var path = GetUnderPath( acce.crew_type, acce.number );
			UITexture target;
			switch( index )
			{
				case 0: target = m_under_acce; break;
				case 1: target = m_under_acce_2; break;
				case 2: target = m_under_acce_3; break;
				default: target = null; break;
			}
			SetImage( m_textures[path], target, acce.priority );
		}

		protected override Transform GetHair()
		{
			return m_hair.transform;
		}

		protected override Transform GetTop( int index )
		{
			if( index == 0 )
			{
				return m_top_acce.transform;
			}
			else if( index == 1 )
			{
				// As in SizeS, extra slots are clones of the slot-0 widget, kept so SetTop can
				// assign a texture to them.
				var tex = Duplicate<UITexture>( m_top_acce.gameObject );
				m_top_acce_2 = tex;
				return tex.transform;
			}
			else if( index == 2 )
			{
				var tex = Duplicate<UITexture>( m_top_acce.gameObject );
				m_top_acce_3 = tex;
				return tex.transform;
			}
			return null;
		}

		protected override Transform GetUnder( int index )
		{
			if( index == 0 )
			{
				return m_under_acce.transform;
			}
			else if( index == 1 )
			{
				var tex = Duplicate<UITexture>( m_under_acce.gameObject );
				m_under_acce_2 = tex;
				return tex.transform;
			}
			else if( index == 2 )
			{
				var tex = Duplicate<UITexture>( m_under_acce.gameObject );
				m_under_acce_3 = tex;
				return tex.transform;
			}
			return null;
		}

		private void SetImage( Texture2D texture, UITexture target, int prio )
		{
			// Uses the same depth rule as SizeS: base_depth plus the priority, or plus HAIR_DEPTH
			// for hair.
			target.mainTexture = texture;
			target.depth = base_depth + prio;
		}
	}


	//===============================================================
	#region field

	//================================
	private const string TEXTURE_PATH = "Assets/Download/Textures/Crew";

	private const string PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/Crew";

	private const string PREFAB_S = "Assets/Resources/Prefabs/Interfaces/Crew/S/";

	private const string PREFAB_L = "Assets/Resources/Prefabs/Interfaces/Crew/L/";
	
	/// <summary>
	/// Maps crew id to its small icon prefab; LoadPrefabs fills it.
	/// </summary>
	private static Dictionary<int, UnityEngine.Object> s_prefabs_s;
	private static UnityEngine.Object[] s_prefabs_l;

	/// <summary>
	/// Set on each crew prefab; AttachTo reads it to decide which placer to copy into the handler.
	/// </summary>
	public Size size;
	public SizeS size_s;
	public SizeL size_l;
	
	#endregion

	/// <summary>
	/// プレハブ読み込み
	/// </summary>
	private static void LoadPrefabs()
	{
		// When crewList is null, returns without creating the dictionary.
		var crew_list = BaseDataManager.GetBaseData().crewList;
		if( crew_list == null )
		{
			return;
		}
		var size = crew_list.Count - 1;

		s_prefabs_s = new Dictionary<int, UnityEngine.Object>( size );

		foreach( var item in crew_list )
		{
			// Keyed by crew id, so a duplicate key would make Add throw. The path is PREFAB_S plus
			// s_icon_prefab plus ".prefab".
			s_prefabs_s.Add( item.Key, ResourceLoader.Load( PREFAB_S + item.Value.s_icon_prefab + ".prefab" ) );
		}
	}

	/// <summary>
	/// Parts複製
	/// </summary>
	private static T Duplicate<T>( GameObject original ) where T : MonoBehaviour
	{
		// The clone takes the original's parent and local transform so it overlays it exactly.
		// GetComponent returns null when T is not on the clone's root.
		var obj = Instantiate( original );

		obj.transform.parent = original.transform.parent;	// 元と同じParentに
		obj.transform.localPosition = original.transform.localPosition;
		obj.transform.localRotation = original.transform.localRotation;
		obj.transform.localScale = original.transform.localScale;

		return obj.GetComponent<T>();
	}


	/// <summary>
	/// 緑隊員テクスチャ(1隊員分)を生成
	/// </summary>
	private static CrewTexture Create( int crew_id, Size size )
	{
		// LoadPrefabs runs whenever s_prefabs_l is null.
		if( s_prefabs_l == null )
		{
			LoadPrefabs();
		}

		GameObject result_object;
		if( size == Size.S )
		{
			// An id missing from the dictionary throws KeyNotFoundException, and the instance is
			// cast to GameObject.
			result_object = Instantiate( s_prefabs_s[crew_id] ) as GameObject;
		}
		else if( size == Size.L )
		{
			result_object = Instantiate( s_prefabs_l[crew_id] ) as GameObject;
		}
		else
		{
			return null;
		}
		// The prefab root must carry a CrewTexture for callers to get a non-null result.
		return result_object.GetComponent<CrewTexture>();
	}

	/// <summary>
	/// 遅延読み込み等が不要な場合のAttach関数
	/// </summary>
	public static CrewTextureHandler AttachTo( UITexture target, CrewVisual data, Size size, bool auto_apply = false )
	{
		// A null target logs an error and returns null; a null from Create also ends the attach
		// with null.
		if( target == null )
		{
			Debug.LogError( "target cannot be null." );
			return null;
		}

		var new_tex = Create( data.CrewId, size );
		if( new_tex == null )
			return null;

		// 作成
		var handler = target.gameObject.GetComponent<CrewTextureHandler>();
		// An existing handler on the target is reused, and its placer object is overwritten
		// through CopyFrom instead of being replaced.
		if( handler == null )
		{
			handler = target.gameObject.AddComponent<CrewTextureHandler>();
		}

		// Only the placer that matches the prefab's own size is copied.
		if( new_tex.size == CrewTexture.Size.L )
		{
			if( handler.size_l == null )
			{
				handler.size_l = new CrewTexture.SizeL();
			}
			handler.size_l.CopyFrom( new_tex.size_l );
		}
		else if( new_tex.size == CrewTexture.Size.S )
		{
			if( handler.size_s == null )
			{
				handler.size_s = new CrewTexture.SizeS();
			}
			handler.size_s.CopyFrom( new_tex.size_s );
		}

		handler.auto_apply = auto_apply;
		// Called before the reparenting loop, which works on whatever m_using_parts holds after
		// this request.
		handler.LoadRequest( data, size );

		// サイズ調整
		float scale_x = (float)target.width / new_tex.width;
		float scale_y = (float)target.height / new_tex.height;

		foreach( var parts in handler.m_using_parts )
		{
			// Setting a parent in Unity keeps the world transform, so the local position and
			// rotation are saved and restored to keep the part's placement relative to its new
			// parent.
			var save_pos = parts.localPosition;
			var save_rot = parts.localRotation;
			parts.parent = target.transform;
			parts.transform.localScale = new Vector3( scale_x, scale_y, 1.0f );
			parts.transform.localPosition = save_pos;
			parts.transform.localRotation = save_rot;
		}

		// The component is added once, and its target is set only when it is created; OnEnable is
		// sent on every attach, even when the component already existed.
		var inheritance_script = target.GetComponent<NGUIColorInheritance>();
		if( inheritance_script == null )
		{
			inheritance_script = target.gameObject.AddComponent<NGUIColorInheritance>();
			inheritance_script.target = target;
		}
		inheritance_script.SendMessage( "OnEnable" );

		// The parts moved under target above are no longer children of this temporary instance, so
		// destroying it does not take them with it.
		Destroy(new_tex.gameObject);

		return handler;
	}


	/// <summary>
	/// 1隊員分のテクスチャを作成
	/// </summary>
	/// <param name="data">隊員の見た目データ</param>
	/// <param name="size">テクスチャサイズ</param>
	/// <param name="auto_apply">自動適用するか</param>
	/// <returns>作成したハンドラ。作成できなかった場合はnull</returns>
	public static CrewTextureHandler Create( CrewVisual data, Size size, bool auto_apply = false )
	{
		// Unlike AttachTo, the handler sits on the new prefab instance itself and shares its
		// SizeS/SizeL objects instead of copying them; it returns null when the prefab lookup
		// yields nothing.
		CrewTextureHandler ret = null;

		var new_tex = Create( data.CrewId, size );
		if( new_tex != null )
		{
			ret = new_tex.gameObject.AddComponent<CrewTextureHandler>();
			ret.size_s = new_tex.size_s;
			ret.size_l = new_tex.size_l;
			ret.auto_apply = auto_apply;
			ret.LoadRequest( data, size );
		}

		return ret;
	}
}
