using System.Collections.Generic;
using UnityEngine;

namespace Drama
{
	public class DramaProperty
	{
		public UnityEngine.Transform position;
		public Dictionary<ALIGNMENT, UnityEngine.Transform> alignment_nodes;
		public Dictionary<CHARA_POS, TalkerCharacter> characters;
		public UITexture tex_obj;
		public Dictionary<TALKER, IDramaTalker> talkers;
		public GameObject buttons;

		public Dictionary<string, UnityEngine.Texture2D> textures;
		public Dictionary<string, DramaTextData> texts; 
		public Dictionary<string, Object> effects;

		public List<SelectionSetCommand> sel_set_pool;

		public List<string> selected_tags;
		public List<string> chara_branch_tags;

		public DramaFade fade;

		public LogRecord log;

		public DramaTextData serif_data = null;

		// レンタルボイス等、DramaPlayerでの処理を出来るだけ避けて
		// プロジェクト側で起こしたい特別な「拡張」であることを明示するための、
		// 「本来のDramaImporterにはない拡張コマンド」を格納しておくリスト
		public List<ICommand> ext_command;

		/// <summary>
		/// Loads each listed asset and stores it under its file name without path or extension. The
		/// dictionaries must already exist (DramaPlayer.Awake creates them). Dictionary.Add throws
		/// if two assets reduce to the same short name.
		/// </summary>
		public void Load(IEnumerator<KeyValuePair<string, ASSET>> assets)
		{
			while(assets.MoveNext())
			{ 
				string file_name = assets.Current.Key;
				Object asset = null;

				switch(assets.Current.Value)
				{
				case ASSET.BG:
					{
						this.LoadAsset(ref file_name, ref asset);
						// BG, TEX_CHARA and TEX_OBJ all share the textures dictionary, so equal
						// short names across these kinds also collide.
						this.textures.Add(file_name, (Texture2D)asset);
						break;
					}
				case ASSET.TEX_CHARA:
					{
						this.LoadAsset(ref file_name, ref asset);
						this.textures.Add(file_name, (Texture2D)asset);
						break;
					}
				case ASSET.TEX_OBJ:
					{
						this.LoadAsset(ref file_name, ref asset);
						this.textures.Add(file_name, (Texture2D)asset);
						break;
					}
				case ASSET.TEXT:
					{
						this.LoadAsset(ref file_name, ref asset);
						TextAsset text_asset = (TextAsset)asset;
						texts.Add(file_name, new DramaTextData(text_asset.text));
						break;
					}
				case ASSET.EFFECT:
					{
						this.LoadAsset(ref file_name, ref asset);
						effects.Add(file_name, asset);
						break;
					}
				// Other asset kinds are neither loaded nor stored.
				default:
					break;
				}
			}
		}

		/// <summary>
		/// Loads by the full path, then rewrites file_name to the lookup key, e.g. "bg/room.png"
		/// becomes "room". The part after the last '/' must contain a '.', or Remove(-1) throws.
		/// </summary>
		private void LoadAsset(ref string file_name, ref Object asset)
		{
			asset = ResourceLoader.Load(file_name);

			// パスと拡張子を外したファイル名で引けるようにする。
			var excludeHead = file_name.LastIndexOf('/') + 1;
			var cutTmp      = file_name.Substring(excludeHead);
			var excludeTail = cutTmp.LastIndexOf('.');
			file_name = cutTmp.Remove(excludeTail); 
		}

		/// <summary>
		/// Clears and drops the loaded data; Load cannot run again until the dictionaries are
		/// recreated. alignment_nodes, log, fade and ext_command are left as they are.
		/// </summary>
		public void Unload()
		{
			if(textures != null)
			{
				textures.Clear();
				textures = null;
			}

			if(texts != null)
			{
				texts.Clear();
				texts = null;
			}

			if(effects != null)
			{
				effects.Clear();
				effects = null;
			}

			if(talkers != null)
			{
				talkers.Clear();
				talkers = null;
			}
			if(characters != null)
			{
				characters.Clear();
				characters = null;
			}

			if(sel_set_pool != null)
			{
				sel_set_pool.Clear();
				sel_set_pool = null;
			}

			if(selected_tags != null)
			{
				selected_tags.Clear();
				selected_tags = null;
			}
			if(chara_branch_tags != null)
			{
				chara_branch_tags.Clear();
				chara_branch_tags = null;
			}
			
			this.serif_data = null;
		}
	}
}
