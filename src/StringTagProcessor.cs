/*
 * Rewrites label strings that contain <tag=value> markup: color tags become NGUI color codes,
 * param tags become player values, and icon tags become runs of spaces with UIIcon objects laid
 * over them. Process calls Translate, which records each icon's name and position in static lists.
 * It then calls ReplaceIcon, which uses those lists to size the spaces and place the icons at the
 * label's character positions. All state is static and shared, so any Translate call clears the
 * lists Process relies on. Every public entry point initializes the regex, tag names and icon
 * prefab on first use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


// カスタム文字列整形処理
// <tag=value> フォーマット
public class StringTagProcessor {

	private enum TagType {
		icon,	// アイコン
		param,	// プレイヤーパラメータ
		color,	// 文字色
	}


	// 文字色タグ
	static Dictionary<string, string> color_tags = new Dictionary<string, string> {
		{"character", "[00B0F0]"},		// 右隅キャラクター名
		{"emph",	"[FF6600]"},			// 強調
		{"warning",	"[FF0000]"},			// 警告
		{"unread", "[FFFF00]"},				// 未読
		{"red",	"[FF0000]"},				// 赤
		{"green", "[009933]"},				// 緑
		{"blue", "[0000FF]"},				// 青
		{"white", "[808080]"},				// 白
	};

	/// <summary>
	/// Both tag and value must be word characters; for example, "&lt;color=emph&gt;" gives tag
	/// "color" and value "emph", while a value containing a space does not match.
	/// </summary>
	private const string PATTERN = "<(?<tag>\\w+)=(?<val>\\w+)>";
	private const string GROUP_TAG = "tag";
	private const string GROUP_VAL = "val";

	static bool initialized = false;
	/// <summary>
	/// Enum names in declaration order (icon, param, color), so each index equals its TagType value
	/// when the whole array is passed to Translate.
	/// </summary>
	static string[] tags;
	static Regex regex;
	static int ignore_length;

	// アイコン置換に必要なもの
	static List<string> icon_names = new List<string>(3);
	static List<int> icon_starts = new List<int>(3);		// Translate の結果でアイコン名が始まる位置
	static GameObject icon_prefab;
	static BetterList<Vector3> tempVerts = new BetterList<Vector3>();			// 文字座標取得用
	static BetterList<int> tempIndices = new BetterList<int>();					// 文字座標取得用
	
	public static bool Initialized {
		get { return initialized; }
	}

	public StringTagProcessor() {
		
	}


	public static void Initialize() {
		if (initialized == true) {
			return;
		}

		tags = Enum.GetNames(typeof(TagType));
		regex = new Regex(PATTERN);		

		icon_names = new List<string>(3);
		string icprefab_path = "Assets/Resources/Prefabs/Interfaces/UIIcon.prefab";
		icon_prefab = (GameObject)ResourceLoader.Load(icprefab_path);

		// 短い文字列は検索しない		※文字列走査は重いので
		ignore_length = 9;

		initialized = true;
	}

	/// <summary>
	/// 文字列整形を行い、整形後の文字列を返す。アイコンタグのみ処理した文字列も返す
	/// </summary>
	/// <returns>The process.</returns>
	public static string Process(string str, UICustomLabel obj, out string icontag_processed_str) {
		if(initialized == false) {
			Initialize();
		}

		// Starts as the input, and only icon tags are replaced in it, only when Translate found
		// icons; with no icons it comes back unchanged.
		icontag_processed_str = str;

		// 色付け等のタグ付文字を整形
		string processed =	Translate(str);
		// アイコン整形
		if(0 < icon_names.Count) {
			processed = ReplaceIcon(processed, obj);
            // アイコンタグのみを空白に置き換えた文字列
            foreach(IconPlace iconpl in obj.m_placer) {
                // Each tag is rebuilt from the placer's name and swapped for the spaces used in
                // the label; for example, "<icon=gold>" becomes three spaces if that icon needed
                // three.
                icontag_processed_str = icontag_processed_str.Replace("<" + TagType.icon + "=" + iconpl.replacer + ">", iconpl.replace_str);
            }
		}
		return processed;
	}

	/// <summary>
	/// すべてのパターンを文字列置換整形
	/// </summary>
	public static string Translate(string str) {
		if(initialized == false) {
			Initialize();
		}

		// Passing every tag name keeps the indices aligned with TagType.
		return Translate(str, tags);
	}

	/// <summary>
	/// 指定タグのみを文字列置換整形
	/// </summary>
	public static string Translate(string str, params string[] trans_tags) {
		if(initialized == false) {
			Initialize();
		}

		// The lists are cleared before the length check, so a short string leaves no stale icons
		// for Process; for example, "<icon=a>" has 8 characters and is returned as is, with no
		// icons recorded.
		icon_names.Clear();
		icon_starts.Clear();
		if(str.Length <= ignore_length) {
			return str;
		}

		// Matches come from the string as first passed in, while replacements edit str, which is
		// why the icon case finds its tag again with IndexOf.
		for(Match m = regex.Match(str); m.Success; m = m.NextMatch()) {

			string tag = m.Groups[GROUP_TAG].Value;
			string val = m.Groups[GROUP_VAL].Value;

			for(int t_idx = 0; t_idx < trans_tags.Length; t_idx++) {
				// タグ情報との合致確認
				if(trans_tags[t_idx] != tag) {
					continue;
				}

				// The position within trans_tags is read as the TagType.
				TagType ttype = (TagType)t_idx;
				switch(ttype) {
				case TagType.icon:
					// An icon tag becomes its bare name, e.g. "<icon=gold>" -> "gold". Where the name
					// starts is kept, so ReplaceIcon swaps that name for spaces and not the same word
					// earlier.
					icon_starts.Add(str.IndexOf(m.Value));
					str = str.Remove(icon_starts[icon_starts.Count - 1], m.Value.Length).Insert(icon_starts[icon_starts.Count - 1], val);
					icon_names.Add(val);
					break;
				case TagType.param:
					str = ReplaceParam(str, m);		
					break;
				case TagType.color:
					str = ReplaceColorTag(str, m);
					break;
				}
			}
		}

		return str;
	}

	/// <summary>
	/// プレイヤーパラメータ埋め込み
	/// </summary>
	private static string ReplaceParam(string str, Match match) {

		string processed = string.Empty;
		string val = match.Groups[GROUP_VAL].Value;
		string replaced_str = string.Empty;

		// Unknown values fall through with an empty replacement, which removes the tag. gold,
		// food, gem and gacha_tk show "0" until user data is ready, and gacha_tk also shows "0"
		// when the ticket item is absent.
		switch(val) {
			case "gold":
				replaced_str = "0";
				if(UserDataManager.IsReady == true) {
						replaced_str = UserDataManager.Param.gold.ToString();
				}
				break;
			case "food":
				replaced_str = "0";
				if(UserDataManager.IsReady == true) {
						replaced_str = UserDataManager.Param.food.ToString();
				}
				break;
			case "gem":
				replaced_str = "0";
				if(UserDataManager.IsReady == true) {
						replaced_str = UserDataManager.Cp.cp_total.ToString();
				}
				break;
			case "gacha_tk":
				replaced_str = "0";
				if(UserDataManager.IsReady == true) {
					SvItemData item = UserDataManager.GetItemData(
										ItemDef.GACHA_TICKET,
										0);
					if(item != null) {
						replaced_str = item.num.ToString();
					}
				}
				break;
			case "player_name":
				// Read without the readiness check used by the other cases.
				replaced_str = UserDataManager.Param.name;
				break;
		}

		// Replaces every occurrence of this identical tag, not only this match.
		processed = str.Replace(match.Value, replaced_str);
		return processed;
	}

	/// <summary>
	/// 文字色
	/// </summary>
	private static string ReplaceColorTag(string str, Match match) {

		string processed = str;
		string val = match.Groups[GROUP_VAL].Value;
		string replaced_str = string.Empty;

		// Unknown color names leave the string untouched, including its closing tags.
		if(color_tags.ContainsKey(val) == true) {
			replaced_str = color_tags[val];
			processed = str.Replace(match.Value, replaced_str);
			// Every closing tag in the string becomes NGUI's end-color code; for example,
			// "<color=emph>Hi</color>" becomes "[FF6600]Hi[-]".
			processed = processed.Replace("</color>", "[-]");
		}

		return processed;
	}

	/// <summary>
	/// 左寄せ判定
	/// </summary>
	/// <returns><c>true</c> if this instance is left alignment the specified label; otherwise, <c>false</c>.</returns>
	/// <param name="label">Label.</param>
	private static bool IsLeftAlignment(UILabel label) {
		// With Automatic alignment, any pivot whose name contains Left counts as left-aligned.
		// Since && binds tighter than ||, an explicit Left alignment qualifies whatever the pivot.
		return(label.alignment == NGUIText.Alignment.Automatic && label.pivot.ToString().Contains("Left")
					||	label.alignment == NGUIText.Alignment.Left);
	}

	/// <summary>
	/// 中央寄せ判定
	/// </summary>
	/// <returns><c>true</c> if this instance is center alignment the specified label; otherwise, <c>false</c>.</returns>
	/// <param name="label">Label.</param>
	private static bool IsCenterAlignment(UILabel label) {
		// Automatic alignment counts as centered for Center, Top and Bottom pivots; an explicit
		// Center alignment always counts.
		return(label.alignment == NGUIText.Alignment.Automatic 
					&& (label.pivot == UIWidget.Pivot.Center
					|| label.pivot == UIWidget.Pivot.Top
					|| label.pivot == UIWidget.Pivot.Bottom)
					|| label.alignment == NGUIText.Alignment.Center);
	}

	/// <summary>
	/// アイコン置き換え
	/// </summary>
	private static string ReplaceIcon(string str, UICustomLabel label) {
		// Prepares NGUIText with the label's settings so the glyph width measured next uses its
		// font.
		label.UpdateNGUIText();
		NGUIText.Prepare(" ");
		label.text = " ";
			
		// スペース一つのサイズ取得
		char blank = ' ';
		float space_size = NGUIText.GetGlyphWidth(blank, 0);
		if (space_size <= 0) {
			space_size = 10f;		// デフォルト
		}
	
		// The placer array is stored on the label so Process can rebuild the icon-only string from
		// it.
		IconPlace[] place = label.m_placer = new IconPlace[icon_names.Count];

		// An existing array large enough is reused as is; a missing or smaller one is sized to the
		// icon count.
		if(label.m_icons == null || label.m_icons.Length < icon_names.Count) {
			label.m_icons = new GameObject[icon_names.Count];
		}
	
		int shift = 0;		// 置換済みアイコンによる位置のずれ
		for(int i = 0; i < place.Length; i++) {
			place[i] = new IconPlace();
			place[i].replacer = icon_names[i];
			// Earlier icons are already replaced by spaces, which moves this one by their change in
			// length.
			int idx = icon_starts[i] + shift;
			place[i].start_idx = idx;

			GameObject iconobj = GameObject.Instantiate(icon_prefab);
			UIIcon uiicon = iconobj.GetComponent<UIIcon>();
			place[i].icon = uiicon;
			label.m_icons[i] = uiicon.gameObject;
			uiicon.SetIcon(icon_names[i]);


			int icon_width = uiicon.m_sprite.width;
			// Uses enough spaces to cover the icon, rounded up: an icon 24 wide with 10-wide
			// spaces gets 3 spaces, and half is 15, the middle of that run.
			int space_num = Mathf.CeilToInt((float)icon_width / space_size);
			// 空白部分の中心までの距離
			float half = (float)space_size * space_num * 0.5f;
			place[i].space_center = half;
	
			string s = string.Empty;
			for(int j = 0; j < space_num; j++) {
				s += blank;
			}
			place[i].replace_str = s;	
	
			// アイコン名を空白に置換
			str = str.Remove(idx, icon_names[i].Length);
			str = str.Insert(idx, s);	
			// Tracks how far later positions move; for example, "gold" (4 characters) replaced by
			// 3 spaces gives a shift of -1.
			shift += s.Length - icon_names[i].Length;

		} // end for

		label.text = str;
	
		// 文字座標取得
		tempVerts.Clear();
		tempIndices.Clear();
		// Character positions are computed for the text with the spaces in place, so their indices
		// line up with start_idx.
		NGUIText.PrintCharacterPositions(str, tempVerts, tempIndices);
		label.ApplyOffset(tempVerts, 0);	// オフセット適用

		// Label同位置に合わせる
		for(int i = 0; i < place.Length; i++) {
			Vector3 pos = Vector3.zero;
			if(-1 < place[i].start_idx && 0 < tempIndices.size) {
				// Looks up start_idx among the character indices and takes the vertex at the same
				// position as the left edge of the first space.
				int vindex = Array.BinarySearch(tempIndices.ToArray(), place[i].start_idx);
				pos = tempVerts[vindex];
			}
			// 中心座標をずらす
			pos.x += place[i].space_center;

			// parent固定
			place[i].icon.transform.parent = label.transform;
			// Uses the label's layer and one depth above it, so the icon draws over the text.
			place[i].icon.gameObject.layer = label.gameObject.layer;
			place[i].icon.SetDepth(label.depth + 1);
			place[i].icon.transform.localPosition = pos;
			place[i].icon.transform.localScale = Vector3.one;
			place[i].icon.transform.localRotation = Quaternion.identity;
		}
		place = null;

		return str;

	}


	/// <summary>
	/// 文字列整形の必要性判定
	/// </summary>
	public static bool ContainsTag(string text) {
		if(initialized == false) {
			Initialize();
		}

		// Returns true for any <word=word> pattern, even one whose tag name Translate does not
		// handle.
		return regex.IsMatch(text);
	}

	/// <summary>
	/// 文字列処理型エスケープ
	/// </summary>
	public static string Escape(string text, string esc_str) {
		if(initialized == false) {
			Initialize();
		}	
		// Named groups are numbered in order, so $1 is the tag and $2 the value; "<icon=gold>"
		// becomes "icon=gold", which no longer matches PATTERN.
		return regex.Replace(text, "$1=$2");
	}
}
