/*
 * Collects the assets a drama script needs before playback. Each added command's AssetRequierment
 * flags are split into single flags. Each flag is turned into an asset path through the matching
 * requester interface on the command, and the path is stored once in m_assets with its type. The
 * CMD flag instead queues the command as an extension whose script is loaded separately. Callers
 * read the results through the enumerator methods after all commands have been added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Drama
{
	/// <summary>
	/// ドラマエピソードのロード必要アセット情報
	/// </summary>
	public class LoadRequierment
	{
		/// <summary>
		/// テキスト格納パス
		/// </summary>
		private const string TEXT_PATH = "Assets/Download/Data/Drama/Japanese/";
		/// <summary>
		/// Public so DramaDataManager can build script paths from it: FORMAT_PATH, then
		/// story/chapter/episode.txt.
		/// </summary>
		public const string FORMAT_PATH = "Assets/Download/Data/Drama/Japanese/";

		/// <summary>
		/// 背景格納パス
		/// </summary>
		public const string BG_PATH = "Assets/Download/Textures/Drama/Bg/";

		/// <summary>
		/// キャラ格納パス
		/// </summary>
		public static string[] CHARA_TEX_PATH = new string[]
		{
			"Assets/Download/Textures/Character/LL/",
			"Assets/Download/Textures/Character/L/",
			"Assets/Download/Textures/Character/M/",
			"Assets/Download/Textures/Character/S/",
			"Assets/Download/Textures/Character/LLBg/",
		};

		/// <summary>
		/// オブジェクト格納パス
		/// </summary>
		public const string OBJ_PATH = "Assets/Download/Textures/Drama/Object/";

		/// <summary>
		/// エフェクト格納パス
		/// </summary>
		public const string EFFECT_PATH = "Assets/Download/Prefabs/Effects/Drama/";

		/// <summary>
		/// ロードアセットテーブル
		/// </summary>
		private Dictionary<string,ASSET> m_assets = new Dictionary<string, ASSET>();

		/// <summary>
		/// コマンド拡張
		/// </summary>
		private List<IExtCommand> m_ext_cmds = new List<IExtCommand>();
	
		/// <summary>
		/// ロードリクエストを行います
		/// </summary>
		/// <param name="cmd"></param>
		public void Add( ICommand cmd )
		{
			// Text paths follow the episode currently being loaded, because its story and chapter
			// are read from these statics.
			Add( cmd, DramaDataManager.s_Story, DramaDataManager.s_Chapter );
		}

		public void Add( ICommand cmd, string story, string chapter )
		{
			if( cmd.AssetRequierment == ASSET.NONE )
			{
				return;
			}

			// A command with several flags takes one case per flag and must implement every
			// matching requester interface, or the cast in that case throws InvalidCastException.
			var types = BitEnumExtension.BitEnum.ToEnumArray_enum32<ASSET>( cmd.AssetRequierment );
			foreach( var type in types )
			{
				switch( type )
				{
				case ASSET.BG:
					{
						var req = (IBgRequier)cmd;
						// A null name means the command uses no background, so no path is added.
						if( req.BgName == null )
						{
							break;
						}
						TryAddDictionary( BG_PATH + req.BgName + ".png", type );
					}
					break;
				case ASSET.EFFECT:
					{
						var req = (IEffectRequier)cmd;
						if( req.EffectName == null )
						{
							break;
						}
						TryAddDictionary( EFFECT_PATH + req.EffectName + ".prefab", type );
					}
					break;
				case ASSET.TEX_CHARA:
					{
						var req = (ITextureCharaRequier)cmd;
						if( req.IdCharacter == -1 )
						{
							break;
						}

						var id = req.IdCharacter;
						// For this id, textures come from the entering crew's visual rather than
						// the character table. If no crew is set, nothing is added.
						if( id == 20000 )
						{
							// 選択中クルーは常時Lサイズ
							if( SingletonBase<DramaDataManager>.Instance.EnteringCrew != null )
							{
								var list = CrewTexture.SizeL.GetAssetPathes( SingletonBase<DramaDataManager>.Instance.EnteringCrew.Visual );
								foreach( var path in list )
								{
									TryAddDictionary( path, type );
								}
							}
						}
						else
						{
							var asset = DataTableManager.GetData<CharacterData>( id );
							if( asset != null )
							{
								var path = HeroUtil.GetTexturePath( id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal );
								// In entry 1 of chara_tex_data, "-1" marks a missing texture. The
								// normal texture (tex_0) and the awakening texture (tex_1) are
								// each queued only when present.
								if( asset.chara_tex_data[1].tex_0 != "-1" )
								{
									TryAddDictionary( path, type );
								}

								path = HeroUtil.GetTexturePath( id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Awakening );
								if( asset.chara_tex_data[1].tex_1 != "-1" )
								{
									TryAddDictionary( path, type );
								}
							}
							else
							{
								// An unknown character is only logged, and loading goes on without
								// its textures.
								Debug.LogError("キャラが定義されていません\n" + req.IdCharacter );
							}
						}
					}
					break;
				case ASSET.TEX_OBJ:
					{
						var req = (ITextureObjectRequier)cmd;
						if( req.TexName == null )
						{
							break;
						}
						TryAddDictionary( OBJ_PATH + req.TexName + ".png", type );
					}
					break;
				case ASSET.TEXT:
					{
						var req = (ITextRequier)cmd;
						// Example: story "s", chapter "c" and DramaTextName "t" give TEXT_PATH +
						// "s/c_txt/t.txt".
						var path = TEXT_PATH + string.Format("{0}/{1}_txt/{2}.txt",story,chapter,req.DramaTextName);
						TryAddDictionary( path, type );
					}
					break;
				case ASSET.CMD:
					// No path is stored here. The command is queued so its script can be fetched
					// and parsed on its own.
					m_ext_cmds.Add( (IExtCommand)cmd );
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// Duplicate paths are ignored, and the type recorded first wins.
		/// </summary>
		private void TryAddDictionary( string name, ASSET type )
		{
			if( !m_assets.ContainsKey( name ) )
			{
				m_assets.Add( name, type );
			}
		}

		/// <summary>
		/// ロードするためのアセットを取得します
		/// </summary>
		/// <returns></returns>
		public IEnumerator<KeyValuePair<string,ASSET>> GetLoadAssets()
		{
			// Dictionary enumerators throw InvalidOperationException on MoveNext if Add changes
			// m_assets afterwards, so they should be taken only after all commands are added.
			return m_assets.GetEnumerator();
		}

		/// <summary>
		/// ロードするためのアセットパスを取得します
		/// </summary>
		/// <returns></returns>
		public IEnumerator<string> GetLoadAssetPaths()
		{
			return m_assets.Keys.GetEnumerator();
		}

		/// <summary>
		/// 拡張コマンドリストを取得します
		/// </summary>
		/// <returns></returns>
		public IEnumerator<IExtCommand> GetExtCommands()
		{
			// The list keeps the order in which extension commands were added.
			return m_ext_cmds.GetEnumerator();
		}
	}
}
